/*
 * Extends Response with a list of load-assembly records, which Json.NET writes under the name
 * RelatorioFinanceiro after the inherited members because of Order 3.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseConsultaMontagemCarga : Response
  {
    private List<MontagemCargaModel> lista_dados_montagem_carga;
    [JsonProperty(Order = 3)]
    public List<MontagemCargaModel> RelatorioFinanceiro
    {
      get
      {
        return lista_dados_montagem_carga;
      }
      set
      {
        lista_dados_montagem_carga = value;
      }
    }
  }
}
