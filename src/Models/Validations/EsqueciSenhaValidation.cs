using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Validations
{
    /// <summary>
    /// Rules for a forgotten password come from IEsqueciSenhaValidation.
    /// </summary>
    [MetadataType(typeof(IEsqueciSenhaValidation))]
    public class EsqueciSenhaValidation : UsuarioValidationModel
    {
    }
}
