/*
 * A company-related Web API controller whose substantive action, AtualizaEstoqueFilialeCommerce,
 * validates its own token instead of relying on AuthFilter. That action resolves the company's
 * database string, stores it in the session and loads system configuration to check the token
 * against the configured CNPJ. It then gathers e-commerce integration data and, optionally, a
 * product's publications into one DataSet. Lookup failures are logged and rethrown with a generic
 * message.
 */
using System;
using System.Data;
using System.Net;
using System.Web.Http;
using egestao.Negocio;
using egestao.Paginas.Externo;
using WebApi.Helpers;
using WebApi.Models;

namespace WebApi.Controllers
{
    [RoutePrefix("Api/Empresas")]
    public class EmpresaController : ApiController
    {
        clsECommerce objEcommerce = new clsECommerce();
        eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        [AcceptVerbs("POST")]
        public ClasseRetornoEmpresa IncluirEmpresa(EmpresaModel Empresa, string CNPJ, string token, int codigoEmpresa)
        {
            return new ClasseRetornoEmpresa();
        }

        [AcceptVerbs("PUT")]
        public ClasseRetornoEmpresa AlterarEmpresa(EmpresaModel Empresa, string CNPJ, string token, int codigoEmpresa, int codigoEmpresaAlterada)
        {
            return new ClasseRetornoEmpresa();
        }

        [AcceptVerbs("PUT")]
        public ClasseRetorno DesativarEmpresa(string CNPJ, string token, int codigoEmpresa, int codigoEmpresaASerDesabiitada)
        {
            return new ClasseRetorno();
        }

        [AcceptVerbs("GET")]
        public DataSet AtualizaEstoqueFilialeCommerce(string token, int codigoEmpresa, int codigoProduto)
        {
            // A code equal to int.MinValue is rejected as not informed before any lookup runs.
            if (codigoEmpresa == int.MinValue)
                throw new Exception("Código empresa não informado.");

            DataSet dsDados = new DataSet();
            DataTable dtTokens;
            try
            {
                // Both a failed lookup and an empty result, thrown just below, land in the catch.
                // The caller therefore only ever sees the generic message, while the original text
                // goes to the service log.
                DataTable dtEmpresa = objEcommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtEmpresa.Rows.Count == 0)
                    throw new Exception("Não existe empresa para o código");
                
                // The company's ds_banco value is written to the session before the configuration
                // and e-commerce loads run. Anything those calls read from v_connectionstring
                // therefore sees this company.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
            }
            catch (System.Exception ex)
            {
                objLog.RegistroLogServico("YOUR_SERVICE_TOKEN", codigoEmpresa, "INTEGRACAO RETORNO MELI", 2, System.DateTime.Now, "Erro consulta ao banco.", string.Empty, string.Empty, ex.Message, "");

                throw new Exception("Erro a Procurar a Empresa");
            }

            clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
            configSistema.Carregar();
            // The token is checked against the CNPJ from the loaded configuration, since this
            // action takes no CNPJ from the caller; a mismatch ends the request with 401.
            if (!Methods.ValidaTokenCNPJ(token, configSistema.NumeroCnpj, configSistema))
                throw new HttpResponseException(HttpStatusCode.Unauthorized);

            dtTokens = new DataTable();
            // This call fills DadosWebService. When it has rows, only the first row's
            // cd_dados_integracao_ecommerce selects the parameters; otherwise oParm keeps its
            // defaults.
            objEcommerce.CarregaDadosWebService(int.MinValue);
            var oParm = new clsParametrosEcommerce();
            dtTokens = objEcommerce.DadosWebService;
            if (dtTokens.Rows.Count > 0)
                oParm.Carregar(Convert.ToInt32(dtTokens.Rows[0]["cd_dados_integracao_ecommerce"]));

            DataTable dtPublicacoes = new DataTable();
            // The integration table is always merged, so the result holds that table even when no
            // product code is given.
            dsDados.Merge(objEcommerce.DadosWebService);
            if (codigoProduto != int.MinValue)
            {
                dtPublicacoes = objEcommerce.SelecionaPublicacoes(codigoProduto, oParm.plataformaEcommerce, int.MinValue);
                DataTable dtAux = new DataTable();
                // The publications are copied before being added, because a DataTable may belong
                // to only one DataSet. Tables.Add throws DuplicateNameException if the merged
                // table already carries the name Table1.
                dtAux = dtPublicacoes.Copy();
                dtAux.TableName = "Table1";
                dsDados.Tables.Add(dtAux);
            }
            return dsDados;
        }

        /// <summary>
        /// Replaces ç and accented vowels with plain letters, deletes tab and newline characters
        /// and maps ° and º to a colon. It also strips the listed ampersand sequences and turns
        /// acute accents and apostrophes into spaces. For example, "Mão d'água" becomes "Mao d
        /// agua". A null argument throws.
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

        /// <summary>
        /// For intDecimais 3 the format is "#,##0.000", so 0.5 prints as 0.500. Empty-like input
        /// yields "&amp;nbsp;" for HTML output, and Convert.ToDecimal throws if obj cannot be
        /// converted to decimal.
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
        /// Returns true for DBNull, for the MinValue of double, decimal, Int32, Int64 and DateTime,
        /// and for values whose ToString is empty; Boolean always gives false. Matching uses
        /// Type.Name, which yields names like "String", so the lowercase cases are never hit.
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
