// Stand-in for the business layer's stock (egestao.Negocio.Segmento.Terceirista.clsEstoque): the
// stock of a product by lot, computed from the WMS movements.
using System.Data;

namespace egestao.Negocio.Segmento.Terceirista
{
    public class clsEstoque : clsBase
    {
        /// <summary>O saldo do produto por lote, com o total liberado pela qualidade.</summary>
        public DataTable Pesquisar(string numeroCodigo, int codigoProduto, int codigoInventario, int codigoCategoria, bool somenteComSaldo, int codigoMarca,
            bool somenteKit, int codigoCliente, bool porLote, int codigoEndereco)
        {
            return Decimais(Consultar(ConexaoEmpresa,
                "SELECT l.cd_produto, p.nr_codigo_produto, l.nr_lote, CAST(SUM(l.nr_quantidade) AS DECIMAL(18,4)) AS nr_quantidade_atual, " +
                "CAST(SUM(CASE WHEN l.ind_qualidade = 1 THEN l.nr_quantidade ELSE 0 END) AS DECIMAL(18,4)) AS nr_quantidade_liberada_qualidade " +
                "FROM wms_lancamento l JOIN produto p ON p.cd_produto = l.cd_produto WHERE l.cd_produto = @p0 AND l.nr_lote IS NOT NULL " +
                "GROUP BY l.cd_produto, l.nr_lote ORDER BY l.nr_lote", codigoProduto).Tables[0], "nr_quantidade_atual", "nr_quantidade_liberada_qualidade");
        }
    }
}
