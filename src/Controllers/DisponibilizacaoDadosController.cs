/*
 * Serves five GET report endpoints under api/DisponibilizacaoDados, each behind AuthFilter. Every
 * action binds a report-specific filter from the request body plus cdempresa, CNPJ and token from
 * the query string. It then builds a fresh DisponibilizacaoDadosService, hands all four values to
 * the matching Buscar method and returns whatever that yields with HTTP 200. No validation or
 * state lives here; the service alone interprets the inputs.
 */
using System.Data.Common;
using System.Web;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Services.DisponibilizacaoDados;

namespace WebApi.Controllers
{
    [AuthFilter]
    [RoutePrefix("api/DisponibilizacaoDados")]
    public class DisponibilizacaoDadosController : ApiController
    {
        /// <summary>
        /// When cdempresa is omitted it arrives as int.MinValue, and CNPJ and token arrive as null;
        /// all are passed through unchanged, as in the four actions below. A GET sent without a
        /// body leaves dadosRelatorio null.
        /// </summary>
        [HttpGet]
        [Route("disponibilizaDadosVendas")]
        public IHttpActionResult DisponibilizaDadosVendas([FromBody] DisponibilizaDadosVendas dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            // A new service is built on every call, so nothing is shared between requests through
            // this controller.
            var service = new DisponibilizacaoDadosService();
            return Ok(service.BuscarDadosVendas(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosFaturamento")]
        public IHttpActionResult DisponibilizaDadosFaturamento([FromBody] DisponibilizaDadosFaturamento dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            var service = new DisponibilizacaoDadosService();
            return Ok(service.BuscarDadosFaturamento(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosFinanceiro")]
        public IHttpActionResult DisponibilizaDadosFinanceiro([FromBody] DisponibilizaDadosFinanceiro dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            var service = new DisponibilizacaoDadosService();
            return Ok(service.BuscarDadosFinanceiro(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosClientes")]
        public IHttpActionResult DisponibilizaDadosClientes([FromBody] DisponibilizaDadosClientes dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            var service = new DisponibilizacaoDadosService();
            return Ok(service.BuscarDadosClientes(cdempresa, CNPJ, token, dadosRelatorio));
        }

        [HttpGet]
        [Route("disponibilizaDadosEstoque")]
        public IHttpActionResult DisponibilizaDadosEstoque([FromBody] DisponibilizaDadosEstoque dadosRelatorio, [FromUri] int cdempresa = int.MinValue, [FromUri] string CNPJ = null, [FromUri] string token = null)
        {
            var service = new DisponibilizacaoDadosService();
            return Ok(service.BuscarDadosEstoque(cdempresa, CNPJ, token, dadosRelatorio));
        }
    }
}
