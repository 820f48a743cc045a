/*
 * Holds the client API URL and token shared by webhook payloads, and WebhookEstoque derives from
 * it.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Webhooks
{
    public class WebhookBase
    {
        private string url_api_cliente;
        private string token_api_cliente;

        /// <summary>
        /// Rejects null and empty text. The token below has no attribute and may stay null.
        /// </summary>
        [Required(ErrorMessage = "A url da API do cliente deve ser informada")]
        public string UrlApiCliente
        {
            get
            {
                return url_api_cliente;
            }

            set
            {
                url_api_cliente = value;
            }
        }

        public string TokenApiCliente
        {
            get
            {
                return token_api_cliente;
            }

            set
            {
                token_api_cliente = value;
            }
        }
    }
}
