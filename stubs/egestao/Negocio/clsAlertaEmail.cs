// Stand-in for the business layer's e-mail alerts (egestao.Negocio.clsAlertaEmail): only the list of
// companies the alerts run over, from the admin database.
using System.Data;

namespace egestao.Negocio
{
    public class clsAlertaEmail : clsBase
    {
        /// <summary>Todas as empresas do banco administrativo, com a pasta e a conexão de cada uma.</summary>
        public DataTable PesquisaTodasEmpresas()
        {
            return Consultar(ConexaoAdmin, "SELECT cd_empresa_admin, ds_nome_empresa, ds_pasta, ds_banco FROM empresa_admin ORDER BY cd_empresa_admin").Tables[0];
        }
    }
}
