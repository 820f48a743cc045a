/*
 * Carries an invoice XML as a single string that validation requires to be non-empty; the XML
 * itself is not parsed here.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Produtos;

namespace WebApi.Models.Recebimento
{
  public class EnvioXmlModel
  {
    private string nf_xml;
    [Required(ErrorMessage = "O campo 'NfXML' deve ser informado contento o XML da nota fiscal")]
    public string NfXML
    {
      get { return nf_xml; }
      set { nf_xml = value; }
    }
  }
}
