/*
 * Exposes one authenticated POST endpoint. It passes the company code from the query and the
 * net-stock filter from the body to a new EstoqueService and returns its report wrapped in Ok.
 */
using System.Web;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Estoque;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Estoque;

namespace WebApi.Controllers
{
    [AuthFilter]
    [RoutePrefix("api/Estoque")]
    public class EstoqueController : ApiController
    {
        [HttpPost]
        [Route("relatorioEstoqueLiquido")]
        public IHttpActionResult GerarRelatorioEstoqueLiquido([FromUri]int cdEmpresa, [FromBody] EstoqueLiquidoProduto m)
        {
            var service = new EstoqueService();
            return Ok(service.RelatorioEstoqueLiquido(cdEmpresa, m));
        }
    }
}
