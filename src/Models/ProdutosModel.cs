/*
 * Describes one product line with a code, a description, a quantity, a unit price, a discount and
 * a flag named ProdutoBonificado, stored as plain fields behind pass-through properties. The
 * six-argument constructor sets every field in one step, while the empty one leaves the strings
 * null, the three decimals 0 and the flag false. The class computes no total or discounted price
 * from these values.
 */
namespace WebApi.Models
{
    public class ProdutosModel
    {
        private string codigoProduto;
        private string descricaoProduto;
        /// <summary>
        /// decimal keeps quantities and money exact in base ten, so a value such as 0.1 is stored
        /// without the binary rounding a double would add.
        /// </summary>
        private decimal quantidade;
        private decimal precoUnitario;
        /// <summary>
        /// Stored exactly as given, because the class applies no range check to it.
        /// </summary>
        private decimal descontoProduto;
        private bool produtoBonificado;

        public ProdutosModel(string codigoProduto, string descricaoProduto, decimal quantidade, decimal precoUnitario, decimal descontoProduto, bool produtoBonificado)
        {
            this.codigoProduto = codigoProduto;
            this.descricaoProduto = descricaoProduto;
            this.quantidade = quantidade;
            this.precoUnitario = precoUnitario;
            this.descontoProduto = descontoProduto;
            this.produtoBonificado = produtoBonificado;
        }

        public ProdutosModel()
        {

        }

        public string CodigoProduto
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

        public string DescricaoProduto
        {
            get
            {
                return descricaoProduto;
            }

            set
            {
                descricaoProduto = value;
            }
        }

        public decimal Quantidade
        {
            get
            {
                return quantidade;
            }

            set
            {
                quantidade = value;
            }
        }

        public decimal PrecoUnitario
        {
            get
            {
                return precoUnitario;
            }

            set
            {
                precoUnitario = value;
            }
        }

        public decimal DescontoProduto
        {
            get
            {
                return descontoProduto;
            }

            set
            {
                descontoProduto = value;
            }
        }

        public bool ProdutoBonificado
        {
            get
            {
                return produtoBonificado;
            }

            set
            {
                produtoBonificado = value;
            }
        }
    }
}
