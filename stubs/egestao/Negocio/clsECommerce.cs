// Stand-in for the business layer's e-commerce settings (egestao.Negocio.clsECommerce): finds a
// company's database in the admin database.
using System.Data;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        /// <summary>A linha da empresa no banco administrativo, com o ds_banco dela (vazia quando a empresa não existe).</summary>
        public DataTable PesquisarStringConexao(int codigoEmpresa)
        {
            return Consultar(ConexaoAdmin, "SELECT cd_empresa_admin, ds_nome_empresa, ds_banco FROM empresa_admin WHERE cd_empresa_admin = @p0", codigoEmpresa).Tables[0];
        }
    }
}
