/*
 * Builds the delinquent-customers report for one company and wraps it in a status-and-message
 * response. Required inputs are checked first, and the method returns early with a message for the
 * first one missing. The company's connection string is then looked up and stored in the HTTP
 * session before the configuration and report queries run. Token and CNPJ are validated against
 * the loaded system configuration, and the first result table is converted into report rows.
 * Failures in either try block are logged and returned as a failed response instead of being
 * thrown.
 */
using System;
using System.Data;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.Relatorios;
using static WebApi.Models.ResponseAPI.ResponseRelatorios;
using egestao.Negocio;
using Page = System.Web.UI.Page;

namespace WebApi.Services.Relatorios
{
    public class RelatoriosService : egestao.Ipadraopagina, IRelatoriosService
    {
        /// <summary>
        /// Service name passed to Methods.RegistraExecption when the report query fails.
        /// </summary>
        private const string SERVICO = "Relatorios";

        /// <summary>
        /// Logger for two cases: the setup failure and the rejected token/CNPJ pair. A failure in
        /// the report query goes through Methods.RegistraExecption instead.
        /// </summary>
        private egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();

        /// <summary>
        /// Every path returns the same ReponseRelatorioClienteInadinplente instance, typed as
        /// object. Status is true only when the query returned at least one row.
        /// </summary>
        public object RelatorioClientesInadimplentes(int cdEmpresa, string CNPJ, string token, RelatorioClientesInadimplentes relatorioClientesInadimplentes)
        {
            ReponseRelatorioClienteInadinplente responseRelatorio = new ReponseRelatorioClienteInadinplente();

            // The checks run in this order and stop at the first failure, so a call missing both
            // token and CNPJ reports only the token.
            if (string.IsNullOrEmpty(token))
            {
                responseRelatorio.Status = false;
                responseRelatorio.Message = "Token não informado";
                return responseRelatorio;
            }
            else if (string.IsNullOrEmpty(CNPJ))
            {
                responseRelatorio.Status = false;
                responseRelatorio.Message = "CNPJ não informado";
                return responseRelatorio;
            }
            else if (cdEmpresa == int.MinValue)
            {
                responseRelatorio.Status = false;
                responseRelatorio.Message = "Código da Empresa não informado";
                return responseRelatorio;
            }
            else if (!(relatorioClientesInadimplentes?.DataReferenciaInicio > DateTime.MinValue))
            {
                responseRelatorio.Status = false;
                responseRelatorio.Message = "Informe o inicio da Data de Referência para extrair o relatório.";
                return responseRelatorio;
            }
            else if (!(relatorioClientesInadimplentes?.DataReferenciaFim > DateTime.MinValue))
            {
                responseRelatorio.Status = false;
                responseRelatorio.Message = "Informe o Fim da Data de Referência para extrair o relatório.";
                return responseRelatorio;
            }

            try
            {

                clsECommerce objecomerce = new clsECommerce();
                // Resolves the company's database from cdEmpresa. No rows means an unknown
                // company, and the catch below turns that into a failed response.
                DataTable dtConexao = objecomerce.PesquisarStringConexao(cdEmpresa);

                if (dtConexao.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }

                // The connection string is stored in the session here, before the configuration
                // and report classes are created further down.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtConexao.Rows[0]["ds_banco"]);

                var empresas = objecomerce.PesquisaTodasEmpresas();
                // Filters all companies in memory by cd_empresa_admin to read the OLE DB
                // connection string. An empty match makes the indexing below throw, which lands in
                // the same catch.
                var empresa = empresas.Select($"cd_empresa_admin = {cdEmpresa}");

                Page page = new Page();
                page.Session["v_connectionstringOleDb"] = empresa[0]["ds_banco_oledb"].ToString();

            }
            catch (Exception ex)
            {
                // Setup failures are logged with cdEmpresa and the exception message, and that
                // message is returned to the caller.
                objLog.RegistroLogServico("<LOG_SERVICE_KEY>", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geração de Relatório de clientes inadimplentes.", string.Empty, string.Empty, ex.Message, string.Empty);
                responseRelatorio.Status = false;
                responseRelatorio.Message = ex.Message;
                return responseRelatorio;
            }

            // Every double-quote character is removed, not only surrounding ones. For example, a
            // CNPJ received as "123" with quotes becomes 123.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");
            try
            {
                clsConfiguracaoSistema CONF = new clsConfiguracaoSistema();
                // The configuration serves both the token validation and the maps key copied into
                // the response.
                CONF.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, CONF))
                {
                    objLog.RegistroLogServico("<LOG_SERVICE_KEY>", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, "Geração de Relatório de clientes inadimplentes.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    responseRelatorio.Status = false;
                    responseRelatorio.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return responseRelatorio;
                }


                clsRelatorios relatorios = new clsRelatorios();
                relatorios.Consolidado = true;
                // Omitted filters are passed as int.MinValue, DateTime.MinValue, an empty string,
                // or 0 for the ordering. The ?. chains still guard a null model, although the date
                // checks above already reject one.
                var dadosRetorno = relatorios.PesquisarClientesInadimplentes(relatorioClientesInadimplentes?.CodigoCliente ?? int.MinValue,
                                                                             relatorioClientesInadimplentes?.DataReferenciaInicio ?? DateTime.MinValue,
                                                                             relatorioClientesInadimplentes?.DataReferenciaFim ?? DateTime.MinValue,
                                                                             relatorioClientesInadimplentes?.CodigoExecutivoConta ?? int.MinValue,
                                                                             relatorioClientesInadimplentes?.CodigoOcorrencia ?? string.Empty,
                                                                             relatorioClientesInadimplentes?.TipoOrdenacao ?? 0,
                                                                             relatorioClientesInadimplentes?.CodigoTipoDocumento ?? int.MinValue,
                                                                             relatorioClientesInadimplentes?.CodigoBanco ?? int.MinValue);


                // Only the first table of the result set is used.
                var dt = dadosRetorno.Tables[0];

                // Columns are mapped onto RelatorioClientesInadimplentes, the same type that
                // carries the request filters.
                var listaRelatorios = Methods.DataTableToList<RelatorioClientesInadimplentes>(dt, true);

                responseRelatorio.Status = listaRelatorios != null && listaRelatorios.Count > 0;
                responseRelatorio.Message = responseRelatorio.Status ? "Relatório de Clientes inadimplentes gerado" : "Nenhuma informação encontrada.";
                responseRelatorio.RelatorioClientesInadinplentes = listaRelatorios;
                // The maps key is set even when the list is empty.
                responseRelatorio.LogisticaChaveMapsRoteirizador = CONF.ChaveGoogleMaps;
                // An empty result falls through to the final return with Status false and the
                // "nothing found" message.
                if (responseRelatorio.Status)
                    return responseRelatorio;

            }
            catch (Exception ex)
            {
                // Status is not assigned in this catch, so it keeps any value set in the try
                // before the exception.
                string msg = "Um erro ocorreu durante a geração do relatório de clientes inadimplentes";

                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                responseRelatorio.Message = msg + " - " + ex.Message;
            }


            return responseRelatorio;
        }

    }
}
