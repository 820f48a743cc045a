/*
 * Receives webhook calls under api/Webhook behind AuthFilter and forwards them to an
 * IWebhookService. Stock and order-status notifications are POSTed with the company code, plus the
 * order code for status, in the query string, and a GET on the prefix root returns the event list.
 * POST actions answer 200 either way, with the service result when ModelState is valid or a
 * Response carrying the first error message otherwise.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;
using WebApi.Services.Webhook;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Webhook")]
    [Helpers.AuthFilter]
    public class WebhookController : ApiController
    {
        /// <summary>
        /// Set in the constructor, and Web API builds a controller per request, so each request
        /// gets its own WebhookService.
        /// </summary>
        private IWebhookService _service;
        public WebhookController()
        {
            _service = new WebhookService();
        }

        [Route("EstoqueLiquido")]
        [HttpPost]
        public IHttpActionResult WebhookEstoque([FromUri] int cdempresa, [FromBody] WebhookEstoque w)
        {
            Response r = new Response();

            if (ModelState.IsValid)
                return Ok(_service.WebhookEstoqueLiquido(cdempresa, w));

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
                
        }

        [Route("StatusPedidoVenda")]
        [HttpPost]
        public IHttpActionResult WebhookStatusPedido([FromUri] int cdempresa, [FromUri] int cdPedidoVenda, [FromBody] WebhookBase w)
        {
            Response r = new Response();

            if (ModelState.IsValid)
                return Ok(_service.WebhookStatusPedidoVenda(cdempresa, cdPedidoVenda, w));

            else
            {
                var item = ModelState.Values.Where(v => v.Errors?.Count > 0).First();
                var error = item?.Errors.First();
                r.Message = error.Exception?.Message ?? error.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(r);
            }
        }

        /// <summary>
        /// The empty route maps to the prefix itself, so GET api/Webhook lists the events and takes
        /// no company code.
        /// </summary>
        [Route("")]
        [HttpGet]
        public IHttpActionResult WebhookEvents()
        {
            return Ok(_service.ConsultarEventos());
        }

    }
}
