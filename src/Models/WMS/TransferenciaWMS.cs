/*
 * Describes moving a quantity of one product lot from an origin EnderecoWMS to a destination
 * EnderecoWMS on behalf of a user. Every property carries [Required] with its own message. All
 * value fields are nullable, so an omitted value stays null and fails validation instead of
 * defaulting to 0.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.WMS
{
    public class TransferenciaWMS
    {
        private int? cd_produto;
        private string nr_produto;
        private string lote;
        /// <summary>
        /// An int?, so transfers are counted in whole units, unlike the decimal quantities in the
        /// other WMS models.
        /// </summary>
        private int? quantidade;
        private EnderecoWMS endereco_origem;
        private EnderecoWMS endereco_destino;
        private int? cd_usuario;

        [Required(ErrorMessage="O código do produto deve ser informado")]
        public int? CdProduto
        {
            get
            {
                return cd_produto;
            }

            set
            {
                cd_produto = value;
            }
        }

        [Required(ErrorMessage = "O número do produto deve ser informado")]
        public string NrProduto
        {
            get
            {
                return nr_produto;
            }

            set
            {
                nr_produto = value;
            }
        }

        /// <summary>
        /// For strings, [Required] by default rejects empty or whitespace text as well as null, so
        /// Lote "" fails with this message just as a missing lot does.
        /// </summary>
        [Required(ErrorMessage = "O lote deve ser informado")]
        public string Lote
        {
            get
            {
                return lote;
            }

            set
            {
                lote = value;
            }
        }

        [Required(ErrorMessage = "A quantidade deve ser informada")]
        public int? Quantidade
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

        /// <summary>
        /// On a reference this only checks that the object exists, so an EnderecoWMS with empty
        /// fields still passes this attribute.
        /// </summary>
        [Required(ErrorMessage = "O endereço de origem deve ser informado")]
        public EnderecoWMS EnderecoOrigem
        {
            get
            {
                return endereco_origem;
            }

            set
            {
                endereco_origem = value;
            }
        }

        [Required(ErrorMessage = "O endereco de destino deve ser informado")]
        public EnderecoWMS EnderecoDestino
        {
            get
            {
                return endereco_destino;
            }

            set
            {
                endereco_destino = value;
            }
        }

        [Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public int? Usuario
        {
            get
            {
                return cd_usuario;
            }

            set
            {
                cd_usuario = value;
            }
        }
    }
}
