/*
 * Web API controller that serves a company's financial data and boleto operations: listing a
 * student's receivables, generating a new boleto, re-rendering an existing one, requesting a
 * write-off, exporting detailed entries with attachments, and summarising a client's credit. Each
 * public action follows the same chain in order. It rejects missing parameters, then looks up the
 * company's database string by codigoEmpresa and stores it in the session key v_connectionstring.
 * It then loads clsConfiguracaoSistema to compare token and CNPJ, optionally resolves a student
 * code from a registration, and finally runs its operation. Handled outcomes are reported inside
 * the returned object rather than through HTTP status, with most steps writing a line through the
 * shared objLog.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.ConstrainedExecution;
using System.Web;
using System.Web.Http;
using System.Web.UI.WebControls;
using egestao.Negocio;
using egestao.Paginas.Externo;
using Newtonsoft.Json;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using static System.Net.WebRequestMethods;

namespace WebApi.Controllers
{
    /// <summary>
    /// Only ConsultarCreditoCliente carries a Route attribute, so it is the action addressed as
    /// Api/Alunos/consultarFinanceiroCliente through this prefix; the other public actions have
    /// verb attributes only and no route template in this class.
    /// </summary>
    [RoutePrefix("Api/Alunos")]
    public class FinanceiroController : ApiController
    {
        /// <summary>
        /// Instance shared by the whole controller object. Most actions shadow it with a local
        /// clsECommerce inside their connection-string try block. ConsultarDadosFinanceiros reads
        /// receivables through this field, because its local copy is scoped to that earlier block.
        /// </summary>
        clsECommerce objEcommerce = new clsECommerce();
        /// <summary>
        /// Logger used by every public action. Calls pass the same key, the company code, a channel
        /// label (INTEGRACAO, or INTEGRACAOCONTABIL in the detailed export), a numeric level, the
        /// current time, a description and four detail strings. In these actions success is logged
        /// with level 0, rejected credentials and missing records mostly with 1, and caught
        /// exceptions mostly with 2.
        /// </summary>
        eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax(); 
        /// <summary>
        /// Returns one student's receivable rows as FinanceiroModel items. Each handled failure
        /// returns a one-element list whose item has CodigoRetorno 0 and the reason in
        /// MensagemRetorno, so callers must inspect the first item before treating the list as
        /// data. The student is resolved only through RegistroAluno; without it CodigoAluno stays
        /// int.MinValue and is passed on unchanged to RetornoContaReceberWebservice.
        /// </summary>
        [AcceptVerbs("GET")]
        public List<FinanceiroModel> ConsultarDadosFinanceiros(string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "")
        {
            List<FinanceiroModel> lstFinanceiro = new List<FinanceiroModel>();
            // Single result carrier reused by whichever validation or catch branch fires first;
            // only one of them can fill it, because each returns immediately.
            FinanceiroModel objRetorno = new FinanceiroModel();

            //Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Token não informado";
                lstFinanceiro.Add(objRetorno);

                return lstFinanceiro;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "CNPJ não informado";
                lstFinanceiro.Add(objRetorno);

                return lstFinanceiro;
            }
            // int.MinValue is the sentinel for a missing company code. Any other value, including
            // 0 or a negative number, passes this check and is rejected only later, if
            // PesquisarStringConexao finds no row for it.
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código da Empresa não informado";
                lstFinanceiro.Add(objRetorno);

                return lstFinanceiro;
            }
            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                // The company code selects a row whose ds_banco column becomes the per-request
                // connection value. An empty result is turned into an exception so that it shares
                // the logging and error path of a failed query.
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                // This must happen before clsConfiguracaoSistema.Carregar and the other business
                // calls below, which all run after this session value is in place. If session
                // state is not enabled for the Web API request, HttpContext.Current.Session is
                // null and this line throws, which the catch reports as the message.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiro.Add(objRetorno);

                return lstFinanceiro;
            }
            // Double quotes are stripped so that quoted query values, such as "abc" sent for abc,
            // compare equal to the stored values. This happens after the connection lookup, which
            // does not use these strings.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");
            try
            {
                clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
                objConf.Carregar();

                // The token must match the configured value exactly and case-sensitively. Both
                // CNPJ values first have '.', '-' and '/' removed, so 11.222.333/0001-44 and
                // 11222333000144 compare equal. Spaces or any other separator are kept and make
                // the comparison fail.
                if (objConf.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    lstFinanceiro.Add(objRetorno);

                    return lstFinanceiro;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiro.Add(objRetorno);
                
                return lstFinanceiro;
            }
            // Recupera codigo do aluno
            egestao.Negocio.clsCliente objCli = new egestao.Negocio.clsCliente();
            // Stays int.MinValue unless the registration lookup below finds a student; that
            // sentinel is what reaches the receivable query when no registration was sent.
            int CodigoAluno = int.MinValue;
            try
            {
                // The search passes CodigoAluno, still int.MinValue here, and empty filters, so
                // the registration is the only criterion taken from the request.
                if (!string.IsNullOrEmpty(RegistroAluno))
                {
                    // Pesquisa pelo aluno, caso seja passado apenas o registro no lugar do codigo
                    System.Data.DataSet dt = objCli.Pesquisar(CodigoAluno, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, int.MinValue, false, RegistroAluno);
                    // Two distinct not-found cases get the same reply: the search returned no
                    // table at all, or it returned a table with no rows.
                    if (dt.Tables.Count == 0)
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta Financeira - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + CodigoAluno.ToString() + " Registro: " + RegistroAluno);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        lstFinanceiro.Add(objRetorno);

                        return lstFinanceiro;
                    }
                    if (dt.Tables[0].Rows.Count == 0)
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta Financeira - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + CodigoAluno.ToString() + " Registro: " + RegistroAluno);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        lstFinanceiro.Add(objRetorno);

                        return lstFinanceiro;
                    }
                    // When several rows match the registration, the first row's cd_cliente is
                    // used.
                    CodigoAluno = Convert.ToInt32(dt.Tables[0].Rows[0]["cd_cliente"]);
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, string.Empty, ex.Message, "Aluno: " + RegistroAluno);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiro.Add(objRetorno);

                return lstFinanceiro;
            }
            try
            {

                // Uses the controller field objEcommerce. Every table of the returned DataSet is
                // examined, so rows from several tables are concatenated into one list in table
                // order.
                System.Data.DataSet dt = objEcommerce.RetornoContaReceberWebservice(CodigoAluno);

                for (int i = 0; i < dt.Tables.Count; i++)
                {
                    // Empty tables are skipped, so they neither add items nor touch the status
                    // fields.
                    if (dt.Tables[i].Rows.Count > 0)
                    {
                        // The table is serialized to a JSON array and read back as FinanceiroModel
                        // objects. Json.NET matches column names to property names without regard
                        // to case and ignores columns with no matching property, so renaming a
                        // column in the query leaves that property at its default.
                        string json = JsonConvert.SerializeObject(dt.Tables[i]);
                        lstFinanceiro.AddRange(JsonConvert.DeserializeObject<List<FinanceiroModel>>(json));
                        // The status is written onto item 0 of the whole list, not onto the rows
                        // just added, so with two non-empty tables the second pass sets the same
                        // first item again. If every table is empty, nothing is added and an empty
                        // list is returned, still logged as success.
                        lstFinanceiro[0].CodigoRetorno = 1;
                        lstFinanceiro[0].MensagemRetorno = "Requisição executada com sucesso";
                    }
                }

                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Consulta de Dados Financeiros executada com sucesso.", string.Empty, string.Empty, string.Empty, string.Empty);
                return lstFinanceiro;
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Dados Financeiros.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiro.Add(objRetorno);

                return lstFinanceiro;
            }
        }
        /// <summary>
        /// Creates a new boleto for the receivable of a given order and student and returns where
        /// to fetch it. The steps run in a fixed order: validation, connection, due-date checks,
        /// credentials, student lookup and receivable lookup. These are followed by writing a new
        /// nosso número onto the parcel, rendering, and saving a PDF or HTML file under the company
        /// folder. On success ValorRetorno holds the file URL, ValorRetornoComplementar the nosso
        /// número without leading zeros, and ValorRetornoComplementar2 the bank identifier from
        /// VisualizarBoleto.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetorno GerarBoleto(int codigoAluno, int codigoPedido, string dataVencimento, short tipoRetorno, string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "")
        {
            ClasseRetorno objRetorno = new ClasseRetorno();
            objRetorno.ValorRetornoComplementar = string.Empty;

            //Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Token não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "CNPJ não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código da Empresa não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // Only null is rejected here. An empty or malformed date passes this check and is
            // caught by TryParse after the connection step.
            if (dataVencimento == null)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Data de Vencimento não informada.";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // At least one way to identify the student is required. When a registration is given
            // it takes precedence, because the lookup below overwrites codigoAluno with the code
            // found for it.
            if(codigoAluno == Int32.MinValue && string.IsNullOrEmpty(RegistroAluno)) 
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código do Aluno e Registro do Aluno não informado.";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if(codigoPedido == Int32.MinValue) 
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código ddo pedido não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // Sentinel check only. Further down, 0 selects PDF output and any other value selects
            // HTML.
            if(tipoRetorno == Int16.MinValue) 
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Tipo de Retorno não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // Quote stripping must precede the TryParse below, since a date sent with surrounding
            // quotes would not parse.
            dataVencimento = dataVencimento.Replace("\"", "");
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");
            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch(Exception ex) 
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto.", string.Empty, string.Empty, ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                // A fresh ClasseRetorno replaces the one created at the start. The visible fields
                // are set again right after, so the reply looks like the other error branches.
                objRetorno = new ClasseRetorno();
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            DateTime vencimento;
            // DateTime.TryParse uses the server's current culture, so whether a value with day and
            // month both below 13 is read day-first or month-first depends on that setting.
            if (!DateTime.TryParse(dataVencimento, out vencimento))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Data de Vencimento inválida.";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // Today is rebuilt as year/month/day text and parsed, which yields today at midnight.
            // A due date of today therefore passes and only earlier days are rejected. The same
            // string is parsed again with Convert.ToDateTime, which succeeds because TryParse just
            // accepted it under the same culture.
            if (Convert.ToDateTime(dataVencimento) < Convert.ToDateTime(DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString()))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Data de Vencimento não pode ser menor que hoje.";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            // Declared outside the try because PastaEmpresa is read much later, when file paths,
            // URLs and the logo path are built.
            clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
            try
            {
                objConf.Carregar();

                // Same credential rule as the other actions: an exact token match, and CNPJ values
                // compared after removing '.', '-' and '/'.
                if (objConf.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto.", string.Empty, string.Empty, ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // Pesquisar aluno para pegar endereco passando codigo ou registro
            
            clsCliente objCli = new clsCliente();
            try
            {
                // Caso seja passado registro do aluno, significa que é necessario pesquisar na base pelo codigo do aluno antes de prosseguir com o resto da informação
                if (!string.IsNullOrEmpty(RegistroAluno))
                {
                    // Pesquisa pelo aluno, caso seja passado apenas o registro no lugar do codigo
                    System.Data.DataSet dt = objCli.Pesquisar(codigoAluno, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, int.MinValue, false, RegistroAluno);
                    if (dt.Tables.Count == 0)
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                    if (dt.Tables[0].Rows.Count == 0)
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado (2)", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                    codigoAluno = Convert.ToInt32(dt.Tables[0].Rows[0]["cd_cliente"]);
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, string.Empty, ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            // Both settings are read outside any try block. ApplicationPath is the base of the
            // returned URL, and egestao.caminho.fisico.arquivo is the physical folder the file is
            // written to. AppSettingsReader.GetValue throws InvalidOperationException for a
            // missing key, which would leave this action without producing a ClasseRetorno.
            System.Configuration.AppSettingsReader objConfig = new System.Configuration.AppSettingsReader();
            string VisualizarHtmlBoleto = string.Empty, Erro = string.Empty;
            string caminhoAplicacao = objConfig.GetValue("ApplicationPath", typeof(System.String)).ToString();
            string pastaArquivo = objConfig.GetValue("egestao.caminho.fisico.arquivo", typeof(System.String)).ToString();
            string urlRetorno = string.Empty, numeroNovoRetornoBoleto = string.Empty, identificadorBolteoRetornoBoleto = string.Empty, identificadorBancoRetornoBoleto = string.Empty;

            System.Data.DataSet ds;

            clsContaReceber objCR = new clsContaReceber();
            try
            {
                // Reads this student's receivables for this order. Apart from the literal 10, 1
                // and the nr_nosso_numero text, every argument other than codigoAluno and
                // codigoPedido is a MinValue, empty or false placeholder. Only the first row of
                // the first table is used afterwards.
                ds = objCR.Pesquisar(codigoAluno, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, Decimal.MinValue, Int16.MinValue, string.Empty, 10, 1, " nr_nosso_numero", codigoPedido, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, Int32.MinValue, string.Empty, false, false, false, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, Int32.MinValue);
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Altera para verificar se existe nosso numero na consulta.
                        if (ds.Tables[0].Rows[0]["nr_nosso_numero"] != DBNull.Value && ds.Tables[0].Rows[0]["nr_nosso_numero"].ToString() != "0")
                        {
                            // Loga consulta no sistema
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto.", string.Empty, Erro, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = "Ja existe boleto gerado para esse Aluno nesse pedido.";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }

                        clsEndereco objEndereco = new clsEndereco();
                        System.Data.DataTable dadosEndereco;
                        // Stays Int32.MinValue when the student has no address row; otherwise the
                        // first row's cd_endereco is used. The boleto is not produced without it.
                        int codigoEndereco = Int32.MinValue;
                        // Pesquisa endereço da conta
                        dadosEndereco = objEndereco.Pesquisar(codigoAluno);
                        if (dadosEndereco.Rows.Count > 0)
                        {
                            codigoEndereco = Convert.ToInt32(dadosEndereco.Rows[0]["cd_endereco"]);
                        }
                        if (codigoEndereco == Int32.MinValue)
                        {
                            // Loga consulta no sistema
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto.", string.Empty, Erro, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = "Falha localizando endereço do aluno para geração do boleto.";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }

                        clsDominioBanco objDominioBanco = new clsDominioBanco();
                        // A new nosso número is generated before anything is written to the
                        // parcel. It later goes through Convert.ToInt64 for the file name and the
                        // reply, so it must be numeric text; leading zeros are dropped there, for
                        // example 0000012345 becomes 12345.
                        numeroNovoRetornoBoleto = objDominioBanco.GeraNossoNumero(10);
                        string TipoCarteira = string.Empty;

                        // The first cell of the first row returned by SelecionaBoleto becomes the
                        // carteira. An empty table makes Rows[0] throw, which lands in the outer
                        // catch before the parcel has been changed.
                        TipoCarteira = objCR.SelecionaBoleto(10, Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"])).Rows[0][0].ToString();

                        decimal ValorParcela = new decimal(-1);
                        ValorParcela = Convert.ToDecimal(ds.Tables[0].Rows[0]["vlr_parcela"]);

                        // The parcel is updated with the requested due date, the new nosso número,
                        // the address and the carteira before the slip is rendered. Both failure
                        // paths of the rendering step below call AtualizaBoletoIndividual again
                        // with the values read earlier into ds, putting the parcel back to its
                        // previous state.
                        objCR.AtualizaBoletoIndividual(Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]), Convert.ToDateTime(dataVencimento), 10, numeroNovoRetornoBoleto.ToString(), codigoEndereco, TipoCarteira, -1);

                        try
                        {
                            // VisualizarBoleto returns an error text, empty on success, and hands
                            // back the slip HTML and a bank identifier through its out parameters.
                            // It receives the same date, number and carteira just stored on the
                            // parcel.
                            Erro = objCR.VisualizarBoleto(10, codigoAluno, Convert.ToDateTime(dataVencimento), ValorParcela, numeroNovoRetornoBoleto, TipoCarteira.ToString(), Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]), false, new decimal(-1), Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber"]), codigoEmpresa, false, objConf.PastaEmpresa, "empresas/" + objConf.PastaEmpresa + "/images/logo.jpg", "https://app.example/sistema/", -1, @"C:\inetpub\wwwroot\e-Gestao\Dados\Sistema\Empresas\", int.MinValue, string.Empty, out VisualizarHtmlBoleto, out identificadorBancoRetornoBoleto);
                        }
                        catch (Exception ex)
                        {
                            // Desfaz o boleto na parcela
                            objCR.AtualizaBoletoIndividual(Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]), Convert.ToDateTime(ds.Tables[0].Rows[0]["dt_parcela"]), ds.Tables[0].Rows[0]["cd_banco"] == DBNull.Value ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["cd_banco"]), ds.Tables[0].Rows[0]["nr_nosso_numero"] as string, codigoEndereco, ds.Tables[0].Rows[0]["ds_carteira"] as string, -1);
                            // Loga consulta no sistema
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto - Visualização.", string.Empty, ex.Message, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            // Rendering threw. The restore call above writes back dt_parcela,
                            // cd_banco (Int32.MinValue when DBNull), and the previous nosso número
                            // and carteira (null when DBNull, through the as string casts). The
                            // caller gets only a generic message, while the exception text goes to
                            // the log.
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = "Problema ao gerar boleto.";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }


                        // A non-empty error text from VisualizarBoleto is treated like an
                        // exception. The parcel is restored from ds in the same way, and the text
                        // is returned to the caller with a period appended.
                        if (Erro != string.Empty)
                        {
                            // Desfaz o boleto na parcela
                            objCR.AtualizaBoletoIndividual(Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]), Convert.ToDateTime(ds.Tables[0].Rows[0]["dt_parcela"]), ds.Tables[0].Rows[0]["cd_banco"] == DBNull.Value ? Int32.MinValue : Convert.ToInt32(ds.Tables[0].Rows[0]["cd_banco"]), ds.Tables[0].Rows[0]["nr_nosso_numero"] as string, codigoEndereco, ds.Tables[0].Rows[0]["ds_carteira"] as string, -1);
                            // Loga consulta no sistema
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, Erro, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = Erro + ".";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }
                        // Removes the print button and the cut-line table by exact text match,
                        // leaving only the closing form tag. If the markup produced by
                        // VisualizarBoleto differs by even one character, nothing is replaced and
                        // the button stays in the output.
                        VisualizarHtmlBoleto = VisualizarHtmlBoleto.Replace("<input class=\"no-print\" type=\"button\" value=\"Clique aqui para imprimir\" onclick=\"window.print();return false;\" /> </form> <table border=0 cellpadding=0 cellspacing=0 width=632><tr><td nowrap height=25 valign=bottom><font face=\"Times New Roman\" size=1>---------------------------------------------------------------------------------------------------------------------------------------------------------------- Corte Aqui ------------------------------</font></td></tr></table>", "</form>");
                        // Accents and a few special characters are flattened before the HTML is
                        // converted or saved, so both output formats carry the plain-letter forms.
                        VisualizarHtmlBoleto = RetiraEspeciais(VisualizarHtmlBoleto);
                    }
                    else
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto else 1.", string.Empty, string.Empty, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não encontrado financeiro do pedido para o aluno informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                }
                else
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto else 2.", string.Empty, string.Empty, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Não encontrado financeiro do pedido para o aluno informado.";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto geral 3.", string.Empty, ex.Message, string.Empty, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                // Catches failures of the lookups and updates in this block, such as an empty
                // SelecionaBoleto result. The exception text is logged and the caller receives a
                // fixed message.
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Problema ao gerar boleto(2).";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // tipoRetorno 0 produces a PDF; any other value that passed the sentinel check writes
            // the HTML as it is.
            if (tipoRetorno == 0)
            {
                // Criar de html para pdf
                try
                {
                    // The per-company folder is created on first use, so the first slip of a
                    // company does not fail on a missing directory.
                    if (!System.IO.Directory.Exists(pastaArquivo + objConf.PastaEmpresa))
                    {
                        System.IO.Directory.CreateDirectory(pastaArquivo + objConf.PastaEmpresa);
                    }
                    var htmlToPdf = new NReco.PdfGenerator.HtmlToPdfConverter();
                    var pdfBytes = htmlToPdf.GeneratePdf(VisualizarHtmlBoleto);
                    // NReco's converter writes the PDF to the given path. The file name is the
                    // numeric nosso número, so 0000012345 is saved as 12345.pdf.
                    htmlToPdf.GeneratePdf(VisualizarHtmlBoleto, null, pastaArquivo + objConf.PastaEmpresa + "/" + Convert.ToInt64(numeroNovoRetornoBoleto).ToString() + ".pdf");
                }
                catch (Exception ex)
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Boleto arquivo pdf.", string.Empty, "Falha gerando PDF do Boleto", ex.Message, "Aluno: " + codigoAluno + " Pedido: " + codigoPedido);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Falha gerando PDF do boleto.";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
                // The URL is ApplicationPath, then /arquivo/, the company folder and the file
                // name. The two settings must correspond for this link to reach the file written
                // under egestao.caminho.fisico.arquivo.
                urlRetorno = caminhoAplicacao + "/arquivo/" + objConf.PastaEmpresa + "/" + Convert.ToInt64(numeroNovoRetornoBoleto).ToString() + ".pdf";
            }
            else
            {
                if (!System.IO.Directory.Exists(pastaArquivo + objConf.PastaEmpresa))
                {
                    System.IO.Directory.CreateDirectory(pastaArquivo + objConf.PastaEmpresa);
                }
                // A StreamWriter created from a path replaces any existing file of that name. This
                // branch is not inside a try, so a write failure leaves the action rather than
                // returning a ClasseRetorno.
                using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(pastaArquivo + objConf.PastaEmpresa + "/" + Convert.ToInt64(numeroNovoRetornoBoleto).ToString() + ".html"))
                {
                    outputFile.WriteLine(VisualizarHtmlBoleto);
                }
                urlRetorno = caminhoAplicacao + "/arquivo/" + objConf.PastaEmpresa + "/" + Convert.ToInt64(numeroNovoRetornoBoleto).ToString() + ".html";
            }
            objRetorno.CodigoRetorno = 1;
            objRetorno.MensagemRetorno = "Requisição executada com sucesso";

            objRetorno.ValorRetorno = urlRetorno;
            // Convert.ToInt64 again strips leading zeros, so the number returned here matches the
            // file name used above.
            objRetorno.ValorRetornoComplementar = Convert.ToInt64(numeroNovoRetornoBoleto).ToString();
            objRetorno.ValorRetornoComplementar2 = identificadorBancoRetornoBoleto;

            // Loga consulta no sistema
            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Geração de Boleto.", string.Empty, "Geração do boleto executada com Sucesso.", string.Empty, Convert.ToInt64(numeroNovoRetornoBoleto).ToString());
            
            return objRetorno;
        }
        /// <summary>
        /// Returns a link to an existing boleto identified by student and nosso número. After the
        /// usual validation, connection, credential and student steps, it looks up the parcel by
        /// nosso número and calls RotinaBoletoAPI for it. For PDF output it then builds a URL named
        /// after the parcel code. For HTML output it re-renders the slip with VisualizarBoleto from
        /// the stored parcel values and saves it under the nosso número.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetorno ConsultaBoleto(int codigoAluno, string nossoNumero, short tipoRetorno, string CNPJ, string token, int codigoEmpresa, string RegistroAluno = "")
        {
            ClasseRetorno objRetorno = new ClasseRetorno();
            objRetorno.ValorRetornoComplementar = string.Empty;

            // Loga consulta no sistema
            string LogOperacao = string.Empty;

            // Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Token não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "CNPJ não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (string.IsNullOrEmpty(nossoNumero))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Nosso Número não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código da Empresa não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (codigoAluno == Int32.MinValue && string.IsNullOrEmpty(RegistroAluno))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código do Aluno ou Registro do Aluno não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // As in GerarBoleto, 0 later selects PDF and any other value selects HTML.
            if (tipoRetorno == Int16.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Tipo de Retorno não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            // nossoNumero serves both as a query filter and, in the HTML branch, as a file name,
            // so the quote removal affects both uses.
            nossoNumero = nossoNumero.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");
            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
            try
            {
                objConf.Carregar();

                if (objConf.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", nossoNumero);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            // Pesquisar aluno passando codigo ou registro
            clsCliente objCli = new clsCliente();
            try
            {
                // Caso seja passado registro do aluno, significa que é necessario pesquisar na base pelo codigo do aluno antes de prosseguir com o resto da informação
                if (!string.IsNullOrEmpty(RegistroAluno))
                {
                    // Pesquisa pelo aluno, caso seja passado apenas o registro no lugar do codigo
                    System.Data.DataSet dt = objCli.Pesquisar(codigoAluno, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, int.MinValue, false, RegistroAluno);
                    if (dt.Tables.Count == 0)
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                    if (dt.Tables[0].Rows.Count == 0)
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto - Consulta de Aluno.", string.Empty, "Aluno Não encontrado (2)", string.Empty, "Aluno: " + codigoAluno + " Registro: " + RegistroAluno);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não econtrado aluno com o Registro / Codigo informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                    codigoAluno = Convert.ToInt32(dt.Tables[0].Rows[0]["cd_cliente"]);
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Boleto - Consulta de Aluno.", string.Empty, string.Empty, ex.Message, "Aluno: " + RegistroAluno);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            clsContaReceber objCR = new clsContaReceber();

            string Erro = string.Empty, strHTML = string.Empty;
            // Same two settings as GerarBoleto; here pastaArquivo is also handed to
            // RotinaBoletoAPI and VisualizarBoleto.
            System.Configuration.AppSettingsReader objConfig = new System.Configuration.AppSettingsReader();
            string caminhoAplicacao = objConfig.GetValue("ApplicationPath", typeof(System.String)).ToString();
            string pastaArquivo = objConfig.GetValue("egestao.caminho.fisico.arquivo", typeof(System.String)).ToString();
            string urlRetorno = string.Empty;
            
            System.Data.DataSet ds;

            try
            {

                // Searches receivables by student and nossoNumero. The order slot holds
                // Int32.MinValue, so unlike GerarBoleto no order code is passed; only the first
                // row of the first table is used afterwards.
                ds = objCR.Pesquisar(codigoAluno, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, Decimal.MinValue, -1, string.Empty, 10, 1, " nr_nosso_numero", Int32.MinValue, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, Int32.MinValue, nossoNumero, false, false, false, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, Int32.MinValue);
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        egestao.padraoFinancReceberGeraBoleto geraBoleto = new egestao.padraoFinancReceberGeraBoleto();

                        // RotinaBoletoAPI receives the first row's parcel and account codes, the
                        // company code and folder, a logo path built from the folder, and
                        // pastaArquivo, with placeholders for the other values. Nothing is read
                        // back from it here.
                        geraBoleto.RotinaBoletoAPI(Int32.MinValue, Int32.MinValue, DateTime.MinValue, Decimal.MinValue, string.Empty, string.Empty, Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]), true, Decimal.MinValue, Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber"]), codigoEmpresa, false, objConf.PastaEmpresa, @"C:\Inetpub\wwwroot\e-Gestao\egestao.Paginas\empresas\" + objConf.PastaEmpresa + @"\images\LogoDanf.gif", "https://app.example/sistema/", -1, pastaArquivo);

                        if (strHTML != string.Empty)
                        {
                            // Loga consulta no sistema
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, strHTML, string.Empty, nossoNumero);
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = strHTML + ".";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }
                    }
                    else
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, string.Empty, nossoNumero);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Nosso Numero não encontrado para o Aluno informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                }
                else
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, string.Empty, nossoNumero);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Nosso Numero não encontrado para o Aluno informado.";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }

            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, ex.Message, string.Empty, nossoNumero);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Problema ao consultar boleto.";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            // For PDF output only the company folder is checked, not the file itself. The URL is
            // built from the parcel code, so parcel 482 gives .../arquivo/<folder>/482.pdf. A
            // missing folder is raised as DirectoryNotFoundException so that the catch below
            // reports it.
            if(tipoRetorno == 0)
            {
                // Monta URL do arquivo PDF para retornar
                try
                {
                    string nomeArquivopdf = Convert.ToString(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]) + ".pdf";
                    if (System.IO.Directory.Exists(pastaArquivo + objConf.PastaEmpresa))
                    {
                        urlRetorno = caminhoAplicacao + "/arquivo/" + objConf.PastaEmpresa + "/" + nomeArquivopdf;
                    }
                    else
                    {
                        throw new System.IO.DirectoryNotFoundException(pastaArquivo + objConf.PastaEmpresa);
                    }
                }
                catch (Exception ex)
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, "Falha gerando PDF do Boleto", ex.Message, nossoNumero);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Falha gerando PDF do boleto.";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
            }
            else
            {
                // CRIAR ARQUIVO HTML PARA RETORNAR
                if (nossoNumero.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, "Nosso Número inválido", string.Empty, nossoNumero);
                    // Reached when nossoNumero contains a character listed by
                    // Path.GetInvalidFileNameChars, such as '/' or '\', because the HTML branch
                    // uses it directly as the file name.
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Nosso Número inválido.";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
                if (!System.IO.Directory.Exists(pastaArquivo + objConf.PastaEmpresa))
                {
                    System.IO.Directory.CreateDirectory(pastaArquivo + objConf.PastaEmpresa);
                }
                string identificadorBanco;
                // Re-renders the slip from the stored parcel, taking the due date, amount, nosso
                // número and carteira from the first row of ds. The HTML is saved without the
                // print-button removal and the RetiraEspeciais step that GerarBoleto applies.
                objCR.VisualizarBoleto(10, codigoAluno, Convert.ToDateTime(ds.Tables[0].Rows[0]["dt_parcela"]), Convert.ToDecimal(ds.Tables[0].Rows[0]["vlr_parcela"]), ds.Tables[0].Rows[0]["nr_nosso_numero"].ToString(), ds.Tables[0].Rows[0]["ds_carteira"].ToString(), Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber_parcela"]), true, new decimal(-1), Convert.ToInt32(ds.Tables[0].Rows[0]["cd_conta_receber"]), codigoEmpresa, false, objConf.PastaEmpresa, "empresas/" + objConf.PastaEmpresa + "/images/logo.jpg", "https://app.example/sistema/", -1, pastaArquivo, int.MinValue, string.Empty, out strHTML, out identificadorBanco);
                // Replaces any earlier file for the same nosso número, so repeated queries keep a
                // single, current HTML file.
                using (System.IO.StreamWriter outputFile = new System.IO.StreamWriter(pastaArquivo + objConf.PastaEmpresa + "/" + nossoNumero + ".html"))
                {
                    outputFile.WriteLine(strHTML);
                }
                urlRetorno = caminhoAplicacao + "/arquivo/" + objConf.PastaEmpresa + "/" + nossoNumero + ".html";
            }
            
            objRetorno.CodigoRetorno = 1;
            objRetorno.MensagemRetorno = "Requisição executada com sucesso";
            objRetorno.ValorRetorno = urlRetorno;
            objRetorno.ValorRetornoComplementar = string.Empty;
            objRetorno.ValorRetornoComplementar2 = LogOperacao;

            // Loga consulta no sistema
            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Consulta de Boleto.", string.Empty, "Consulta do boleto executada com Sucesso.", string.Empty, nossoNumero);

            return objRetorno;
        }
        /// <summary>
        /// Requests the write-off of the boleto attached to an order, using only the order code.
        /// The receivable query filters by codigoPedido alone, and the first row's nosso número is
        /// passed to solicitacaoBaixaBoleto. As a PUT action with simple parameters, the values
        /// bind from the URI. Log lines here pass "0" or "1" in the sixth argument, matching the
        /// returned CodigoRetorno, where the other actions pass an empty string.
        /// </summary>
        [AcceptVerbs("PUT")]
        public ClasseRetorno CancelarBoleto(string CNPJ, string token, int codigoEmpresa, int codigoPedido)
        {
            ClasseRetorno objRetorno = new ClasseRetorno();
            objRetorno.ValorRetornoComplementar = string.Empty;
            //Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Token não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "CNPJ não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código da Empresa não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (codigoPedido == Int32.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código ddo pedido não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de Boleto.", "0", "Não existe empresa para o código", ex.Message, "Pedido: " + codigoPedido);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
            try
            {
                objConf.Carregar();

                if (objConf.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de Boleto.", "0", "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty, "Pedido: " + codigoPedido);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de Boleto.", "0", "Falha recuperando dados da empresa", ex.Message, "Pedido: " + codigoPedido);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Falha recuperando dados da empresa: " + ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            clsCliente objCli = new clsCliente();
            string Erro = string.Empty, strHTML = string.Empty;
            System.Configuration.AppSettingsReader objConfig = new System.Configuration.AppSettingsReader();
            string caminhoAplicacao = objConfig.GetValue("ApplicationPath", typeof(System.String)).ToString();
            string pastaArquivo = objConfig.GetValue("egestao.caminho.fisico.arquivo", typeof(System.String)).ToString();

            clsContaReceber objCR = new clsContaReceber();
            System.Data.DataSet ds;

            try
            {

                // Only codigoPedido carries a request value; the student slot holds
                // Int32.MinValue, so no student is part of this request.
                ds = objCR.Pesquisar(Int32.MinValue, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, Decimal.MinValue, -1, string.Empty, 10, 1, " nr_nosso_numero", codigoPedido, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, false, false, string.Empty, Int32.MinValue, string.Empty, false, false, false, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, DateTime.MinValue, DateTime.MinValue, Int32.MinValue);
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Altera para verificar se existe nosso numero na consulta.
                        if (ds.Tables[0].Rows[0]["nr_nosso_numero"] == DBNull.Value || string.IsNullOrEmpty(ds.Tables[0].Rows[0]["nr_nosso_numero"].ToString()))
                        {
                            // Here a nosso número of "0" counts as present and is sent for
                            // write-off, whereas GerarBoleto treats "0" as no boleto. Only DBNull
                            // or an empty string stops the cancellation.
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de Boleto.", "0", "Informação do nosso numero não encontrada.", string.Empty, "Pedido: " + codigoPedido);
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = "Informação do nosso numero não encontrada.";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }

                        // Cancelar boleto pelo nosso numero
                        try
                        {
                            // Success is reported as soon as solicitacaoBaixaBoleto returns
                            // without throwing. An exception from it gets its own message,
                            // distinct from the outer catch.
                            objCR.solicitacaoBaixaBoleto(10, ds.Tables[0].Rows[0]["nr_nosso_numero"].ToString(), 1);

                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Cancelamento de Boleto.", "1", "Solicitação de Cancelamento de Boleto Registrada com sucesso.", string.Empty, "Pedido: " + codigoPedido);
                            objRetorno.CodigoRetorno = 1;
                            objRetorno.MensagemRetorno = "Solicitação de Cancelamento de Boleto Registrada com sucesso.";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }
                        catch (Exception ex)
                        {
                            objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de Boleto.", "0", "Problema ao solicitar cancelamento do boleto.", ex.Message, "Pedido: " + codigoPedido);
                            objRetorno.CodigoRetorno = 0;
                            objRetorno.MensagemRetorno = "Problema ao solicitar cancelamento do boleto.";
                            objRetorno.ValorRetorno = string.Empty;
                            objRetorno.ValorRetornoComplementar = string.Empty;

                            return objRetorno;
                        }
                    }
                    else
                    {
                        // Loga consulta no sistema
                        objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de Boleto.", "0", "Não encontrado financeiro ativo do pedido informado.", string.Empty, "Pedido: " + codigoPedido);
                        objRetorno.CodigoRetorno = 0;
                        objRetorno.MensagemRetorno = "Não encontrado financeiro ativo do pedido informado.";
                        objRetorno.ValorRetorno = string.Empty;
                        objRetorno.ValorRetornoComplementar = string.Empty;

                        return objRetorno;
                    }
                }
                else
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cancelamento de boleto.", "0", "Não encontrado financeiro do pedido informado (2).", string.Empty, "Pedido: " + codigoPedido);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Não encontrado financeiro do pedido informado (2).";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }

            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cancelamento de boleto.", "0", "Problema ao registrar cancalamento do boleto(2).", ex.Message, "Pedido: " + codigoPedido);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Problema ao registrar cancalamento do boleto(2).";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
        }
        /// <summary>
        /// Flattens text for the slip output through plain sequential Replace calls. Accented Latin
        /// vowels and ç become their base letters (ação becomes acao), and tabs and line feeds are
        /// removed. Degree and ordinal signs become ':' (Nº 5 becomes N: 5), some ampersand entity
        /// sequences are dropped, and acute accents and apostrophes become spaces. Carriage returns
        /// are not in the list, so a CRLF line end leaves a bare carriage return behind.
        /// </summary>
        private string RetiraEspeciais(string Campo)
        {
            Campo = Campo.Replace("ç", "c");
            Campo = Campo.Replace("Ç", "C");
            Campo = Campo.Replace("Ã", "A"); Campo = Campo.Replace("ã", "a");
            Campo = Campo.Replace("Â", "A"); Campo = Campo.Replace("â", "a");
            Campo = Campo.Replace("Á", "A"); Campo = Campo.Replace("á", "a");
            Campo = Campo.Replace("À", "A"); Campo = Campo.Replace("à", "a");
            Campo = Campo.Replace("Ä", "A"); Campo = Campo.Replace("ä", "a");

            Campo = Campo.Replace("Ê", "E"); Campo = Campo.Replace("ê", "e");
            Campo = Campo.Replace("É", "E"); Campo = Campo.Replace("é", "e");
            Campo = Campo.Replace("È", "E"); Campo = Campo.Replace("è", "e");
            Campo = Campo.Replace("Ë", "E"); Campo = Campo.Replace("ë", "e");

            Campo = Campo.Replace("Î", "I"); Campo = Campo.Replace("î", "i");
            Campo = Campo.Replace("Í", "I"); Campo = Campo.Replace("í", "i");
            Campo = Campo.Replace("Ì", "I"); Campo = Campo.Replace("ì", "i");
            Campo = Campo.Replace("Ï", "I"); Campo = Campo.Replace("ï", "i");

            Campo = Campo.Replace("Õ", "O"); Campo = Campo.Replace("õ", "o");
            Campo = Campo.Replace("Ô", "O"); Campo = Campo.Replace("ô", "o");
            Campo = Campo.Replace("Ó", "O"); Campo = Campo.Replace("ó", "o");
            Campo = Campo.Replace("Ò", "O"); Campo = Campo.Replace("ò", "o");
            Campo = Campo.Replace("Ö", "O"); Campo = Campo.Replace("ö", "o");

            Campo = Campo.Replace("Û", "U"); Campo = Campo.Replace("û", "u");
            Campo = Campo.Replace("Ú", "U"); Campo = Campo.Replace("ú", "u");
            Campo = Campo.Replace("Ù", "U"); Campo = Campo.Replace("ù", "u");
            Campo = Campo.Replace("Ü", "U"); Campo = Campo.Replace("ü", "u");
            Campo = Campo.Replace("\t", "");
            Campo = Campo.Replace("\n", "");
            Campo = Campo.Replace("°", ":");
            Campo = Campo.Replace("º", ":");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;&amp;", "");
            // The doubled forms are replaced before the single ones, so a pair such as ´´ or ''
            // becomes one space rather than two.
            Campo = Campo.Replace("´´", " ");
            Campo = Campo.Replace("´", " ");
            Campo = Campo.Replace("''", " ");
            Campo = Campo.Replace("'", " ");

            return Campo;
        }
        /// <summary>
        /// Formats a number with thousands grouping and intDecimais decimal places, or returns
        /// &amp;nbsp; when IsNull reports the value as missing. For intDecimais 2 the pattern grows
        /// from #,##0 to #,##0.00, so 1234.5 prints as 1,234.50 under an invariant culture or
        /// 1.234,50 under pt-BR, since ToString uses the current culture. Zero or a negative count
        /// gives a whole number.
        /// </summary>
        private string ReturnValueMoney(object obj, int intDecimais)
        {
            string vValor = "";
            if (IsNull(obj))
                vValor = "&nbsp;";
            else
            {
                string sFormat = "#,##0";
                if (intDecimais > 0)
                    sFormat += ".";
                for (int i = 0; i < intDecimais; i++)
                    sFormat += "0";
                vValor = Convert.ToDecimal(obj).ToString(sFormat);
            }
            return vValor;
        }
        /// <summary>
        /// Treats DBNull and the MinValue sentinels used across this code as missing. Double,
        /// decimal, Int32, Int64 and DateTime values equal to their MinValue return true, and a
        /// Boolean never does. Any other type counts as missing only when its ToString() is empty,
        /// so a String "" is missing while a float 0 is not. obj must not be null, since
        /// obj.GetType() would throw.
        /// </summary>
        private bool IsNull(object obj)
        {
            bool vRetorno = false;

            if (obj == System.Convert.DBNull)
                vRetorno = true;
            else
            {
                // The switch keys on Type.Name, which yields CLR names such as Int32, Int64,
                // Decimal and DateTime.
                string vTipo = obj.GetType().Name;
                switch (vTipo)
                {
                    case "Boolean": break;
                    case "Double":
                        double valDouble = Convert.ToDouble(obj);
                        vRetorno = valDouble == double.MinValue;
                        break;
                    case "Decimal":
                        decimal ValDecimal = Convert.ToDecimal(obj);
                        vRetorno = ValDecimal == decimal.MinValue;
                        break;
                    case "int":
                    case "Int32":
                        int valInt = (Int32)obj;
                        vRetorno = valInt == Int32.MinValue;
                        break;
                    case "long":
                    case "Int64":
                        long vValLong = Convert.ToInt64(obj);
                        vRetorno = vValLong == Int64.MinValue;
                        break;
                    case "DateTime":
                        DateTime vValDate = (DateTime)obj;
                        vRetorno = vValDate == DateTime.MinValue;
                        break;
                    case "string":
                    default:
                        vRetorno = obj.ToString() == string.Empty;
                        break;
                }
            }

            return vRetorno;
        }
        #region Consultas

        /// <summary>
        /// Runs the same validation, connection and credential checks as ConsultaBoleto, including
        /// the required nossoNumero and student identification. Once they pass, it returns
        /// CodigoRetorno 1 with empty ValorRetorno fields. CodigoPedido defaults to Int32.MinValue
        /// when omitted.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetorno ConsultaNFe(int codigoAluno, string nossoNumero, string CNPJ, string token,int codigoEmpresa, string RegistroAluno = "", int CodigoPedido = Int32.MinValue)
        {
            ClasseRetorno objRetorno = new ClasseRetorno();
            objRetorno.ValorRetornoComplementar = string.Empty;

            //Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Token não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;
                return objRetorno;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "CNPJ não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (string.IsNullOrEmpty(nossoNumero))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Nosso Número não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código da Empresa não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;
                return objRetorno;
            }
            if (codigoAluno == Int32.MinValue && string.IsNullOrEmpty(RegistroAluno))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código do Aluno ou Registro do Aluno não informado";
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            nossoNumero = nossoNumero.Replace("\"", "");
            RegistroAluno = RegistroAluno.Replace("\"", "");
            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            try
            {
                // The configuration object is local to this try, since nothing after the
                // credential check reads it.
                clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
                objConf.Carregar();

                if (objConf.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", nossoNumero);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    objRetorno.ValorRetorno = string.Empty;
                    objRetorno.ValorRetornoComplementar = string.Empty;

                    return objRetorno;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Boleto.", string.Empty, string.Empty, ex.Message, nossoNumero);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                objRetorno.ValorRetorno = string.Empty;
                objRetorno.ValorRetornoComplementar = string.Empty;

                return objRetorno;
            }

            objRetorno.CodigoRetorno = 1;
            objRetorno.MensagemRetorno = "Requisição executada com sucesso";
            objRetorno.ValorRetorno = "";
            objRetorno.ValorRetornoComplementar = string.Empty;
            objRetorno.ValorRetornoComplementar2 = "";

            return objRetorno;
        }
        #endregion
        



        #region WebApi Integração Contábil


        /// <summary>
        /// Exports the financial entries returned by InformacoesFinanceiras for DataInicial to
        /// DataFinal, optionally narrowed by Documento, with each entry's attachments nested under
        /// it. Handled failures return a one-element list whose item carries CodigoRetorno 0.
        /// Success returns the entries followed by one extra status item. The dates are not
        /// validated here, and logging uses the INTEGRACAOCONTABIL channel.
        /// </summary>
        [AcceptVerbs("GET")]
        public List<FinanceiroDetalhadoModel> ConsultarDadosFinanceirosDetalhados(string CNPJ, string token, int codigoEmpresa, DateTime DataInicial, DateTime DataFinal, string Documento = "")
        {
            List<FinanceiroDetalhadoModel> lstFinanceiroDetalhado = new List<FinanceiroDetalhadoModel>();
            FinanceiroDetalhadoModel objRetorno = new FinanceiroDetalhadoModel();

            //Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Token não informado";
                lstFinanceiroDetalhado.Add(objRetorno);

                return lstFinanceiroDetalhado;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "CNPJ não informado";
                lstFinanceiroDetalhado.Add(objRetorno);

                return lstFinanceiroDetalhado;
            }
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = "Código da Empresa não informado";
                lstFinanceiroDetalhado.Add(objRetorno);

                return lstFinanceiroDetalhado;
            }
            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 2, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiroDetalhado.Add(objRetorno);

                return lstFinanceiroDetalhado;
            }
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            // Declared outside the try because PastaEmpresa is needed later to build the
            // attachment addresses.
            clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
            try
            {
                objConf.Carregar();
                // This endpoint expects the configured token with a fixed literal appended, so
                // callers must send that combined value. The CNPJ rule is the same as in the other
                // actions.
                if (Convert.ToString(objConf.TokenIntegracaoAPIeGestao + "YOUR_TOKEN_SUFFIX") != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 1, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    objRetorno.CodigoRetorno = 0;
                    objRetorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    lstFinanceiroDetalhado.Add(objRetorno);

                    return lstFinanceiroDetalhado;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 2, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiroDetalhado.Add(objRetorno);

                return lstFinanceiroDetalhado;
            }
            try
            {
                clsRelatorios objInfFinanceiras = new clsRelatorios();
                // The DataSet must contain at least two tables: table 0 holds the entries and
                // table 1 their attachments. With fewer tables, Tables[1] throws and the catch
                // returns the error item.
                System.Data.DataSet dt = objInfFinanceiras.InformacoesFinanceiras(DataInicial, DataFinal, Documento);

                string json = JsonConvert.SerializeObject(dt.Tables[0]); 
                // Replaces the empty list created at the start; entries are mapped by column name
                // through the same JSON round trip used in ConsultarDadosFinanceiros.
                lstFinanceiroDetalhado = JsonConvert.DeserializeObject<List<FinanceiroDetalhadoModel>>(json);

                string jsonAnexo = JsonConvert.SerializeObject(dt.Tables[1]);
                List<AnexoModel> ListaAnexo = new List<AnexoModel>();
                ListaAnexo = JsonConvert.DeserializeObject<List<AnexoModel>>(jsonAnexo);
                //usar for para pesquisar nos itens do json com a do anexo e caso tenha correspondente incluir dentro do objeto
                //o json tem que ser id = codigo pagar e codigo anexo
                foreach (var financeiro in lstFinanceiroDetalhado)
                {
                    // Walks the attachments backwards so that RemoveAt(i) never shifts an item not
                    // yet visited. Each attachment goes to the first entry with the same
                    // Codigo_Identificador_lancamento and is then removed, so no later entry can
                    // take it. For example, attachments A(5), B(7), C(5) with entries 5 then 7
                    // give entry 5 the list C, A and entry 7 the list B.
                    for (int i = ListaAnexo.Count - 1; i >= 0; i--)
                    {

                        if (financeiro.Codigo_Identificador_lancamento == ListaAnexo[i].Codigo_Identificador_lancamento)
                        {
                            // Anexos is created only on the first match, so entries without
                            // attachments keep it null in the reply.
                            if (financeiro.Anexos == null)
                            {
                                financeiro.Anexos = new List<AnexoModel>();
                            }
                            // The download address is built from a fixed base address, the company
                            // folder, the segment conta_pagar and the attachment's Nome.
                            ListaAnexo[i].CaminhoArquivo = "https://app.example/dados/sistema/empresas/" + objConf.PastaEmpresa + "/conta_pagar/" + ListaAnexo[i].Nome;
                            financeiro.Anexos.Add(ListaAnexo[i]);
                            ListaAnexo.RemoveAt(i);
                        }

                    }

                }
                // The status item is appended after the data, so success replies end with one
                // extra element carrying CodigoRetorno 1, while error replies consist of that
                // element alone. This differs from ConsultarDadosFinanceiros, which writes the
                // status onto element 0.
                objRetorno.CodigoRetorno = 1;
                objRetorno.MensagemRetorno = "Requisição executada com sucesso";
                lstFinanceiroDetalhado.Add(objRetorno);

                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 0, DateTime.Now, "Consulta de Dados Financeiros Detalhada executada com sucesso.", string.Empty, string.Empty, string.Empty, string.Empty);
                return lstFinanceiroDetalhado;
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAOCONTABIL", 2, DateTime.Now, "Consulta de Dados Financeiros Detalhados.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.CodigoRetorno = 0;
                objRetorno.MensagemRetorno = ex.Message;
                lstFinanceiroDetalhado.Add(objRetorno);

                return lstFinanceiroDetalhado;
            }
        }
        #endregion

        #region WebApi Financeiro Cliente

        /// <summary>
        /// Consultar se cliente é inadimplente para apresentação na área do aluno no portal do cliente
        /// </summary>

        [HttpGet]
        [Route("consultarFinanceiroCliente")]
        public Object ConsultarCreditoCliente(string CNPJ, string token, int codigoEmpresa, int codigoCliente)
        {
            // Returns either a Response with Status false and a message, or, on success, an
            // anonymous object with Status, Message and Retorno holding the credit figures, so the
            // JSON shape depends on the outcome. codigoCliente has no sentinel check before it
            // reaches carregar and VerificaFinanceiro.
            FinanceiroInformacoesClienteModel objFinanceiroCli = new FinanceiroInformacoesClienteModel();
            Models.ResponseAPI.Response objRetorno = new Models.ResponseAPI.Response();

            //Faz consistencias da requisição
            if (string.IsNullOrEmpty(token))
            {
                objRetorno.Status = false;
                objRetorno.Message = "Token não informado";
                return objRetorno;
            }
            if (string.IsNullOrEmpty(CNPJ))
            {
                objRetorno.Status = false;
                objRetorno.Message = "CNPJ não informado";
                return objRetorno;
            }
            if (codigoEmpresa == int.MinValue)
            {
                objRetorno.Status = false;
                objRetorno.Message = "Código da Empresa não informado";
                return objRetorno;
            }

            try
            {
                clsECommerce objEcommerce = new clsECommerce();
                System.Data.DataTable dados = objEcommerce.PesquisarStringConexao(codigoEmpresa);

                if (dados.Rows.Count == 0)
                    throw (new Exception("Não existe empresa para o código"));

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dados.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.Status = false;
                objRetorno.Message = ex.Message;
                return objRetorno;
            }
            

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            try
            {
                clsConfiguracaoSistema objConf = new clsConfiguracaoSistema();
                objConf.Carregar();
                if (objConf.TokenIntegracaoAPIeGestao != token.Replace("\"", "") || objConf.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))
                {
                    // Loga consulta no sistema
                    objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    objRetorno.Status = false;
                    objRetorno.Message = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    return objRetorno;
                }
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, ex.Message, string.Empty);
                objRetorno.Status = false;
                objRetorno.Message = ex.Message;

                return objRetorno;
            }

            // Created outside the try; carregar fills the credit fields that are read after
            // VerificaFinanceiro returns.
            clsCliente objCliente = new clsCliente();
            try
            {
                //Carrega informações do Cliente
                objCliente.carregar(codigoCliente);

                //Verifica financeiros dos clientes
                System.Data.DataTable dtFinanceiro = objCliente.VerificaFinanceiro(codigoCliente);

                // Saldo is the credit limit minus the open amount from the first row of
                // VerificaFinanceiro, with a DBNull open amount read as 0. For credit 5000 and an
                // open amount of 1200.50 it is 3799.50, and it can go negative. When ValorCredito
                // holds the Decimal.MinValue sentinel, the balance is 0 whatever the open amount.
                // The table needs at least one row and a decimal vlr_aberto column, otherwise the
                // indexer or the cast throws into the catch.
                var vlrCredito = objCliente.ValorCredito == Decimal.MinValue ? Decimal.Zero : objCliente.ValorCredito - (dtFinanceiro.Rows[0]["vlr_aberto"] == DBNull.Value ? Decimal.Zero : (decimal)dtFinanceiro.Rows[0]["vlr_aberto"]);

                FinanceiroInformacoesClienteModel objFinanceiroClienteRetorno = new  FinanceiroInformacoesClienteModel();

                objFinanceiroClienteRetorno.DataVerificaoCredito = objCliente.DataVerificaoCredito;
                objFinanceiroClienteRetorno.CreditoVerificado = objCliente.CreditoVerificado;
                objFinanceiroClienteRetorno.CreditoAprovado = objCliente.CreditoAprovado;
                objFinanceiroClienteRetorno.ValorCredito = objCliente.ValorCredito == Decimal.MinValue ? Decimal.Zero:objCliente.ValorCredito;
                // DBNull prints as an empty string, which maps to 0; any other value is parsed
                // back from its text under the current culture.
                objFinanceiroClienteRetorno.ValorAberto = dtFinanceiro.Rows[0]["vlr_aberto"].ToString() != string.Empty ? Convert.ToDecimal(dtFinanceiro.Rows[0]["vlr_aberto"].ToString()) : decimal.Zero;
                // Convert.ToBoolean on a string accepts only True or False, in any letter case. A
                // DBNull flag becomes an empty string and throws FormatException, as would 1 or 0
                // text, and the catch reports it.
                objFinanceiroClienteRetorno.Inadimplente = Convert.ToBoolean(dtFinanceiro.Rows[0]["fg_inadimplente"].ToString());
                objFinanceiroClienteRetorno.Saldo = vlrCredito;

                objRetorno.Status = true;
                objRetorno.Message = "Dados disponibilizados com sucesso.";

                // The success reply is an anonymous object, so Retorno appears only in this shape
                // and not in the error replies built from Response.
                return new { Status = objRetorno.Status, Message = objRetorno.Message, Retorno = objFinanceiroClienteRetorno };
            }
            catch (Exception ex)
            {
                // Loga consulta no sistema
                objLog.RegistroLogServico("YOUR_LOG_SERVICE_KEY", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Crédito do Cliente.", string.Empty, string.Empty, ex.Message, "Código do Cliente: "+ codigoCliente);
                objRetorno.Status = false;
                objRetorno.Message = ex.Message;
                return objRetorno;
            }

        }        

        #endregion


    }
}
