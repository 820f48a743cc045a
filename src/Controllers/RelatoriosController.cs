using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Relatorios;
using WebApi.Services.Relatorios;

namespace WebApi.Controllers
{
    [AuthFilter]
    [RoutePrefix("api/Relatorios")]
    public class RelatoriosController : ApiController
    {
        /// <summary>
        /// Método utilizado para buscar os clientes inadimplentes
        /// </summary>
        /// <param name="cdempresa">Código da empresa</param>
        /// <param name="CNPJ">CNPJ da transportadora</param>
        /// <param name="token">Token gerado para o CNPJ da transportadora</param>
        [HttpPost]
        [Route("RelatorioClienteInadimplente")]
        public IHttpActionResult RelatorioClienteInadinplente([FromBody] RelatorioClientesInadimplentes relatorioClientesInadimplentes, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            // When left out of the URI, cdempresa defaults to int.MinValue and CNPJ and token to
            // null. Binding still succeeds, and these values reach the service unchecked.
            return Ok(new RelatoriosService().RelatorioClientesInadimplentes(cdempresa, CNPJ, token, relatorioClientesInadimplentes));
        }
    }
}
