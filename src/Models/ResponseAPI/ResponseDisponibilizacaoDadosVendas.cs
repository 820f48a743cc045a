/*
 * Carries a sales report list alongside the inherited status and message; Order 3 makes Json.NET
 * place RelatorioVendas after them, and it remains null until set.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseDisponibilizacaoDadosVendas : Response
  {
    private List<DisponibilizaDadosRelatorioVendas> lista_dados_vendas;
    [JsonProperty(Order = 3)]
    public List<DisponibilizaDadosRelatorioVendas> RelatorioVendas
    {
      get
      {
        return lista_dados_vendas;
      }
      set
      {
        lista_dados_vendas = value;
      }
    }
  }
}
