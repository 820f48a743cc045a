using WebApi.Helpers;
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using WebApi.Models.Validations;
using WebApi.Models.ResponseAPI;
using WebApi.Models;
using WebApi.Services.Usuario;

namespace WebApi.Controllers
{
    /// <summary>
    /// Controlador resposável pelas requisições de acesso à API
    /// </summary>
    [AuthFilter]
    [LoggingFilter]
    [RoutePrefix("api/Acesso")]
    public class AcessoController : ApiController
    {
        /// <summary>
        /// Endpoint de login do usuário administrador
        /// </summary>
        /// <param name="user">Objeto que representa o usuário que será logado</param>
        /// <returns>Objeto com os daddos do login</returns>
        [AllowAnonymous]
        [Route("login")]
        [HttpPost]
        public IHttpActionResult Login(UsuarioAdminLoginValidation user)
        {
            // Default message, kept only if model state is invalid but has no usable error text.
            var response = new Response() { Message = "O corpo da requisição é inválido" };

            if (ModelState.IsValid)
            {
                var UsuarioService = new UsuarioService();

                var response_login = UsuarioService.UserLoginAdmin(user.Email, user.Senha);

                // An administrator with exactly one company is logged into it at once, so the
                // client can skip company selection. Lista_Empresas is read only after Status is
                // true, because of the && short-circuit.
                if (response_login.Status && response_login.AdminInfo.Lista_Empresas.Count == 1)
                {
                    // A null company code is passed here, unlike the loginEmpresa endpoint, which
                    // forwards the code the client chose.
                    var response_loginEmpresa = UsuarioService.LoginEmpresa(user.Email, null);

                    // Status and Message in this combined answer come from the company login, not
                    // from the admin login. The admin login may have succeeded while this one
                    // failed.
                    return Ok(new
                    {
                        response_loginEmpresa.Status,
                        response_loginEmpresa.Message,
                        AdminInfo = response_login?.AdminInfo,
                        EmpresaInfo = response_loginEmpresa?.EmpresaInfo
                    });
                }

                // Covers a failed login and administrators with zero or several companies. The
                // client must then call loginEmpresa itself.
                return Ok(response_login);
            }
            else
            {
                // Only the first error of the first model-state entry is reported. Binding
                // failures that carry an exception show its message before any ErrorMessage.
                var item = ModelState.Values.FirstOrDefault();
                ModelError erro = item?.Errors.FirstOrDefault();

                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";

                // Validation failures still answer HTTP 200, so clients must read the body to tell
                // success from failure.
                return Ok(response);
            }
        }

        /// <summary>
        /// Endpoint responsável por fazer o login do usuário em uma empresa especifica
        /// </summary>
        /// <param name="model">Objeto que representa o formulario de login do usuario em uma empirea</param>
        /// <returns>Objeto de retorno com os dados do login</returns>
        [Route("loginEmpresa")]
        [HttpPost]
        public IHttpActionResult LoginEmpresa(UsuarioEmpresaLoginValidation model)
        {
            var response = new Response() { Message = "O corpo da requisição é inválido" };

            if (ModelState.IsValid)
            {
                // This endpoint has no AllowAnonymous, so it runs through AuthFilter, unlike
                // login.
                return Ok(new UsuarioService().LoginEmpresa(model.Email, model.CdEmpresa));
            }
            else
            {
                var item = ModelState.Values.FirstOrDefault();
                ModelError erro = item?.Errors.FirstOrDefault();

                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";

                return Ok(response);
            }
        }

        /// <summary>
        /// Endpoint responsável por fazer a troca de senha do usuario
        /// </summary>
        /// <param name="model">Objeto contendo as informações para fazer a troca de senha com sucesso</param>
        /// <returns>Objeto de retorno informando o resultado da operação</returns>
        [Route("trocarSenha")]
        [HttpPost]
        public IHttpActionResult TrocarSenha(TrocaSenhaValidation model)
        {
            var response = new Response() { Message = "O corpo da requisição é inválido" };

            if (ModelState.IsValid)
            {
                // The service result replaces the default response entirely, including its
                // message.
                response = new UsuarioService().TrocarSenha(model);
            }
            else
            {
                var item = ModelState.Values.FirstOrDefault();
                ModelError erro = item?.Errors.FirstOrDefault();

                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }

        /// <summary>
        /// Endpoint responsável por verificar o email e o cpf informado para o envio do lembrete da senha.
        /// </summary>
        /// <param name="model">Objeto que representa o formulario com email e cpf do usuario para consulta se a senha.</param>
        /// <returns></returns>
        [AllowAnonymous]
        [Route("consultaLembrete")]
        [HttpPost]
        public IHttpActionResult LogServico(EsqueciSenhaValidation model)
        {
            var response = new Response();

            var UsuarioService = new UsuarioService();

            if (ModelState.IsValid)
            {
                // It takes the same model as esqueciSenha but only consults the reminder and does
                // not change the password.
                return Ok(UsuarioService.ConsultarLembreteSenha(model));
            }
            else
            {
                var item = ModelState.Values.FirstOrDefault();
                ModelError erro = item?.Errors.FirstOrDefault();

                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(response);
            }
        }



        /// <summary>
        /// Endpoint responsável por verificar o email e o cpf informado para o envio do email de alteração da senha.
        /// </summary>
        /// <param name="model">Objeto que representa o formulario com email e cpf do usuario para consulta se a senha.</param>
        /// <returns></returns>
        [AllowAnonymous]
        [Route("esqueciSenha")]
        [HttpPost]
        public IHttpActionResult EsqueciSenha(EsqueciSenhaValidation model)
        {
            var response = new Response();

            var UsuarioService = new UsuarioService();

            if (ModelState.IsValid)
            {
                // The temporary flag must be set before the call, since this reuses the same
                // TrocarSenha path as an authenticated change.
                model.SenhaTemporaria = true;
                response = UsuarioService.TrocarSenha(model);
            }
            else
            {
                var item = ModelState.Values.FirstOrDefault();
                ModelError erro = item?.Errors.FirstOrDefault();

                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }

        /// <summary>
        /// Endpoint responsável por inserir uma nova entrada no log do serviço.
        /// </summary>
        /// <param name="model">Objeto que representa o formulario com dados do erro ocorreido na requisição.</param>
        /// <returns></returns>
        [AllowAnonymous]
        [Route("logServico")]
        [HttpPost]
        public IHttpActionResult LogServico(Log model)
        {
            var response = new Response();

            if (ModelState.IsValid)
            {
                // This is anonymous so errors can be logged before a user has logged in.
                response = WebApi.Helpers.Methods.LogServico(model);
            }
            else
            {
                var item = ModelState.Values.First();
                ModelError erro = item?.Errors.First();

                response.Message = erro.Exception?.Message ?? erro.ErrorMessage ?? "Erro durante a validação das informações";
            }

            return Ok(response);
        }
    }
}
