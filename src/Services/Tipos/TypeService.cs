/*
 * Looks up the entries of one domain type for a company and maps the first result table into a
 * typed list wrapped in a ResponseTipo. The company's connection string is stored in the session
 * before the query runs. Any exception is logged with the type and company and turned into a
 * failure message rather than thrown.
 */
using lormero.Negocio;
using lormero.Paginas;
using System;
using System.Reflection;
using System.Web;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.ResponseAPI;
using static System.Web.HttpContext;

namespace WebApi.Services.Tipos
{
    public class TypeService : ITypeService
    {
        private const string SERVICO = "Tipo domínio";
        public ResponseTipo<T> ConsultarTipo<T>(clsDominioBase.Tipodominio tipo, int cdEmpresa) where T : new()
        {
            ResponseTipo<T> response = new ResponseTipo<T>();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var clsTipo = new clsDominioBase(tipo);

                var ds = clsTipo.Pesquisar();

                // With no tables returned, control falls through to the not-found message and
                // Status keeps its default.
                if(ds.Tables.Count > 0)
                {
                    var dtTipos = ds.Tables[0];
                    var tipos = Methods.DataTableToList<T>(dtTipos, false);

                    // Status is true only when at least one row mapped; an empty first table still
                    // gets the "returned" message, but with Status false.
                    return new ResponseTipo<T>()
                    {
                        Status = tipos.Count > 0,
                        Message = "Tipos retornados!",
                        Tipos = tipos
                    };
                }

                response.Message = "Tipos não encontrados!";
            }
            catch (Exception ex)
            {
                var message = $"Erro durante a consulta do tipo de domínio: {tipo.ToString()} ";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }
    }
}
