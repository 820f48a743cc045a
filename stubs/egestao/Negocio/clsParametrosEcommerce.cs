// Stand-in for the business layer's e-commerce parameters (egestao.Negocio.clsParametrosEcommerce):
// the company's row of parametros_ecommerce.
using System.Data;

namespace egestao.Negocio
{
    public class clsParametrosEcommerce : clsBase
    {
        public int plataformaEcommerce { get; set; } = int.MinValue;

        public void Carregar(int codigo)
        {
            DataTable dt = Consultar(ConexaoEmpresa, "SELECT cd_plataforma_ecommerce FROM parametros_ecommerce WHERE cd_parametros_ecommerce = @p0", codigo).Tables[0];
            if (dt.Rows.Count > 0)
                plataformaEcommerce = (int)dt.Rows[0]["cd_plataforma_ecommerce"];
        }
    }
}
