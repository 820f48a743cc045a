/*
 * Annotations for a password change: all four fields are required, and the new password is checked
 * against the current one.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers;

namespace WebApi.Services.Validation
{
    /// <summary>
    /// Regras da troca de senha
    /// </summary>
    public interface ITrocaSenhaValidation
    {
        [Required(ErrorMessage = "O e-mail deve ser informado")]
        string Email { get; set; }

        [Required(ErrorMessage = "A senha atual deve ser informada")]
        string SenhaAntiga { get; set; }

        /// <summary>
        /// The compared property is named by a string, so renaming SenhaAntiga means changing this
        /// text too.
        /// </summary>
        [Required(ErrorMessage = "A nova senha deve ser informada")]
        [CompareDifferent("SenhaAntiga", "A nova senha deve ser diferente da senha atual")]
        string Senha { get; set; }

        [Required(ErrorMessage = "O lembrete da senha deve ser informado")]
        string LembreteSenha { get; set; }
    }
}
