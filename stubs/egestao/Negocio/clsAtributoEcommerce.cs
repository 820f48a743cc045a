// Stand-in for the business layer's e-commerce attributes (egestao.Negocio.clsAtributoEcommerce):
// the product's picture files (one row with a column per picture) and the attributes of its listings.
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

        /// <summary>Os atributos do produto na publicação, do tipo informado (0 geral, 1 dados, 4 imagens, 5 publicação).</summary>
        public DataTable Seleciona(int codigoProdutoDadoIntegracaoEcommerce, int codigoProduto, int tipo)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cd_atributo_ecommerce, cd_produto, nr_atributo, ds_atributo, ds_valor_atributo, fg_obrigatorio FROM atributo_ecommerce " +
                "WHERE cd_produto_dado_integracao_ecommerce = @p0 AND (@p1 = @p3 OR cd_produto = @p1) AND ind_tipo = @p2 ORDER BY cd_atributo_ecommerce",
                codigoProdutoDadoIntegracaoEcommerce, codigoProduto, tipo, int.MinValue).Tables[0];
        }

        public int GravaAtributos(int codigoProdutoDadoIntegracaoEcommerce, int codigoProduto, string numeroAtributo, string descricaoAtributo, string valorAtributo,
            bool obrigatorio, int codigoUsuario, int tipo, int codigoAtributo, string unidade)
        {
            return Inserir(ConexaoEmpresa,
                "INSERT INTO atributo_ecommerce (cd_produto_dado_integracao_ecommerce, cd_produto, nr_atributo, ds_atributo, ds_valor_atributo, fg_obrigatorio, ind_tipo, cd_usuario) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                codigoProdutoDadoIntegracaoEcommerce, codigoProduto, numeroAtributo, descricaoAtributo, valorAtributo, obrigatorio, tipo, codigoUsuario);
        }

        private DataTable Imagens(string numeroCodigoProduto, bool aplicativo)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT i.ds_imagem_1 AS ds_caminho_arquivo, i.ds_imagem_2 AS ds_caminho_arquivo2, i.ds_imagem_3 AS ds_caminho_arquivo3, i.ds_imagem_4 AS ds_caminho_arquivo4, " +
                "i.ds_imagem_5 AS ds_caminho_arquivo5, i.ds_imagem_6 AS ds_caminho_arquivo6, i.ds_imagem_7 AS ds_caminho_arquivo7, i.ds_imagem_8 AS ds_caminho_arquivo8, " +
                "i.ds_imagem_9 AS ds_caminho_arquivo9, i.ds_imagem_10 AS ds_caminho_arquivo10 FROM produto p " +
                "LEFT JOIN produto_imagem i ON i.nr_codigo_produto = p.nr_codigo_produto AND i.fg_aplicativo = @p1 WHERE p.nr_codigo_produto = @p0",
                numeroCodigoProduto, aplicativo).Tables[0];
        }
    }
}
