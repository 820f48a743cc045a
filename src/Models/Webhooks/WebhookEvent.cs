namespace WebApi.Models.Webhooks
{
    /// <summary>
    /// Encapsulador do envio do Webhook
    /// </summary>
    /// <typeparam name="T">
    /// Objeto do tipo de evento que será enviado
    /// </typeparam>
    public class WebhookEvent<T>
    {
        /// <summary>
        /// Tipo de evento que foi configurado na triggers
        /// </summary>
        private WebhookEventType tipo_evento;

        /// <summary>
        /// Identificador do evento
        /// </summary>
        private string nome_evento;

        /// <summary>
        /// Conteúdo do evento
        /// </summary>
        private T event_content;

        /// <summary>
        /// Event type configured in the trigger; the content type T should match it.
        /// </summary>
        public WebhookEventType TipoEvento
        {
            get
            {
                return tipo_evento;
            }

            set
            {
                tipo_evento = value;
            }
        }

        /// <summary>
        /// Free-text name, separate from the typed event.
        /// </summary>
        public string NomeEvento
        {
            get
            {
                return nome_evento;
            }

            set
            {
                nome_evento = value;
            }
        }

        /// <summary>
        /// Generic content, serialized with whatever shape T has.
        /// </summary>
        public T ConteudoEvento
        {
            get
            {
                return event_content;
            }

            set
            {
                event_content = value;
            }
        }
    }
}
