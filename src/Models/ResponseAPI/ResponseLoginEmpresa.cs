/*
 * Returns company login details with the inherited status and message; EmpresaInfo has no
 * JsonProperty Order, so Json.NET uses its default placement.
 */
using Newtonsoft.Json;
using System.Web;
using WebApi.Models.Login;

namespace WebApi.Models.ResponseAPI
{
  public class ResponseLoginEmpresa : Response
  {
    private LoginEmpresaInfo _usuarioEmpresa;
    
    /// <summary>
    /// Informações da empresa
    /// </summary>
    public LoginEmpresaInfo EmpresaInfo
    {
      get
      {
        return _usuarioEmpresa;
      }
      set
      {
        _usuarioEmpresa = value;
      }
    }
  }
}
