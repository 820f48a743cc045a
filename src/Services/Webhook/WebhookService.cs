/*
 * Builds webhook events and delivers them to a client API. ConsultarEventos lists every
 * WebhookEventType value with its name. The two Webhook methods first fetch current data from
 * EstoqueService or PedidoVendaService, and only when that call reports success do they pass the
 * result to SendWebhookRequest. That method wraps the data in a WebhookEvent, POSTs it with the
 * client's bearer token and records the HTTP status and body. Failures come back as messages with
 * Status false rather than as exceptions.
 */
using lormero.Negocio;
using lormero.Negocio.DominiosWizQ;
using lormero.Paginas;
using lormero.Paginas.Comercial;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models.Estoque;
using WebApi.Models.PedidoVenda;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;
using WebApi.Services.Estoque;
using WebApi.Services.PedidoVenda;

namespace WebApi.Services.Webhook
{
    public class WebhookService : IWebhookService
    {
        private const string SERVICO = "Webhook";
        public object ConsultarEventos()
        {
            var response = new Response();

            try
            {
                // Events are ordered by enum value, not by name. Each name is the enum identifier,
                // the same text sent as NomeEvento in a delivered event.
                var lstEventsApi = Enum.GetValues(typeof(WebhookEventType))
                                       .Cast<WebhookEventType>()
                                       .Select(ev => new
                                       {
                                           TipoEvento = ev,
                                           NomeEvento = ev.ToString()
                                       }).OrderBy(x => x.TipoEvento).ToList();

                response.Status = true;
                response.Message = $"Eventos retornados";

                return new
                {
                    response.Status,
                    response.Message,
                    Eventos = lstEventsApi
                };
            }
            catch (Exception ex)
            {
                var message = $"Erro ao consultar eventos";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        public Response WebhookEstoqueLiquido(int cdEmpresa, WebhookEstoque w)
        {
            Response response = new Response();

            try
            {
                // At least one of the product code or the inventory code must be present. A null
                // EstoqueProduto fails both checks and is rejected before any report runs.
                if (w.EstoqueProduto?.Produto?.CdProduto == null && w.EstoqueProduto?.Inventario?.CdInventario == null)
                    throw new ArgumentException("O código do produto ou do inventário deve ser informado para prosseguir!");

                EstoqueService svc = new EstoqueService();

                ResponseEstoque rEstoque = svc.RelatorioEstoqueLiquido(cdEmpresa, w.EstoqueProduto);

                if (rEstoque.Status)
                {
                    // The ResponseWebhook is returned as this method's Response, so the delivery
                    // outcome, not the report's, decides Status.
                    return SendWebhookRequest(WebhookEventType.estoque_liquido, w, rEstoque.Relatorio);
                }

                response.Message = $"Não foi possível prosseguir com o envio do evento para a API especificada - {rEstoque.Message}";
                return response;
            }
            catch (Exception ex)
            {
                var message = $"Um erro ocorreu durante o envio de requisição ao cliente referente a mudança de estoque";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        public Response WebhookStatusPedidoVenda(int cdEmpresa, int cdPedidoVenda, WebhookBase w)
        {
            Response response = new Response();

            try
            {
                PedidoVendaService svc = new PedidoVendaService();

                ResponseStatusPedidoVenda rStatus = svc.ConsultarStatusPedido(cdEmpresa, cdPedidoVenda);

                if (rStatus.Status)
                {
                    return SendWebhookRequest<StatusPedidoVendaModel>(WebhookEventType.status_pedido_venda, w, rStatus.StatusPedido);
                }

                // A failed status lookup is not sent; its message is passed on with Status false.
                response.Message = $"Não foi possível prosseguir com o envio do evento para a API especificada - {rStatus.Message}";
                return response;
            }
            catch (Exception ex)
            {
                var message = $"Um erro ocorreu durante o envio de requisição ao cliente referente a mudança do status do pedido de venda";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Exceptions here are not logged and do not reach the callers' catches; only their message
        /// is returned, with Status false.
        /// </summary>
        private ResponseWebhook SendWebhookRequest<T>(WebhookEventType type, WebhookBase targetApiInfo, T eventContent)
        {
            ResponseWebhook response = new ResponseWebhook();

            try
            {
                // The request body is the whole envelope, holding the event type, its name and the
                // content, not the bare content.
                WebhookEvent<T> eventoWebhook = new WebhookEvent<T>()
                {
                    TipoEvento = type,
                    NomeEvento = type.ToString(),
                    ConteudoEvento = eventContent
                };

                var httpResponse = Methods.SendHttpRequest(targetApiInfo.UrlApiCliente, "POST", eventoWebhook, targetApiInfo.TokenApiCliente, "Bearer");

                var responseBodyStr = string.Empty;
                // The body is read in full before the status is judged, so a non-success reply
                // still has its text kept for the caller.
                using (StreamReader sr = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseBodyStr = sr.ReadToEnd();
                }

                // CorpoDeserializado holds the parsed JSON when the body parses and null
                // otherwise, while CorpoString always keeps the raw text.
                var webhookResponseInfo = new WebhookResponse()
                {
                    CodigoResposta = httpResponse.StatusCode,
                    CorpoString = responseBodyStr,
                    CorpoDeserializado = responseBodyStr.TryParseJson(out object p) ? p : null
                };

                // Success follows HttpResponseMessage's 2xx rule: a 204 counts as success, and a
                // 302 or 500 does not.
                response.Status = new HttpResponseMessage(httpResponse.StatusCode).IsSuccessStatusCode;
                response.Message = response.Status ? "Evento enviado com sucesso para API alvo" : "A API alvo não retornou um código de sucesso";
                response.WebhookResponseInfo = webhookResponseInfo;
                return response;
            }
            catch (Exception ex)
            {
                response.Message = ex.Message;
            }

            return response;
        }
    }
}
