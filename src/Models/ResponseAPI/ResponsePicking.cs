/*
 * Adds one picking record to Response, written after status and message by Json.NET because of
 * Order 3.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.WMS;

namespace WebApi.Models.ResponseAPI
{
  public class ResponsePicking : Response
  {   
    private DadosPicking picking;
    [JsonProperty(Order = 3)]
    public DadosPicking Picking
    {
      get
      {
        return picking;
      }
      set
      {
        picking = value;
      }
    }
  }
}
