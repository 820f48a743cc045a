/*
 * Validation attribute that fails when the value is not an enumerable, null included. When built
 * with naoVazia true, it also fails when there is no first item. A custom ErrorMessage replaces
 * both default texts.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Helpers.CustomAttributes
{
    /// <summary>
    /// Exige que a lista seja informada e, quando naoVazia, que tenha ao menos um item
    /// </summary>
    public class ListRequiredAttribute : ValidationAttribute
    {
        private readonly bool _naoVazia;

        public ListRequiredAttribute(bool naoVazia = false)
        {
            _naoVazia = naoVazia;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var lista = value as IEnumerable;
            if (lista == null)
                return new ValidationResult(ErrorMessage ?? $"O campo {validationContext.DisplayName} deve ser informado");

            // One MoveNext proves non-emptiness without walking the list; an empty List<int>
            // returns false here and fails.
            if (_naoVazia && !lista.GetEnumerator().MoveNext())
                return new ValidationResult(ErrorMessage ?? $"O campo {validationContext.DisplayName} deve ter ao menos um item");

            return ValidationResult.Success;
        }
    }
}
