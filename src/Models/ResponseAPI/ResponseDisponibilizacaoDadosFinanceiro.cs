/*
 * Adds a financial report list to Response; with Order 3 Json.NET serializes RelatorioFinanceiro
 * after the inherited status and message, and the list starts null until assigned.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseDisponibilizacaoDadosFinanceiro : Response
  {
    private List<DisponibilizaDadosRelatorioFinanceiro> lista_dados_financeiro;
    [JsonProperty(Order = 3)]
    public List<DisponibilizaDadosRelatorioFinanceiro> RelatorioFinanceiro
    {
      get
      {
        return lista_dados_financeiro;
      }
      set
      {
        lista_dados_financeiro = value;
      }
    }
  }
}
