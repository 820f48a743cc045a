/*
 * Declares three operations: one takes no arguments and returns an object, and two take a company
 * code and a webhook model and return a Response.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;

namespace WebApi.Services.Webhook
{
    public interface IWebhookService
    {
        object ConsultarEventos();
        Response WebhookEstoqueLiquido(int cdEmpresa, WebhookEstoque w);
        Response WebhookStatusPedidoVenda(int cdEmpresa, int cdPedidoVenda, WebhookBase w);
    }
}
