/*
 * Pairs one product with its price-table entry: current and previous table price, a note and an
 * alteration date. Both prices are stored as given, so any price history depends on callers
 * copying the old value into PrecoTabelaAnterior before setting a new PrecoTabela.
 */
using System;
using System.Web;
using WebApi.Models.Produtos;

namespace WebApi.Models.TabelaPreco
{
    public class TabelaPrecoModel
    {
        /// <summary>
        /// Typed as ProdutoBase, so any derived product model can be assigned; the field is null
        /// until set.
        /// </summary>
        private ProdutoBase produto;
        public ProdutoBase Produto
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
        private decimal? vlr_preco;        
        public decimal? PrecoTabela
        {
            get
            {
                return vlr_preco;
            }
            set
            {
                vlr_preco = value;
            }
        }
        private decimal? vlr_preco_anterior;        
        public decimal? PrecoTabelaAnterior
        {
            get
            {
                return vlr_preco_anterior;
            }
            set
            {
                vlr_preco_anterior = value;
            }
        }
        private string ds_observacao;        
        public string Observacao
        {
            get
            {
                return ds_observacao;
            }
            set
            {
                ds_observacao = value;
            }
        }
        /// <summary>
        /// The alteration date is not updated automatically when a price changes.
        /// </summary>
        private DateTime? dt_alteracao;
        public DateTime? DataAlteracao
        {
            get
            {
                return dt_alteracao;
            }
            set
            {
                dt_alteracao = value;
            }
        }
    }
}
