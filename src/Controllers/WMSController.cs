/*
 * Exposes the warehouse endpoints under api/wms, each guarded by AuthFilter, as thin wrappers that
 * read the company code and paging values from the query string and the payload from the body,
 * then hand them to a new WMSService created for that call. Lookups go straight to the service.
 * Transfer and picking actions first check ModelState and, on failure, answer HTTP 200 with a
 * Response whose Message holds the first binding or validation error. No state is shared between
 * actions.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using WebApi.Models.ResponseAPI;
using WebApi.Models.WMS;
using WebApi.Services.WMS;
using WebApi.Helpers;

namespace WebApi.Controllers
{
    [RoutePrefix("api/wms")]
    [AuthFilter]
    public class WMSController : ApiController
    {
        [HttpPost]
        [Route("consultarEndereco")]
        public IHttpActionResult ConsultarEndereco([FromUri] int cdEmpresa, [FromBody] EnderecoWMS e)
        {
            WMSService s = new WMSService();
            // Single-address lookup: the constants 1 and 1 sit where the paged lookups below pass
            // pageCount and pageNumber from the query string.
            return Ok(s.BuscarEndereco(cdEmpresa, 1, 1, e));
        }

        [HttpPost]
        [Route("consultarEnderecosProduto")]
        public IHttpActionResult ConsultarEnderecoDisponiveisProduto([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] EnderecoProdutoWMS m)
        {
            WMSService s = new WMSService();
            return Ok(s.BuscarEnderecosDisponiveis(cdEmpresa, pageCount, pageNumber, m));
        }

        [HttpPost]
        [Route("consultarMovimentacoes")]
        public IHttpActionResult ConsultarMovimentacoes([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] LancamentoWMS m)
        {
            WMSService s = new WMSService();
            return Ok(s.ConsultaMovimentacoes(cdEmpresa, pageCount, pageNumber, m));
        }

        [HttpPost]
        [Route("consultarSaldoEndereco")]
        public IHttpActionResult ConsultarSaldoEndereco([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] EnderecoProdutoWMS m)
        {
            WMSService s = new WMSService();
            return Ok(s.ConsultaSaldoEndereco(cdEmpresa, pageCount, pageNumber, m));
        }

        [HttpPost]
        [Route("transferencia")]
        public IHttpActionResult Transferencia([FromUri] int cdEmpresa, [FromBody] TransferenciaWMS t)
        {
            Response r = new Response();

            // Validation never changes the HTTP status, since both branches return 200, so callers
            // must read the body to tell a result from a rejected payload.
            if (ModelState.IsValid)
            {       
                WMSService s = new WMSService();
                return Ok(s.TransferenciaEndereco(cdEmpresa, t));
            }
                
            else
            {
                // Takes the first model entry with errors and its first error. The message prefers
                // the exception text, which is typical for malformed JSON, then the validation
                // message, then a fixed Portuguese fallback.
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
                
        }
        /// <summary>
        /// codigoProdutoKit has no binding attribute, and as a simple type Web API binds it from
        /// the query string alongside cdEmpresa and CodigoPedidoVenda.
        /// </summary>
        [HttpPost]
        [Route("picking")]
        public IHttpActionResult picking([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] TransferenciaWMS t, int codigoProdutoKit)
        {
            Response r = new Response();

            // A missing body binds as null and would otherwise leave ModelState valid. Registering
            // an error here sends it to the failure branch, so t is non-null when the service is
            // called.
            if (t == null)
                ModelState.AddModelError(nameof(t), "O corpo da requisição é inválido");

            if (ModelState.IsValid)
            {
                WMSService s = new WMSService();
                // Usuario is nullable but marked required, so a valid body always has it.
                return Ok(s.ExecutaPicking(cdEmpresa, t, CodigoPedidoVenda, t.Usuario.Value, codigoProdutoKit));
            }

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }

        /// <summary>
        /// Same null-body guard and error reporting as picking, but it takes a DadosPicking payload
        /// and calls the picking variant without an address.
        /// </summary>
        [Route("pickingSemEndereco")]
        public IHttpActionResult pickingSemEndereco([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] DadosPicking t, int codigoProdutoKit)
        {
            Response r = new Response();

            if (t == null)
                ModelState.AddModelError(nameof(t), "O corpo da requisição é inválido");

            if (ModelState.IsValid)
            {
                WMSService s = new WMSService();
                // Same as picking: a valid body always has t.Usuario.
                return Ok(s.ExecutaPickingSemEndereco(cdEmpresa, t, CodigoPedidoVenda, t.Usuario.Value, codigoProdutoKit));
            }

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }

        /// <summary>
        /// Updates the picking data of an order with a DadosPicking payload, using the same
        /// null-body guard as the picking actions.
        /// </summary>
        [Route("atualizaDadosPickingSemEndereco")]
        public IHttpActionResult atualizaDadosPickingSemEndereco([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] DadosPicking t)
        {
            Response r = new Response();

            if (t == null)
                ModelState.AddModelError(nameof(t), "O corpo da requisição é inválido");

            if (ModelState.IsValid)
            {
                WMSService s = new WMSService();
                // Unlike the two picking actions, no kit product code is passed to the service
                // here.
                return Ok(s.AtualizaDadosPickingSemEndereco(cdEmpresa, t, CodigoPedidoVenda, t.Usuario.Value));
            }

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }
        [Route("VerificaLotePickingSemEndereco")]
        public IHttpActionResult VerificaLotePickingSemEndereco([FromUri] int cdEmpresa, [FromUri] string Lote, [FromUri] int codigoProdutoKit)
        {
            Response r = new Response();

            // Every input of this action comes from the query string, so ModelState fails only
            // when a value cannot bind, for example a non-numeric codigoProdutoKit.
            if (ModelState.IsValid)
            {
                WMSService s = new WMSService();
                return Ok(s.VerificaLotePickingSemEndereco(cdEmpresa, Lote, codigoProdutoKit));
            }

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }




        [HttpPost]
        [Route("Encerramentopicking")]
        public IHttpActionResult Encerramentopicking([FromUri] int cdEmpresa, [FromUri] int CodigoPedidoVenda, [FromBody] TransferenciaWMS t)
        {
            Response r = new Response();

            if (ModelState.IsValid)
            {
                WMSService s = new WMSService();
                // Closes the picking of an order from the transfer payload. With no explicit
                // null-body check, whether the request is accepted depends only on the model's own
                // validation.
                return Ok(s.EncerraPicking(cdEmpresa, t, CodigoPedidoVenda));
            }

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }
    }
}
