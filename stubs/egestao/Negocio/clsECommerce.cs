// Stand-in for the business layer's e-commerce settings (egestao.Negocio.clsECommerce): finds a
// company's database in the admin database, and the company's e-commerce platform access data.
using System.Data;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        public DataTable DadosWebService { get; set; } = new DataTable();

        /// <summary>Os dados de acesso ao serviço da plataforma (todas as plataformas quando não informada).</summary>
        public void CarregaDadosWebService(int plataforma)
        {
            DadosWebService = Consultar(ConexaoEmpresa,
                "SELECT cd_dados_integracao_ecommerce, cd_plataforma_ecommerce, ds_login_webservice, ds_senha_webservice, ds_url_webservice FROM dados_integracao_ecommerce " +
                "WHERE @p0 = @p1 OR cd_plataforma_ecommerce = @p0 ORDER BY cd_dados_integracao_ecommerce", plataforma, int.MinValue).Tables[0];
        }

        /// <summary>A linha da empresa no banco administrativo, com o ds_banco dela (vazia quando a empresa não existe).</summary>
        public DataTable PesquisarStringConexao(int codigoEmpresa)
        {
            return Consultar(ConexaoAdmin, "SELECT cd_empresa_admin, ds_nome_empresa, ds_banco FROM empresa_admin WHERE cd_empresa_admin = @p0", codigoEmpresa).Tables[0];
        }
    }
}
