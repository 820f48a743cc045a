/*
 * Returns the logged-in admin's details with the call's status and message; Order 3 places
 * AdminInfo after the inherited members in Json.NET output.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.Login;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseLoginAdmin : Response
  {
    private LoginAdminInfo _usuarioAdmin;

    /// <summary>
    /// Informações detalhadas do usuário
    /// </summary>
    [JsonProperty(Order = 3)]
    public LoginAdminInfo AdminInfo
    {
      get
      {
        return _usuarioAdmin;
      }
      set
      {
        _usuarioAdmin = value;
      }
    }
  }
}
