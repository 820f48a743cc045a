// Stand-in for the business layer's chart of accounts (egestao.Negocio.clsContaContabil).
using System.Data;

namespace egestao.Negocio
{
    public class clsContaContabil : clsBase
    {
        public int IDContaContabilPai { get; set; } = int.MinValue;
        public int TipoContaContabil { get; set; } = int.MinValue;

        /// <summary>As contas, filtradas pelo tipo e pela conta pai quando informados.</summary>
        public DataSet Pesquisar()
        {
            return Consultar(ConexaoEmpresa,
                "SELECT c.cd_conta_contabil, c.nr_conta_contabil, c.ds_conta_contabil, c.cd_tipo_conta_contabil, " +
                "c.nr_conta_contabil || ' - ' || c.ds_conta_contabil AS conta_contabil_completo, c.nr_conta_reduzida, c.cd_conta_contabil_pai, " +
                "p.nr_conta_contabil AS nr_conta_contabil_pai, p.ds_conta_contabil AS ds_conta_contabil_pai, " +
                "p.nr_conta_contabil || ' - ' || p.ds_conta_contabil AS conta_contabil_completo_pai " +
                "FROM conta_contabil c LEFT JOIN conta_contabil p ON p.cd_conta_contabil = c.cd_conta_contabil_pai " +
                "WHERE (@p0 = @p2 OR c.cd_tipo_conta_contabil = @p0) AND (@p1 = @p2 OR c.cd_conta_contabil_pai = @p1) ORDER BY c.nr_conta_contabil",
                TipoContaContabil, IDContaContabilPai, int.MinValue);
        }

        public DataTable CarregarTipoContaContabil()
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_tipo_conta_contabil, ds_tipo_conta_contabil FROM tipo_conta_contabil ORDER BY 1").Tables[0];
        }
    }
}
