/*
 * Generic Response carrying a list of any item type T as Tipos, serialized after status and
 * message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseTipo<T> : Response
  {
    private List<T> _tipos;
    
    [JsonProperty(Order = 3)]
    public List<T> Tipos
    {
      get
      {
        return _tipos;
      }
      set
      {
        _tipos = value;
      }
    }
  }
}
