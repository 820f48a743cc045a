// Stand-in for the SOAP client of the outside e-commerce integration service
// (integracao.eGestaoIntegracaoEcommerceSoapClient): IntegracaoPDF generates the order's PDF for the
// company (found in the admin database) the same way as the order report, and returns its path.
using System.Data;
using System.Web;
using egestao.Negocio;
using egestao.Paginas.Relatorios;

namespace integracao
{
    public class eGestaoIntegracaoEcommerceSoapClient
    {
        public string IntegracaoPDF(string chave, int codigoPedido, int codigoEmpresa, string email)
        {
            DataTable empresa = new clsECommerce().PesquisarStringConexao(codigoEmpresa);
            if (empresa.Rows.Count == 0)
                throw new System.Exception("Não existe empresa para o código");
            HttpContext.Current.Session["v_connectionstring"] = empresa.Rows[0]["ds_banco"].ToString();

            var configuracao = new clsConfiguracaoSistema();
            configuracao.Carregar();
            return new relatorioPedidoVendaDetalhe().geraPedidoVenda(codigoPedido, codigoEmpresa, configuracao.PastaEmpresa, "TERCEIRISTA", true);
        }
    }
}
