/*
 * Returns one sales order status object after the inherited status and message, ordered by Order
 * 3.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseStatusPedidoVenda : Response
  {
    private StatusPedidoVendaModel status_pedido;    
    [JsonProperty(Order = 3)]
    public StatusPedidoVendaModel StatusPedido
    {
      get
      {
        return status_pedido;
      }
      set
      {
        status_pedido = value;
      }
    }
  }
}
