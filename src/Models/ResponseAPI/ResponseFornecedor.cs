/*
 * Wraps one supplier in a Response; the type is fully qualified because Fornecedor is also a
 * namespace name and this class's own property.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.Fornecedor;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseFornecedor : Response
  {
    private WebApi.Models.Fornecedor.Fornecedor fornecedor;
    [JsonProperty(Order = 3)]
    public WebApi.Models.Fornecedor.Fornecedor Fornecedor
    {
      get
      {
        return fornecedor;
      }
      set
      {
        fornecedor = value;
      }
    }
  }
}
