/*
 * Extends Response with a stock report list; JsonProperty Order 3 places RelatorioEstoque after
 * the inherited status and message, and it is null until a caller assigns it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseDisponibilizacaoDadosEstoque : Response
  {
    private List<DisponibilizaDadosRelatorioEstoque> lista_dados_estoque;
    [JsonProperty(Order = 3)]
    public List<DisponibilizaDadosRelatorioEstoque> RelatorioEstoque
    {
      get
      {
        return lista_dados_estoque;
      }
      set
      {
        lista_dados_estoque = value;
      }
    }
  }
}
