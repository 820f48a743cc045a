namespace WebApi.Models.Shopee
{
    /// <summary>Códigos dos pushes da Shopee que o webhook trata.</summary>
    public enum WebhookCodes
    {
        ShopAuthorization = 1,
        OrderStatus = 3
    }

    /// <summary>Plataformas de e-commerce (cd_plataforma_ecommerce).</summary>
    public enum plataformas
    {
        Shopee = 2
    }
}
