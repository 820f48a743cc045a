/*
 * Pairs the base status and message with a billing report list, which Json.NET emits as
 * RelatorioFaturamento after those inherited members because of Order 3; null until set.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseDisponibilizacaoDadosFaturamento : Response
  {
    private List<DisponibilizaDadosRelatorioFaturamento> lista_dados_faturamento;
    [JsonProperty(Order = 3)]
    public List<DisponibilizaDadosRelatorioFaturamento> RelatorioFaturamento
    {
      get
      {
        return lista_dados_faturamento;
      }
      set
      {
        lista_dados_faturamento = value;
      }
    }
  }
}
