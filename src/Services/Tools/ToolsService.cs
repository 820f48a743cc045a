/*
 * Encrypts each string of an array with clsBase.Encrypt using a fixed key and returns the results
 * in input order, beside a status and a message. On any failure it logs the error and returns a
 * plain Response holding the exception text instead.
 */
using lormero.Negocio;
using lormero.Negocio.DominiosWizQ;
using lormero.Paginas;
using lormero.Paginas.Comercial;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models.Estoque;
using WebApi.Models.PedidoVenda;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Webhooks;
using WebApi.Services.Estoque;
using WebApi.Services.PedidoVenda;

namespace WebApi.Services.Tools
{
    public class ToolsService : IToolsService
    {
        private const string SERVICO = "Tools";
        public object Encrypt(string[] values)
        {
            Response response = new Response();

            try
            {
                // One exception on any value aborts the whole batch, so no partial list is ever
                // returned; a null array also ends in the catch.
                List<string> encryptedValues = values.Select(value => clsBase.Encrypt(value, "<ENCRYPTION_KEY>", true)).ToList();

                response.Status = true;
                response.Message = $"Valores criptografados";

                // Success and failure return objects of different shapes, so callers receive
                // object and must handle both.
                return new
                {
                    response.Status,
                    response.Message,
                    Criptografados = encryptedValues
                };
            }
            catch (Exception ex)
            {
                var message = $"Um erro ocorreu durante criptografia do(s) valor(res)";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }
    }
}
