using System.ComponentModel.DataAnnotations;

namespace WebApi.Services.Validation
{
    /// <summary>
    /// Regras do login do usuário em uma empresa
    /// </summary>
    public interface ILoginEmpresaValidation
    {
        [Required(ErrorMessage = "O e-mail deve ser informado")]
        string Email { get; set; }

        [Required(ErrorMessage = "O código da empresa deve ser informado")]
        int? CdEmpresa { get; set; }
    }
}
