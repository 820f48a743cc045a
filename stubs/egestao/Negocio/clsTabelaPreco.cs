// Stand-in for the business layer's price table (egestao.Negocio.clsTabelaPreco): the prices of
// the products for a customer type.
using System.Data;

namespace egestao.Negocio
{
    public class clsTabelaPreco : clsBase
    {
        /// <summary>Os preços do tipo de cliente, com os dados de cada produto; nome, categoria, subcategoria, tipo e marca filtram quando informados.</summary>
        public DataTable Carregar(int codigoTabelaPreco, int numeroCodigo, int codigoTipoCliente, int codigoConfiguracaoEcommerce, string nome,
            int cdCategoria = int.MinValue, int cdSubCategoria = int.MinValue, int cdTipo = int.MinValue, int codigoMarca = int.MinValue)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT tp.vlr_preco, tp.vlr_preco_anterior, p.cd_produto, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra, p.ind_tipo, p.vlr_preco_venda, " +
                "p.cd_categoria_produto, c.ds_categoria_produto, p.cd_benchmark, b.ds_benchmark, p.cd_tipo_produto, t.ds_tipo_produto, p.cd_marca, m.ds_marca " +
                "FROM tabela_preco tp JOIN produto p ON p.cd_produto = tp.cd_produto LEFT JOIN categoria_produto c ON c.cd_categoria_produto = p.cd_categoria_produto " +
                "LEFT JOIN benchmark b ON b.cd_benchmark = p.cd_benchmark LEFT JOIN tipo_produto t ON t.cd_tipo_produto = p.cd_tipo_produto LEFT JOIN marca m ON m.cd_marca = p.cd_marca " +
                "WHERE tp.cd_tipo_cliente = @p0 AND (@p1 = @p7 OR tp.cd_tabela_preco = @p1) AND (IFNULL(@p2, '') = '' OR p.ds_produto LIKE '%' || @p2 || '%') " +
                "AND (@p3 = @p7 OR p.cd_categoria_produto = @p3) AND (@p4 = @p7 OR p.cd_benchmark = @p4) AND (@p5 = @p7 OR p.cd_tipo_produto = @p5) " +
                "AND (@p6 = @p7 OR p.cd_marca = @p6) ORDER BY p.ds_produto",
                codigoTipoCliente, codigoTabelaPreco, nome, cdCategoria, cdSubCategoria, cdTipo, codigoMarca, int.MinValue).Tables[0];
        }
    }
}
