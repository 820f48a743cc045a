namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Extensões aceitas para o arquivo da etiqueta do pedido de venda
    /// </summary>
    public enum ExtensoesEtiqueta
    {
        pdf = 0,
        png = 1,
        jpg = 2,
        jpeg = 3,
        zpl = 4,
        txt = 5
    }
}
