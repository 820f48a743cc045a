/*
 * An empty subclass of UsuarioValidationModel whose validation attributes come from
 * ITrocaSenhaValidation through MetadataType.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Services.Validation;

namespace WebApi.Models.Validations
{
    [MetadataType(typeof(ITrocaSenhaValidation))]
    public class TrocaSenhaValidation : UsuarioValidationModel
    {
    }
}
