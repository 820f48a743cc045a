/*
 * Records one WMS stock movement: its id, the EnderecoWMS and ProdutoModel involved, the quantity
 * and lot, a movement type and a date. The address and product are held as object references
 * rather than codes, so values read through them are those of the referenced objects.
 */
using System;

namespace WebApi.Models.WMS
{
    public class LancamentoWMS
    {
        private int? cd_wms_lancamento;
        private EnderecoWMS endereco;
        private WebApi.Models.Produtos.ProdutoModel produto;
        /// <summary>
        /// Free text, and the class fixes no set of allowed movement types.
        /// </summary>
        private string tipo_movimentacao;
        private DateTime? dt_inclusao;
        /// <summary>
        /// Nullable decimal, so a missing quantity is null and distinct from 0.
        /// </summary>
        private decimal? nr_quantidade;
        private string nr_lote;

        public int? CdWmsLancamento
        {
            get
            {
                return cd_wms_lancamento;
            }

            set
            {
                cd_wms_lancamento = value;
            }
        }

        public EnderecoWMS Endereco
        {
            get
            {
                return endereco;
            }

            set
            {
                endereco = value;
            }
        }

        public WebApi.Models.Produtos.ProdutoModel Produto
        {
            get
            {
                return produto;
            }

            set
            {
                produto = value;
            }
        }

        public decimal? Quantidade
        {
            get
            {
                return nr_quantidade;
            }

            set
            {
                nr_quantidade = value;
            }
        }

        public string Lote
        {
            get
            {
                return nr_lote;
            }

            set
            {
                nr_lote = value;
            }
        }

        public string TipoMovimentacao
        {
            get
            {
                return tipo_movimentacao;
            }

            set
            {
                tipo_movimentacao = value;
            }
        }

        /// <summary>
        /// Exposes dt_inclusao under the name DataMovimentacao. It is nullable, so an unknown time
        /// stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? DataMovimentacao
        {
            get
            {
                return dt_inclusao;
            }

            set
            {
                dt_inclusao = value;
            }
        }
    }
}
