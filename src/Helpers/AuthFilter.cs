using egestao.Negocio;
using WebApi.Models.ResponseAPI;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace WebApi.Helpers
{
    /// <summary>
    /// Lets a request through only if it is marked AllowAnonymous or carries a valid Bearer token.
    /// Otherwise it sets an error response, which stops the action from running.
    /// </summary>
    public class AuthFilter : AuthorizationFilterAttribute
    {
        /// <summary>
        /// Verifica se a ação tem autorização e bloqueia, caso seja necessário
        /// </summary>
        /// <param name="actionContext">Contexto da ação</param>
        public override void OnAuthorization(HttpActionContext actionContext)
        {
            // AllowAnonymous on either the action or its controller skips every token check.
            if (SkipAuthorization(actionContext))
            {
                return;
            }
            try
            {
                var authHeader = actionContext.Request.Headers?.Authorization;
                string token = authHeader?.Parameter;
                var authType = authHeader?.Scheme;
                string erro;

                // A null reason falls back to "Acesso negado" in a 401 response.
                if (!ValidateToken(token, authType, out erro))
                {
                    actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized, new Response { Message = erro ?? "Acesso negado" });
                }
            }
            catch (Exception)
            {
                // Any exception during validation gives a 500 instead of a 401, and the action
                // still does not run.
                actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.InternalServerError, new Response { Message = "Erro interno durante autenticação" });
            }
        }

        /// <summary>
        /// Valida o token de acordo com o tipo de autenticação
        /// </summary>
        /// <param name="token">token que autenticará o sistema</param>
        /// <param name="authType">tipo da autorização</param>
        /// <param name="razaoFalhaValidacao">se algo de errado ocorreu, a razão será descrita aqui</param>
        private bool ValidateToken(string token, string authType, out string razaoFalhaValidacao)
        {
            // Only a non-empty scheme exactly equal to "Bearer" reaches token validation, so
            // "bearer" is rejected. Every other path returns false with a reason.
            razaoFalhaValidacao = null;
            //Se a requisição não especificar o tipo de atencitação, não tem como validar token
            //Retorna que a autenticação falhou
            if (string.IsNullOrEmpty(authType))
            {
                razaoFalhaValidacao = "Token inválido";
                return false;
            }

            //Verifica se é um token de acordo com o egestao
            if (authType.Equals("Bearer"))
            {
                //Valida o token conforme necessário
                var validacao = clsBase.ValidateLoginToken(token);

                // Both the deserialized status and HTTP 200 must hold. The reason is copied from
                // the response message and may be null.
                if (!validacao.DeserializedClass.ResponseStatus || validacao.ResponseCode != HttpStatusCode.OK)
                {
                    razaoFalhaValidacao = validacao.DeserializedClass.ResponseMessage;
                    return false;
                }
            }
            else
            {
                //Tipo de autenticação não suportado, não tem como validar token
                razaoFalhaValidacao = "Token inválido";
                return false;
            }

            return true;
        }



        private static bool SkipAuthorization(HttpActionContext actionContext)
        {
            return actionContext.ActionDescriptor.GetCustomAttributes<System.Web.Http.AllowAnonymousAttribute>().Any()
                || actionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<System.Web.Http.AllowAnonymousAttribute>().Any();
        }
    }
}
