namespace WebApi.Models.Webhooks
{
    /// <summary>
    /// Eventos que podem ser enviados por webhook à API do cliente
    /// </summary>
    public enum WebhookEventType
    {
        estoque_liquido = 1,
        status_pedido_venda = 2
    }
}
