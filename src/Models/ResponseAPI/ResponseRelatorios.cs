/*
 * Acts only as an outer container for report responses; the nested class extends Response with a
 * delinquent-client list at Order 3 and a string at Order 4, so Json.NET writes the inherited
 * fields, then the list, then the string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using egestao.negocio;
using egestao.Paginas;
using WebApi.Models.PedidoVenda;
using WebApi.Models.Relatorios;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseRelatorios
  {
    public class ReponseRelatorioClienteInadinplente : Response
    {
      private List<RelatorioClientesInadimplentes> lista_clientes_inadinplentes;

      [JsonProperty(Order = 3)]
      public List<RelatorioClientesInadimplentes> RelatorioClientesInadinplentes
      {
        get
        {
          return lista_clientes_inadinplentes;
        }
        set
        {
          lista_clientes_inadinplentes = value;
        }
      }

      [JsonProperty(Order = 4)]
      public string LogisticaChaveMapsRoteirizador { get; set; }
    }
  }
}
