/*
 * Exposes supplier endpoints under Api/Fornecedor that pass each request, scoped by a company
 * code, to an IFornecedorService and return its result with HTTP 200. The insert and update
 * actions call the service only when model binding found the body valid. Otherwise they answer 200
 * with a Response whose Message holds the first validation error.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Fornecedor;

namespace WebApi.Controllers
{
    [RoutePrefix("Api/Fornecedor")]
    [AuthFilter]
    public class FornecedorController : ApiController
    {
        /// <summary>
        /// The parameterless constructor creates this as a FornecedorService, so each controller
        /// instance gets its own service.
        /// </summary>
        private IFornecedorService _service;

        public FornecedorController()
        {
            _service = new FornecedorService();
        }

        [Route("SelecionarFornecedorPaginado")]
        [HttpPost]
        public IHttpActionResult SelecionarFornecedoresPaginado(
            [FromUri] int cdempresa,
            [FromUri] int pageNumber,
            [FromUri] int pageCount,
            [FromBody] Models.Fornecedor.Fornecedor fornecedor)
        {
            // The service receives pageCount before pageNumber, which is the reverse of the order
            // the action declares them in.
            var result = this._service.SelecionarFornecedores(cdempresa, pageCount, pageNumber, fornecedor);
            return Ok(result);
        }

        [Route("SelecionarFornecedor")]
        [HttpGet]
        public IHttpActionResult SelecionarFornecedor(
            [FromUri] int cdempresa,
            [FromUri] int? cdFornecedor,
            [FromUri] string documento)
        {
            // Either cdFornecedor or documento may be absent; both are passed through as received,
            // with a fixed false as the last argument.
            var result = this._service.SelecionarFornecedor(cdempresa, cdFornecedor, documento, false);
            return Ok(result);
        }

        [Route("InserirFornecedor")]
        [HttpPost]
        public IHttpActionResult InserirFornecedor([FromUri] int cdempresa, [FromBody] Models.Fornecedor.Fornecedor f)
        {
            var resultado = new Response();

            if (ModelState.IsValid)
            {
                return Ok(this._service.InserirFornecedor(cdempresa, f));
            }

            // Takes the first model-state entry that has errors, then its first error, and prefers
            // the exception message, then ErrorMessage, then a fixed Portuguese text.
            var error = ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
            resultado.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";

            return Ok(resultado);
        }

        [Route("AlterarFornecedor")]
        [HttpPut]
        public IHttpActionResult AlterarFornecedor([FromUri] int cdempresa, [FromBody] Models.Fornecedor.Fornecedor f)
        {
            var resultado = new Response();
            
            if (ModelState.IsValid)
            {
                return Ok(this._service.AlterarFornecedor(cdempresa, f));
            }

            // Same error reply as InserirFornecedor: a 200 response whose Message carries the
            // first validation error.
            var error = ModelState.Values.Where(v => v.Errors?.Count > 0).First()?.Errors.First();
            resultado.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";

            return Ok(resultado);
        }
    }
}
