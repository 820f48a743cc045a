using Newtonsoft.Json;
using System.Web;

namespace WebApi.Models.ResponseAPI
{
  /// <summary>
  /// Base of every reply. Message starts as an empty string, so a successful call sends "" rather
  /// than null.
  /// </summary>
  public class Response
  {
    private bool _status;
    private string _message = string.Empty;

    /// <summary>
    /// True - Sucesso nas chamada
    /// Falso - Falha nas chamada
    /// </summary>
    public bool Status
    {
      get
      {
        return _status;
      }
      set
      {
        _status = value;
      }
    }

    /// <summary>
    /// Mensagem detalhando falha nas chamadas
    /// </summary>
    public string Message
    {
      get
      {
        return _message;
      }
      set
      {
        _message = value;
      }
    }
  }
}
