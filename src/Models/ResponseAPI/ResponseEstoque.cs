/*
 * Adds a list of net stock per product to Response, emitted as Relatorio after the inherited
 * status and message because of Order 3.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;
using WebApi.Models.Estoque;
using WebApi.Models.Produtos;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseEstoque : Response
  {
    private List<EstoqueLiquidoProduto> lista_estoque;
    [JsonProperty(Order = 3)]
    public List<EstoqueLiquidoProduto> Relatorio
    {
      get
      {
        return lista_estoque;
      }
      set
      {
        lista_estoque = value;
      }
    }
  }
}
