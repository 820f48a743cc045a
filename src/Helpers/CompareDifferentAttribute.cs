using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace WebApi.Helpers
{
    /// <summary>
    /// Fails when the decorated property equals the named property. A null value passes unless
    /// canBeNull is false.
    /// </summary>
    public class CompareDifferentAttribute : ValidationAttribute
    {
        private string _errorMessage;
        private string _propertyToCompare;
        private bool _canBeNull;

        /// <summary>
        /// Compara se o valor do campo atual é ou não igual ao campo comparado
        /// </summary>
        /// <param name="propertyName">Nome do campo para a comparação</param>
        /// <param name="errorMessage">string da mensagem de erro, caso nulo vai uma mensagem padrão</param>
        /// <returns>
        /// Retorna sucesso quando o campo atual é diferente do comparado, e falha caso contrário
        /// </returns>
        public CompareDifferentAttribute(string propertyName, string errorMessage = null, bool canBeNull = true)
        {
            _propertyToCompare = propertyName;
            _errorMessage = errorMessage;
            _canBeNull = canBeNull;
        }

        /// <summary>
        /// Valida em tempo de execução a comparação dos campos por reflexão
        /// </summary>
        /// <param name="value">valor do campo atual a ser comparado</param>
        /// <param name="validationContext">contexto do campo atual e o campo a ser comparado</param>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // propertyName must name a public property of the validated object. Otherwise prop is
            // null and the next line throws.
            PropertyInfo prop = validationContext.ObjectInstance.GetType().GetProperty(_propertyToCompare);
            var fieldValue = prop.GetValue(validationContext.ObjectInstance, null);

            //Se o campo atual for nulo e não puder ser nulo, falha a validação
            if (value == null && !_canBeNull)
            {
                // This branch does not use the custom errorMessage; it overwrites ErrorMessage
                // with its own text.
                return new ValidationResult(this.ErrorMessage = $"O campo {validationContext.DisplayName} não pode ser nulo para ser comparado com o campo {prop.Name}");
            }

            //Caso seja igual, falha a validação informando (customizado ou padrão) a mensagem de erro
            if (value != null && value.Equals(fieldValue))
            {
                // Equality uses the runtime Equals of the current value, so a boxed int 1 and a
                // long 1 count as different.
                string message = this._errorMessage ?? $"O campo {validationContext.DisplayName} não pode ser igual ao campo '{prop.Name}'";

                this.ErrorMessage = message;
                return new ValidationResult(message);
            }
            return ValidationResult.Success;
        }
    }
}
