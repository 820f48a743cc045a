/*
 * Cross-field validation attribute: the value is required only when the named sibling property has
 * no value, and it passes as soon as either one is informed. The sibling is read by reflection
 * from the object being validated.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Helpers.CustomAttributes
{
    /// <summary>
    /// Exige o campo quando a outra propriedade não foi informada; com vazioComoNulo, texto vazio
    /// conta como não informado nos dois campos
    /// </summary>
    public class RequiredIfNullAttribute : ValidationAttribute
    {
        private readonly string _outraPropriedade;
        private readonly bool _vazioComoNulo;

        public RequiredIfNullAttribute(string outraPropriedade, bool vazioComoNulo = false)
        {
            _outraPropriedade = outraPropriedade;
            _vazioComoNulo = vazioComoNulo;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // GetProperty is case-sensitive and finds only public properties; with any other name
            // it gives null and this line throws.
            object outro = validationContext.ObjectType.GetProperty(_outraPropriedade).GetValue(validationContext.ObjectInstance, null);

            if (Informado(outro) || Informado(value))
                return ValidationResult.Success;

            return new ValidationResult(ErrorMessage ?? $"O campo {validationContext.DisplayName} deve ser informado quando o campo {_outraPropriedade} não for informado");
        }

        private bool Informado(object valor)
        {
            // With vazioComoNulo true, "  " trims to length 0 and counts as missing; 0 and false
            // still count as informed.
            return valor != null && !(_vazioComoNulo && valor is string texto && texto.Trim().Length == 0);
        }
    }
}
