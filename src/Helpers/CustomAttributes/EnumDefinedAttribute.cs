using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Helpers.CustomAttributes
{
    /// <summary>
    /// Exige que o valor seja um dos membros do seu enum
    /// </summary>
    public class EnumDefinedAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null && Enum.IsDefined(value.GetType(), value))
                return ValidationResult.Success;

            return new ValidationResult(ErrorMessage ?? $"O valor do campo {validationContext.DisplayName} é inválido");
        }
    }
}
