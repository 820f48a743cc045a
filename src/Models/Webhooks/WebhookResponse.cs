using System.Net;

namespace WebApi.Models.Webhooks
{
    /// <summary>
    /// Encapsulador da resposta do Webhook
    /// </summary>
    public class WebhookResponse
    {
        /// <summary>
        /// Código da resposta HTTP da requisição
        /// </summary>
        private HttpStatusCode httpStatusCode;

        /// <summary>
        /// Objeto deserializado do corpo da response
        /// </summary>
        private object deserializedResponseBody;

        /// <summary>
        /// Json contido no corpo da response
        /// </summary>
        private string jsonResponseBody;

        /// <summary>
        /// Defaults to zero, which is not a valid HTTP status, until set.
        /// </summary>
        public HttpStatusCode CodigoResposta
        {
            get
            {
                return httpStatusCode;
            }

            set
            {
                httpStatusCode = value;
            }
        }

        /// <summary>
        /// Object form of the body; the raw text stays in CorpoString, so both can be kept.
        /// </summary>
        public object CorpoDeserializado
        {
            get
            {
                return deserializedResponseBody;
            }

            set
            {
                deserializedResponseBody = value;
            }
        }

        public string CorpoString
        {
            get
            {
                return jsonResponseBody;
            }

            set
            {
                jsonResponseBody = value;
            }
        }
    }
}
