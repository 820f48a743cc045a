/*
 * Adds a list of orders for load assembly to Response, serialized under the name
 * RelatorioFinanceiro after the status and message because of Order 3.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponsePedidoMontagemCarga : Response
  {   
    private List<PedidoMontagemCargaModel> lista_dados_pedido_montagem_carga;
    [JsonProperty(Order = 3)]
    public List<PedidoMontagemCargaModel> RelatorioFinanceiro
    {
      get
      {
        return lista_dados_pedido_montagem_carga;
      }
      set
      {
        lista_dados_pedido_montagem_carga = value;
      }
    }
  }
}
