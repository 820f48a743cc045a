using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Validations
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
