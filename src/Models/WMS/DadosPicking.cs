/*
 * Carries one picking entry: product code and number, lot, quantity, user, a packaging unit,
 * package count, responsible name, gross weight and an inventory reference. Only Usuario is marked
 * [Required]. Every other member is nullable or a reference and may stay null through validation.
 * Quantidade and PesoBruto are decimal?, so fractional amounts are kept exactly.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Tipos;

namespace WebApi.Models.WMS
{
    public class DadosPicking
    {
        private int? cd_produto;
        private string nr_produto;
        private string lote;
        private decimal? quantidade;
        private int? cd_usuario;
/// <summary>
/// Especie is stored as a UnidadeMedidaModel, so it carries that model's Codigo and Descricao pair
/// rather than plain text.
/// </summary>
private UnidadeMedidaModel v_especie;
private int? quantidade_embalagens;
private string v_ds_responsavel;
private decimal? v_nr_peso_bruto;
        /// <summary>
        /// Fully qualified because the type lives in WebApi.Models.Estoque, which this file does
        /// not import. The Inventario property reaches the same type through the shorter
        /// Estoque.InventarioModel because both namespaces sit under WebApi.Models.
        /// </summary>
        private WebApi.Models.Estoque.InventarioModel v_inventario;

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

        public decimal? Quantidade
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
        /// Nullable so that a missing user fails the attribute with this message. A plain int would
        /// default to 0 and pass.
        /// </summary>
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

        public UnidadeMedidaModel Especie
        {
            get
            {
                return this.v_especie;
            }
            set
            {
                this.v_especie = value;
            }
        }

        public int? QuantidadeEmbalagens
        {
            get
            {
                return this.quantidade_embalagens;
            }
            set
            {
                this.quantidade_embalagens = value;
            }
        }

        public string Responsavel
        {
            get
            {
                return this.v_ds_responsavel;
            }
            set
            {
                this.v_ds_responsavel = value;
            }
        }

        public decimal? PesoBruto
        {
            get
            {
                return this.v_nr_peso_bruto;
            }
            set
            {
                this.v_nr_peso_bruto = value;
            }
        }

        public Estoque.InventarioModel Inventario
        {
            get
            {
                return v_inventario;
            }

            set
            {
                v_inventario = value;
            }
        }
    }
}
