/*
 * Wraps a webhook response object in the Response envelope; Order 3 makes Json.NET emit
 * WebhookResponseInfo after the inherited status and message.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.Webhooks;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseWebhook : Response
  {
    private WebhookResponse webhookResponseInfo;

    /// <summary>
    /// Informações detalhadas da resposta da API
    /// </summary>
    [JsonProperty(Order = 3)]
    public WebhookResponse WebhookResponseInfo
    {
      get
      {
        return webhookResponseInfo;
      }
      set
      {
        webhookResponseInfo = value;
      }
    }
  }
}
