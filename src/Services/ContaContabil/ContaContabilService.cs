/*
 * Answers read-only queries about ledger accounts (contas contábeis) and their types for one
 * company. Each method first stores that company's connection string in the session, then builds a
 * clsContaContabil and converts its query result into model lists. On success it returns an
 * anonymous object with Status, Message and the list. On any exception it logs through
 * Methods.RegistraExecption and returns a Response whose Message carries the error text.
 */
using WebApi.Helpers;
using WebApi.Models.ContaContabil;
using WebApi.Models.ResponseAPI;
using egestao.Negocio;
using System;
using System.Reflection;
using System.Web;

namespace WebApi.Services.ContaContabil
{
    public class ContaContabilService : IContaContabilService
    {
        #region CONSTANTS
        /// <summary>
        /// Service label passed to Methods.RegistraExecption from every catch block in this class.
        /// </summary>
        private const string SERVICO = "Conta contábil";
        #endregion

        /// <summary>
        /// Consultar contas contábeis
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdTipoContaContabil">Código do tipo de conta contábil, opcional</param>
        /// <param name="cdContaContabilPai">Código da conta contábil pai, opcional</param>
        /// <returns>Contas contábeis</returns>
        public object ConsultarContasContabeis(int cdEmpresa, int? cdTipoContaContabil, int? cdContaContabilPai)
        {
            var responseAPI = new Response();

            try
            {
                // The connection string is stored under the session key v_connectionstring before
                // clsContaContabil is created, and each method here does this first.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var cc = new clsContaContabil();
                // When a filter is null, the property is given back its own current value, so the
                // default held by the new object stays in place.
                cc.IDContaContabilPai = cdContaContabilPai ?? cc.IDContaContabilPai;
                cc.TipoContaContabil = cdTipoContaContabil ?? cc.TipoContaContabil;

                var data = cc.Pesquisar();

                // If the result has no tables, control falls through to the bare responseAPI
                // returned at the end of the method.
                if (data.Tables.Count > 0)
                {
                    var contasContabeis = data.Tables[0].DataTableToList<ContaContabilModel>(false);

                    return new
                    {
                        Status = true,
                        Message = "Contas contábeis retornadas!",
                        ContasContabeis = contasContabeis
                    };
                }
            }
            catch (Exception ex)
            {
                var error = "Erro ao consultar as contas contábeis";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                // The exception text is appended to the fixed message, for example "Erro ao
                // consultar as contas contábeis - " followed by ex.Message.
                responseAPI.Message = error + " - " + ex.Message;
            }

            return responseAPI;
        }

        /// <summary>
        /// Consultar os tipos de contas contábeis
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <returns>Tipos de contas contábeis</returns>
        public object ConsultarTipoContaContabil(int cdEmpresa)
        {
            var responseAPI = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var cc = new clsContaContabil();

                // Unlike ConsultarContasContabeis, there is no table check here; the result of
                // CarregarTipoContaContabil is converted directly.
                var contasContabeis = cc.CarregarTipoContaContabil().DataTableToList<TipoContaContabilModel>(false);

                return new
                {
                    Status = true,
                    Message = "Tipos de contas contábeis retornados!",
                    TipoContasContabeis = contasContabeis
                };
            }
            catch (Exception ex)
            {
                var error = "Erro ao consultar os tipos de contas contábeis";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                responseAPI.Message = error + " - " + ex.Message;
            }

            return responseAPI;
        }
    }
}
