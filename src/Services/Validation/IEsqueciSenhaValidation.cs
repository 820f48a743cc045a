using System.ComponentModel.DataAnnotations;

namespace WebApi.Services.Validation
{
    /// <summary>
    /// Regras da consulta do lembrete e da senha temporária
    /// </summary>
    public interface IEsqueciSenhaValidation
    {
        [Required(ErrorMessage = "O e-mail deve ser informado")]
        string Email { get; set; }
    }
}
