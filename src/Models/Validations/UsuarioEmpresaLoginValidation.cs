/*
 * An empty subclass of UsuarioValidationModel whose validation attributes come from
 * ILoginEmpresaValidation through MetadataType.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Services.Validation;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(ILoginEmpresaValidation))]
    public class UsuarioEmpresaLoginValidation : UsuarioValidationModel
    {
    }
}
