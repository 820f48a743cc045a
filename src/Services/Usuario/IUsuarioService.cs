/*
 * User contract: admin login by email and password, company login by email with an optional
 * company code, password change, and reminder lookup.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.Validations;

namespace WebApi.Services.Usuario
{
    public interface IUsuarioService
    {
        ResponseLoginAdmin UserLoginAdmin(string email, string senha);
        ResponseLoginEmpresa LoginEmpresa(string email, int? cdEmpresa = null);
        Response TrocarSenha(UsuarioValidationModel model);
        object ConsultarLembreteSenha(EsqueciSenhaValidation model);
    }
}
