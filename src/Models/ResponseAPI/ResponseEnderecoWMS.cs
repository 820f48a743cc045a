/*
 * Returns one WMS address alongside the inherited status and message, serialized after them
 * through Order 3.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.WMS;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseEnderecoWMS : Response
  {   
    private EnderecoWMS endereco;
    [JsonProperty(Order = 3)]
    public EnderecoWMS Endereco
    {
      get
      {
        return endereco;
      }
      set
      {
        endereco = value;
      }
    }
  }
}
