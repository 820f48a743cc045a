using System.ComponentModel.DataAnnotations;

namespace WebApi.Services.Validation
{
    /// <summary>
    /// Regras do login do usuário administrador
    /// </summary>
    public interface ILoginValidation
    {
        [Required(ErrorMessage = "O e-mail deve ser informado")]
        string Email { get; set; }

        [Required(ErrorMessage = "A senha deve ser informada")]
        string Senha { get; set; }
    }
}
