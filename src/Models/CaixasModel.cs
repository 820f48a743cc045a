/*
 * Describes one packaging or box option as a mutable set of properties: a packaging code and
 * description, a decimal capacity, a product code and a box barcode. There is only the empty
 * constructor, so callers set each value through its property, and any value left unset stays at 0
 * or null.
 */
namespace WebApi.Models
{
    public class CaixasModel
    {
        private int codigoEmbalagem;
        private decimal capacidadeCaixa;
        private string descricaoEmbalagem;
        private int codigoProduto;
        /// <summary>
        /// The barcode is kept as a string rather than a number, so leading zeros and non-digit
        /// characters survive unchanged.
        /// </summary>
        private string codigoBarrasCaixa;

        public CaixasModel()
        {
        }

        public string CodigoBarrasCaixa
        {
            get
            {
                return codigoBarrasCaixa;
            }

            set
            {
                codigoBarrasCaixa = value;
            }
        }

        public int CodigoEmbalagem
        {
            get
            {
                return codigoEmbalagem;
            }

            set
            {
                codigoEmbalagem = value;
            }
        }

        public decimal CapacidadeCaixa
        {
            get
            {
                return capacidadeCaixa;
            }

            set
            {
                capacidadeCaixa = value;
            }
        }

        public string DescricaoEmbalagem
        {
            get
            {
                return descricaoEmbalagem;
            }

            set
            {
                descricaoEmbalagem = value;
            }
        }

        public int CodigoProduto
        {
            get
            {
                return codigoProduto;
            }

            set
            {
                codigoProduto = value;
            }
        }
    }
}
