/*
 * Links a WMS address to a product with a quantity and a lot, keyed by CdWmsEnderecoProduto. It
 * holds the product twice: as a ProdutoModel reference and as flat fields (CdProduto, NrCodigo,
 * CodigoBarras, Nome). The setters keep no link between the two forms, so changing one leaves the
 * other as it was.
 */
namespace WebApi.Models.WMS
{
    public class EnderecoProdutoWMS
    {
        private int? cd_wms_endereco_produto;
        private EnderecoWMS endereco;
        private WebApi.Models.Produtos.ProdutoModel produto;
        /// <summary>
        /// Nullable decimal, so an unknown quantity stays null and is distinct from a counted 0.
        /// </summary>
        private decimal? nr_quantidade;
        private string nr_lote;
        private string nr_codigo_produto;
        private string ds_codigo_barra;
        private string ds_produto;
        /// <summary>
        /// Unlike the other ids here this one is a plain int, so an unset product reads 0 rather
        /// than null.
        /// </summary>
        private int cd_produto;

        public int? CdWmsEnderecoProduto
        {
            get
            {
                return cd_wms_endereco_produto;
            }

            set
            {
                cd_wms_endereco_produto = value;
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

        public int CdProduto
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

        /// <summary>
        /// Exposes nr_codigo_produto. NrCodigo and Nome also wrap fields whose names differ from
        /// the property names.
        /// </summary>
        public string NrCodigo
        {
            get
            {
                return nr_codigo_produto;
            }

            set
            {
                nr_codigo_produto = value;
            }
        }

        public string CodigoBarras
        {
            get
            {
                return ds_codigo_barra;
            }

            set
            {
                ds_codigo_barra = value;
            }
        }

        public string Nome
        {
            get
            {
                return ds_produto;
            }

            set
            {
                ds_produto = value;
            }
        }
    }
}
