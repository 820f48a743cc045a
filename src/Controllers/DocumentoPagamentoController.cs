/*
 * Handles accounts-payable HTTP calls under Api/Pagamentos behind AuthFilter, forwarding each
 * request to the IContaPagarService created in the constructor. Query and search calls return the
 * service result directly. Insert and update first check ModelState after the Fornecedor entries
 * are dropped; if validation fails, they report the first error in a Response with HTTP 200
 * instead of calling the service. The class also carries private text and money formatting
 * helpers.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models.ContasPagar;
using WebApi.Models.ResponseAPI;
using WebApi.Services.ContasAPagar;
using egestao.Negocio;
using egestao.Paginas.Externo;

namespace WebApi.Controllers
{
    [RoutePrefix("Api/Pagamentos")]
    [AuthFilter]
    public class DocumentoPagamentoController : ApiController
    {
        /// <summary>
        /// Bound to the concrete ContaPagarService in the constructor; Web API builds a controller
        /// per request, so each request gets its own service.
        /// </summary>
        private readonly IContaPagarService service;
        public DocumentoPagamentoController()
        {
            service = new ContaPagarService();
        }

        [Route("SelecionarParcelasPaginado")]
        [HttpPost]
        public IHttpActionResult SelecionarParcelasPaginado([FromUri]int cdempresa, [FromUri] int pageNumber, [FromUri] int pageCount, [FromBody] ParcelaFiltro f)
        {
            // A missing body binds f to null, so an empty ParcelaFiltro is substituted and the
            // service always receives a filter object.
            return Ok(service.BuscarParcelasPaginado(cdempresa, pageNumber, pageCount, f ?? new ParcelaFiltro()));
        }

        /// <summary>
        /// cdContaPagar is nullable, so a request without it still binds and the service receives
        /// null.
        /// </summary>
        [Route("SelecionarContaPagar")]
        [HttpGet]
        public IHttpActionResult SelecionarContaPagar([FromUri]int cdempresa, [FromUri]int? cdContaPagar, [FromUri] bool contaPaga)
        {
            return Ok(service.BuscarContaAPagar(cdempresa, cdContaPagar, contaPaga));
        }

        [Route("SelecionarParcelas")]
        [HttpGet]
        public IHttpActionResult SelecionarParcelas([FromUri]int cdempresa, [FromUri]string nrDocumento , [FromUri] bool contaPaga)
        {
            return Ok(service.BuscarParcelas(cdempresa, nrDocumento, contaPaga));
        }

        [Route("InserirContaPagar")]
        [HttpPost]
        public IHttpActionResult InserirContaPagar([FromUri]int cdempresa, [FromBody] ContaPagar c)
        {
            Response response = new Response();
            // Runs before IsValid is read, so any Fornecedor entries it removes no longer count
            // against the submitted ContaPagar.
            ModelState.RemoveSubClass("Fornecedor");
            if (ModelState.IsValid)
            {
                return Ok(service.InserirContaAPagar(cdempresa, c));
            }
            else
            {
                // Picks the first ModelState entry that has errors and takes its first error. The
                // message prefers the exception's text, then ErrorMessage, then a fixed Portuguese
                // fallback. The client gets HTTP 200 either way and must read Response.Message to
                // see the failure.
                var firstError = ModelState.Values.Where(v => v.Errors?.Count > 0).FirstOrDefault().Errors.FirstOrDefault();
                response.Message = firstError.Exception?.Message ?? firstError.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(response);
            }
        }

        [Route("AlterarContaPagar")]
        [HttpPut]
        public IHttpActionResult AlterarContaPagar([FromUri]int cdempresa, [FromBody] ContaPagar c)
        {
            Response response = new Response();
            ModelState.RemoveSubClass("Fornecedor");
            if (ModelState.IsValid)
            {
                return Ok(service.AlterarContaAPagar(cdempresa, c));
            }
            else
            {
                // Uses the same first-error extraction as the insert path, so update failures
                // reach the client in the same shape.
                var firstError = ModelState.Values.Where(v => v.Errors?.Count > 0).FirstOrDefault().Errors.FirstOrDefault();
                response.Message = firstError.Exception?.Message ?? firstError.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(response);
            }
        }


        /// <summary>
        /// Selected by its attribute route, DELETE ExcluirParcela, not by its name; it only shares
        /// the AlterarContaPagar name as an overload. It deletes one installment identified by
        /// account and installment codes, passing cdUsuario along to the service.
        /// </summary>
        [Route("ExcluirParcela")]
        [HttpDelete]
        public IHttpActionResult AlterarContaPagar([FromUri]int cdempresa, [FromUri] int cdContaPagar, [FromUri] int cdParcela, [FromUri] int cdUsuario)
        {
            return Ok(service.ApagarParcela(cdempresa, cdContaPagar, cdParcela, cdUsuario));
        }

        /// <summary>
        /// Reduces text to plain letters: ç and the accented A, E, I, O and U variants become their
        /// base letter. Tabs and newlines are dropped, ° and º become colons, the listed ampersand
        /// sequences are removed, and acute marks and single quotes become spaces. Doubled marks
        /// are replaced before single ones, so "''" yields one space, not two. Example: "Ação nº 5"
        /// becomes "Acao n: 5". A null argument throws NullReferenceException.
        /// </summary>
        string RetiraEspeciais(string Campo)
        {
            Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
            Campo = Campo.Replace("Ã", "A").Replace("ã", "a")
                .Replace("Â", "A").Replace("â", "a")
                .Replace("Á", "A").Replace("á", "a")
                .Replace("À", "A").Replace("à", "a")
                .Replace("Ä", "A").Replace("ä", "a");
            Campo = Campo.Replace("Ê", "E").Replace("ê", "e")
                .Replace("É", "E").Replace("é", "e")
                .Replace("È", "E").Replace("è", "e")
                .Replace("Ë", "E").Replace("ë", "e");
            Campo = Campo.Replace("Î", "I").Replace("î", "i")
                .Replace("Í", "I").Replace("í", "i")
                .Replace("Ì", "I").Replace("ì", "i")
                .Replace("Ï", "I").Replace("ï", "i");
            Campo = Campo.Replace("Õ", "O").Replace("õ", "o")
                .Replace("Ô", "O").Replace("ô", "o")
                .Replace("Ó", "O").Replace("ó", "o")
                .Replace("Ò", "O").Replace("ò", "o")
                .Replace("Ö", "O").Replace("ö", "o");
            Campo = Campo.Replace("Û", "U").Replace("û", "u")
                .Replace("Ú", "U").Replace("ú", "u")
                .Replace("Ù", "U").Replace("ù", "u")
                .Replace("Ü", "U").Replace("ü", "u");
            Campo = Campo.Replace("\t", "").Replace("\n", "");
            Campo = Campo.Replace("°", ":");
            Campo = Campo.Replace("º", ":");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;&amp;", "");
            Campo = Campo.Replace("´´", " ").Replace("´", " ");
            Campo = Campo.Replace("''", " ").Replace("'", " ");

            return Campo;
        }

        private egestao.Negocio.clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
        private eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Builds a format of "#,##0" plus a point and one zero per decimal place. So intDecimais 2
        /// gives "#,##0.00", and 1234.5 prints as 1,234.50 with the current culture's separators;
        /// zero or negative intDecimais gives no decimal part. Values that IsNull treats as empty
        /// become the HTML non-breaking space entity.
        /// </summary>
        string ReturnValueMoney(object obj, int intDecimais)
        {
            string strRetorno = "";
            if (IsNull(obj))
            {
                strRetorno = "&nbsp;";
            }
            else
            {
                string strFormato = "#,##0";
                if (intDecimais > 0)
                    strFormato += ".";
                for (int i = 0; i < intDecimais; i++)
                    strFormato += "0";

                strRetorno = System.Convert.ToDecimal(obj).ToString(strFormato);
            }
            return strRetorno;
        }

        /// <summary>
        /// Treats DBNull and each type's MinValue sentinel (double, decimal, Int32, Int64,
        /// DateTime) as empty. Boolean is never empty, and any other value is empty only when
        /// ToString gives an empty string. Type.Name returns CLR names such as "String" and
        /// "Int32", so the "int", "long" and "string" labels never match and strings reach the
        /// default branch. A C# null argument throws at GetType.
        /// </summary>
        bool IsNull(object obj)
        {
            bool val = false; ;

            if (obj == System.Convert.DBNull)
                val = true;
            else
            {
                string tp = obj.GetType().Name;
                switch (tp)
                {
                    case "Boolean":
                        break;
                    case "Double":
                        double d = System.Convert.ToDouble(obj);
                        val = (d == double.MinValue);
                        break;
                    case "Decimal":
                        decimal dec = System.Convert.ToDecimal(obj);
                        val = (dec == Decimal.MinValue);
                        break;
                    case "int":
                    case "Int32":
                        int n = (int)obj;
                        val = (n == int.MinValue);
                        break;
                    case "long":
                    case "Int64":
                        Int64 l = System.Convert.ToInt64(obj);
                        val = (l == Int64.MinValue);
                        break;
                    case "DateTime":
                        DateTime dt = (DateTime)obj;
                        val = (dt == DateTime.MinValue);
                        break;
                    case "string":
                        val = obj.ToString() == String.Empty;
                        break;
                    default:
                        val = obj.ToString() == String.Empty;
                        break;
                }
            }
            return val;
        }
    }
}
