/*
 * An empty subclass of UsuarioValidationModel whose validation attributes come from
 * ILoginValidation through MetadataType.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Services.Validation;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(ILoginValidation))]
    public class UsuarioAdminLoginValidation : UsuarioValidationModel
    {
    }
}
