// Stand-in for the business layer's e-commerce attributes (egestao.Negocio.clsAtributoEcommerce):
// the product's picture files, one row with a column per picture.
using System.Data;

namespace egestao.Negocio
{
    public class clsAtributoEcommerce : clsBase
    {
        public DataTable SelecionaImagemProduto(string numeroCodigoProduto)
        {
            return Imagens(numeroCodigoProduto, false);
        }

        public DataTable SelecionaImagemProdutoApp(string numeroCodigoProduto)
        {
            return Imagens(numeroCodigoProduto, true);
        }

        private DataTable Imagens(string numeroCodigoProduto, bool aplicativo)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT ds_imagem_1, ds_imagem_2, ds_imagem_3, ds_imagem_4, ds_imagem_5 FROM produto_imagem WHERE nr_codigo_produto = @p0 AND fg_aplicativo = @p1",
                numeroCodigoProduto, aplicativo).Tables[0];
        }
    }
}
