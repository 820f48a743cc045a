/*
 * An empty subclass of UsuarioValidationModel whose validation attributes come from
 * IEsqueciSenhaValidation through MetadataType.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Services.Validation;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(IEsqueciSenhaValidation))]
    public class EsqueciSenhaValidation : UsuarioValidationModel
    {
    }
}
