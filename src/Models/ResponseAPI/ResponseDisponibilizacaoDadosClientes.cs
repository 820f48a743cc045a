/*
 * Adds a client-data report list to the base Response status and message; Order 3 makes Json.NET
 * write RelatorioClientes after the inherited fields, and the list stays null until assigned.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.PedidoVenda;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseDisponibilizacaoDadosClientes : Response
  {
    private List<DisponibilizaDadosRelatorioClientes> lista_dados_clientes;
    [JsonProperty(Order = 3)]
    public List<DisponibilizaDadosRelatorioClientes> RelatorioClientes
    {
      get
      {
        return lista_dados_clientes;
      }
      set
      {
        lista_dados_clientes = value;
      }
    }
  }
}
