// Stand-in for the business layer's product categories (egestao.Negocio.clsCategoriaProduto) and
// subcategories (benchmark domain, egestao.Negocio.clsDominioBenchmark).
using System.Data;

namespace egestao.Negocio
{
    public class clsCategoriaProduto : clsBase
    {
        public DataSet Pesquisar()
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cd_categoria_produto, ds_categoria_produto, vlr_markup_inicial, vlr_markup_minimo, nr_ordem, cd_categoria_mercado_livre " +
                "FROM categoria_produto ORDER BY nr_ordem, ds_categoria_produto");
        }
    }

    public class clsDominioBenchmark : clsBase
    {
        public DataSet Pesquisar()
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_benchmark, ds_benchmark FROM benchmark ORDER BY ds_benchmark");
        }
    }
}
