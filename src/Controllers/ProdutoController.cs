/*
 * Serves product search, lookup, insert and update; each action builds a new ProdutoService and
 * wraps its result in a 200 response. The class-level AuthFilter runs before every action. Insert
 * and update call the service only when model binding left ModelState valid. Otherwise they return
 * a Response whose Message holds the first validation error, so validation failures also arrive
 * with status 200 and callers must read Message to tell them apart.
 */
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.Produtos;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Produto;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Produto")]
    [AuthFilter]
    public class ProdutoController : ApiController
    {
        /// <summary>
        /// Buscar produtos (paginado)
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="pageNumber">Número da página atual</param>
        /// <param name="pageCount">Quantidade total de registros por página</param>
        /// <param name="p">Nome do filtro</param>
        [Route("BuscarProdutosPaginado")]
        [HttpPost]
        public IHttpActionResult BuscarProdutosPaginado
            (
                [FromUri] int cdEmpresa,
                [FromUri] int pageNumber,
                [FromUri] int pageCount,
                [FromUri] int? cdCliente,
                [FromBody] ProdutoModel p,
                [FromUri] bool? buscaApp = false
            )
        {
            var produtoService = new ProdutoService();

            // A missing cdCliente becomes int.MinValue and a missing body becomes an empty
            // ProdutoModel, so the service always gets a filter object and an int customer code.
            return Ok(produtoService.BuscarProdutosPaginado(cdEmpresa, pageNumber, pageCount, cdCliente ?? int.MinValue, buscaApp, p ?? new ProdutoModel()));
        }

        /// <summary>
        /// Buscar produto pelo código
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="nrCdProduto">Código do produto</param>
        [Route("BuscarProduto")]
        [HttpPost]
        public IHttpActionResult BuscarProduto([FromUri] int cdEmpresa, [FromUri] string nrCdProduto)
        {
            var produtoService = new ProdutoService();

            return Ok(produtoService.BuscarProduto(cdEmpresa, nrCdProduto));
        }

        [Route("InserirProduto")]
        [HttpPost]
        public IHttpActionResult InserirProduto([FromUri] int cdEmpresa, [FromBody] ProdutoModel p)
        {
            var response = new Response();

            if (ModelState.IsValid)
            {
                return Ok(new ProdutoService().InserirProduto(cdEmpresa, p));
            }

            // Runs only when ModelState is invalid, so at least one entry has errors; it takes the
            // first such entry's first error. An exception message wins over ErrorMessage because
            // binding failures such as malformed JSON record the exception, and the fixed text is
            // used only when both are null.
            var firstError = ModelState.Values.Where(v => v.Errors?.Count > 0)?.First()?.Errors?.First();
            response.Message = firstError.Exception?.Message ?? firstError.ErrorMessage ?? "Erro durante a validação das informações";
            return Ok(response);
        }

        [Route("AlterarProduto")]
        [HttpPut]
        public IHttpActionResult AlterarProduto([FromUri] int cdEmpresa, [FromBody] ProdutoModel p)
        {
            var response = new Response();

            if (ModelState.IsValid)
            {
                return Ok(new ProdutoService().AlterarProduto(cdEmpresa, p));
            }

            // Same first-error extraction as InserirProduto, so both actions report validation
            // failures in the same way.
            var firstError = ModelState.Values.Where(v => v.Errors?.Count > 0)?.First()?.Errors?.First();
            response.Message = firstError.Exception?.Message ?? firstError.ErrorMessage ?? "Erro durante a validação das informações";
            return Ok(response);
        }
    }
}
