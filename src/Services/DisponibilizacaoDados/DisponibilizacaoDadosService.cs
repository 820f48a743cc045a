/*
 * Serves five read-only BI data exports (sales, financial, billing, clients and stock), and every
 * method runs the same pipeline. First it checks the authentication header values. It then
 * resolves the company's database from its code and stores it in the session under
 * "v_connectionstring", so that step must come before every later data call. Next it validates the
 * token/CNPJ pair against the loaded system configuration and finds the company's row in the full
 * company list. Last, it runs the matching report query with the request filters and maps the rows
 * onto model lists, which the client export builds into nested executives, addresses, people and
 * phones.
 */
using egestao;
using egestao.Negocio;
using egestao.Paginas;
using egestao.Paginas.Externo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.DisponibilizacaoDados;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.DisponibilizacaoDados
{
    /// <summary>
    /// Holds no per-request state of its own apart from the logger, so each method builds fresh
    /// helper objects and works only through its parameters and the shared session key.
    /// </summary>
    public class DisponibilizacaoDadosService : Ipadraopagina, IDisponibilizaDadosService
    {
        /// <summary>
        /// Shared logging helper. Each method uses it with level 2 when the company or database
        /// lookup fails and level 1 when the token/CNPJ check fails, passing the same key argument
        /// each time.
        /// </summary>
        private eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();
        /// <summary>
        /// Service name passed to Methods.RegistraExecption, together with the calling method's
        /// name, whenever an unexpected exception is caught.
        /// </summary>
        private const string SERVICO = "DisponibilizacaoDados";

        // VENDAS
        public object BuscarDadosVendas(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosVendas dadosRelatorio)
        {
            // The same response object is returned on every path, so callers always get this type
            // back even though the method is declared as object.
            ResponseDisponibilizacaoDadosVendas response = new ResponseDisponibilizacaoDadosVendas();

            // Validações header autenticação
            if (String.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }
            // int.MinValue is the marker for a missing company code; any other value, including 0
            // or a negative number, passes this check and goes on to the database lookup.
            if (cdEmpresa == int.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }
            #region banco de dados
            // Pega string de conexao do banco de dados
            try
            {
                // Runs before token validation because the validation and report classes read the
                // session connection string set below.
                clsECommerce objCommerce = new clsECommerce();
                DataTable Empresa = objCommerce.PesquisarStringConexao(cdEmpresa);
                if (Empresa.Rows.Count == 0)
                {
                    // Thrown so that an unknown company code takes the same catch path as a lookup
                    // failure, and is logged and returned with this message.
                    throw new Exception("Não existe empresa para o código");
                }
                // Atribui banco desejado
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(Empresa.Rows[0]["ds_banco"]);
            }
            catch (Exception excep)
            {
                // Failures at this stage are logged at level 2 and the exception text goes back to
                // the caller as the message, with Status false.
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Disponibilização de Dados de Vendas BI.", String.Empty, String.Empty, excep.Message, String.Empty);

                response.Status = false;
                response.Message = excep.Message;
                return response;
            }

            #endregion

            // Surrounding double quotes are stripped only after the database is resolved, so the
            // header "\"12345678000190\"" is validated as 12345678000190; the empty checks above
            // ran on the raw values.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                // Configuration is loaded per request inside the try, so a load failure is
                // reported through the generic exception handler and not the logger.
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();
                #region validação cnpj e token

                // The token, CNPJ and configuration must match together; on mismatch the failure
                // is logged at level 1 and a fixed message is returned without any data.
                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, "Disponibilização de Dados de Vendas BI.", String.Empty, String.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", String.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                // Loads every company and filters in memory; with cdEmpresa 42 the filter text is
                // "cd_empresa_admin = 42", and only the first matching row is used below.
                clsAlertaEmail objEmpresa = new clsAlertaEmail();
                DataTable empresas = objEmpresa.PesquisaTodasEmpresas();
                var empresa = empresas.Select($"cd_empresa_admin = {cdEmpresa}");

                // When no company row matches, the query is skipped and the response is returned
                // with its fields as constructed.
                if (empresa.Length > 0)
                {
                    clsRelatorios objRelatorios = new clsRelatorios();

                    // Missing filters are normalised before the query: null strings become empty,
                    // null paging values become int.MinValue, dates and the site order code stay
                    // nullable, and the company's ds_pasta value goes last.
                    DataTable dtRelatorio = objRelatorios.RelatorioDisponibilizacaoDadosVendasBI(dadosRelatorio?.Cpf ?? string.Empty, dadosRelatorio?.Cnpj ?? string.Empty, dadosRelatorio?.DataPedidoVendaDe, dadosRelatorio?.DataPedidoVendaAte, dadosRelatorio?.CodigoProduto ?? string.Empty, dadosRelatorio?.CodigoPVSite ?? null, dadosRelatorio?.StatusPV ?? string.Empty, dadosRelatorio?.PageNumber ?? int.MinValue, dadosRelatorio?.PageCount ?? int.MinValue, empresa[0]["ds_pasta"].ToString());
                    // Each row of the result table becomes one DisponibilizaDadosRelatorioVendas;
                    // an empty table gives an empty list.
                    List<DisponibilizaDadosRelatorioVendas> relatorio = Methods.DataTableToList<DisponibilizaDadosRelatorioVendas>(dtRelatorio, true);

                    // Status is true only when at least one row came back; an empty result still
                    // sets the list and the "not found" message.
                    response.Status = relatorio != null && relatorio.Count != 0;
                    response.Message = response.Status == true ? "Relatório de Disponibilização de Dados de Vendas gerado" : "Informações não encontradas";
                    response.RelatorioVendas = relatorio;

                    // Both this early return and the final return hand back the same response
                    // object.
                    if (response.Status) return response;
                }
                #endregion
            }
            catch (Exception e)
            {
                // Any exception after the database is resolved ends here; Status is not assigned,
                // so it keeps whatever value it had when the exception was thrown.
                var message = "Um erro ocorreu durante a busca para Disponibilização de Dados de Vendas";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                // The caller sees the fixed description followed by the exception text, while the
                // full exception is recorded through Methods.RegistraExecption.
                response.Message = $"{message} - {e.Message}";
            }

            return response;
        }

        // FINANCEIRO
        public object BuscarDadosFinanceiro(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFinanceiro dadosRelatorio)
        {
            // Follows the same validation, database and credential steps as the sales export, with
            // financial models and messages.
            ResponseDisponibilizacaoDadosFinanceiro response = new ResponseDisponibilizacaoDadosFinanceiro();

            // Validações header autenticação
            if (String.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }
            if (cdEmpresa == int.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }
            #region banco de dados
            // Pega string de conexao do banco de dados
            try
            {
                clsECommerce objCommerce = new clsECommerce();
                DataTable Empresa = objCommerce.PesquisarStringConexao(cdEmpresa);
                if (Empresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                // Atribui banco desejado
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(Empresa.Rows[0]["ds_banco"]);
            }
            catch (Exception excep)
            {
                // Same level 2 logging as the sales export, tagged with the financial description.
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Disponibilização de Dados de Financeiro BI.", String.Empty, String.Empty, excep.Message, String.Empty);

                response.Status = false;
                response.Message = excep.Message;
                return response;
            }

            #endregion

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();
                #region validação cnpj e token

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    // Credential failures here are logged at level 1 with the financial
                    // description.
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, "Disponibilização de Dados de Financeiro BI.", String.Empty, String.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", String.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                clsAlertaEmail objEmpresa = new clsAlertaEmail();
                DataTable empresas = objEmpresa.PesquisaTodasEmpresas();
                var empresa = empresas.Select($"cd_empresa_admin = {cdEmpresa}");

                if (empresa.Length > 0)
                {
                    clsRelatorios objRelatorios = new clsRelatorios();

                    // Passes five date ranges (issue, planned, realised, expense and the first
                    // pair) as nullable values, plus sales and purchase order filters unchanged,
                    // so an unset range reaches the query as null.
                    DataTable dtRelatorio = objRelatorios.RelatorioDisponibilizacaoDadosFinanceiroBI(dadosRelatorio?.Cpf ?? string.Empty, dadosRelatorio?.Cnpj ?? string.Empty, dadosRelatorio?.DataEmissaoDe, dadosRelatorio?.DataEmissaoAte, dadosRelatorio?.DataPrevistaDe, dadosRelatorio?.DataPrevistaAte, dadosRelatorio?.DataRealizadaDe, dadosRelatorio?.DataRealizadaAte, dadosRelatorio?.DataDespesaDe, dadosRelatorio?.DataDespesaAte, dadosRelatorio?.FormaPagamento ?? string.Empty, dadosRelatorio?.PedidoVenda, dadosRelatorio?.PedidoCompra, dadosRelatorio?.TipoConta ?? string.Empty, dadosRelatorio?.PageNumber ?? int.MinValue, dadosRelatorio?.PageCount ?? int.MinValue, empresa[0]["ds_pasta"].ToString());
                    List<DisponibilizaDadosRelatorioFinanceiro> relatorio = Methods.DataTableToList<DisponibilizaDadosRelatorioFinanceiro>(dtRelatorio, true);

                    // As with sales, Status reflects only whether any financial rows were mapped.
                    response.Status = relatorio != null && relatorio.Count != 0;
                    response.Message = response.Status == true ? "Relatório de Disponibilização de Dados do Financeiro gerado" : "Informações não encontradas";
                    response.RelatorioFinanceiro = relatorio;

                    if (response.Status) return response;
                }
                #endregion
            }
            catch (Exception e)
            {
                // Status is not assigned here either, so a failure before the mapping leaves it as
                // constructed.
                var message = "Um erro ocorreu durante a busca para Disponibilização de Dados do Financeiro";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{message} - {e.Message}";
            }

            return response;
        }

        // FATURAMENTO
        public object BuscarDadosFaturamento(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFaturamento dadosRelatorio)
        {
            // Same pipeline as the sales export, returning billing rows.
            ResponseDisponibilizacaoDadosFaturamento response = new ResponseDisponibilizacaoDadosFaturamento();

            // Validações header autenticação
            if (String.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }
            if (cdEmpresa == int.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }
            #region banco de dados
            // Pega string de conexao do banco de dados
            try
            {
                clsECommerce objCommerce = new clsECommerce();
                DataTable Empresa = objCommerce.PesquisarStringConexao(cdEmpresa);
                if (Empresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                // Atribui banco desejado
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(Empresa.Rows[0]["ds_banco"]);
            }
            catch (Exception excep)
            {
                // Database lookup failures for billing are logged at level 2 with the billing
                // description.
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Disponibilização de Dados de Faturamento BI.", String.Empty, String.Empty, excep.Message, String.Empty);

                response.Status = false;
                response.Message = excep.Message;
                return response;
            }

            #endregion

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();
                #region validação cnpj e token

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    // Credential mismatch for billing is logged at level 1 and returns the shared
                    // validation message.
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, "Disponibilização de Dados de Faturamento BI.", String.Empty, String.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", String.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                clsAlertaEmail objEmpresa = new clsAlertaEmail();
                DataTable empresas = objEmpresa.PesquisaTodasEmpresas();
                var empresa = empresas.Select($"cd_empresa_admin = {cdEmpresa}");

                if (empresa.Length > 0)
                {
                    clsRelatorios objRelatorios = new clsRelatorios();

                    // Filters by issue date range, product, site order code and movement type;
                    // null paging values become int.MinValue as in the other exports.
                    DataTable dtRelatorio = objRelatorios.RelatorioDisponibilizacaoDadosFaturamentoBI(dadosRelatorio?.Cpf ?? string.Empty, dadosRelatorio?.Cnpj ?? string.Empty, dadosRelatorio?.DataEmissaoDe, dadosRelatorio?.DataEmissaoAte, dadosRelatorio?.CodigoProduto ?? string.Empty, dadosRelatorio?.CodigoPVSite ?? null, dadosRelatorio?.TipoMovimentacao ?? string.Empty, dadosRelatorio?.PageNumber ?? int.MinValue, dadosRelatorio?.PageCount ?? int.MinValue, empresa[0]["ds_pasta"].ToString());
                    List<DisponibilizaDadosRelatorioFaturamento> relatorio = Methods.DataTableToList<DisponibilizaDadosRelatorioFaturamento>(dtRelatorio, true);

                    // Status is true only for a non-empty billing list.
                    response.Status = relatorio != null && relatorio.Count != 0;
                    response.Message = response.Status == true ? "Relatório de Disponibilização de Dados do Faturamento gerado" : "Informações não encontradas";
                    response.RelatorioFaturamento = relatorio;

                    if (response.Status) return response;
                }
                #endregion
            }
            catch (Exception e)
            {
                // The caller sees this text joined to the exception message.
                var message = "Um erro ocorreu durante a busca para Disponibilização de Dados  do Faturamento";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{message} - {e.Message}";
            }

            return response;
        }

        // CLIENTES
        public object BuscarDadosClientes(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosClientes dadosRelatorio)
        {
            // Same pipeline up to the query, after which it assembles a nested structure from
            // several result tables.
            ResponseDisponibilizacaoDadosClientes response = new ResponseDisponibilizacaoDadosClientes();

            // Validações header autenticação
            if (String.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }
            if (cdEmpresa == int.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }
            #region banco de dados
            // Pega string de conexao do banco de dados
            try
            {
                clsECommerce objCommerce = new clsECommerce();
                DataTable Empresa = objCommerce.PesquisarStringConexao(cdEmpresa);
                if (Empresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                // Atribui banco desejado
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(Empresa.Rows[0]["ds_banco"]);
            }
            catch (Exception excep)
            {
                // Database lookup failures for clients are logged at level 2 with the clients
                // description.
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Disponibilização de Dados de Clientes BI.", String.Empty, String.Empty, excep.Message, String.Empty);

                response.Status = false;
                response.Message = excep.Message;
                return response;
            }

            #endregion

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();
                #region validação cnpj e token

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    // Credential mismatch for clients is logged at level 1.
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, "Disponibilização de Dados de Clientes BI.", String.Empty, String.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", String.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                clsAlertaEmail objEmpresa = new clsAlertaEmail();
                DataTable empresas = objEmpresa.PesquisaTodasEmpresas();
                var empresa = empresas.Select($"cd_empresa_admin = {cdEmpresa}");

                if (empresa.Length > 0)
                {
                    clsRelatorios objRelatorios = new clsRelatorios();

                    // Returns a DataSet whose first five tables are read below by position, so
                    // their order is part of the contract. This call takes no ds_pasta argument,
                    // and the flags, client code, tax and region filters pass through as nullable
                    // values.
                    DataSet dsRelatorio = objRelatorios.RelatorioDisponibilizacaoDadosClientesBI(dadosRelatorio?.RazaoSocial ?? string.Empty, dadosRelatorio?.NomeFantasia ?? string.Empty, dadosRelatorio?.Cpf ?? string.Empty, dadosRelatorio?.Cnpj ?? string.Empty, dadosRelatorio?.DataCadastroDe, dadosRelatorio?.DataCadastroAte, dadosRelatorio?.TipoCliente ?? string.Empty, dadosRelatorio?.GrupoCliente ?? String.Empty, dadosRelatorio?.Pais ?? String.Empty, dadosRelatorio?.Ativo ?? null, dadosRelatorio?.CodigoCliente ?? null, dadosRelatorio?.ApuracaoFiscal ?? null, dadosRelatorio?.RegiaoCliente ?? null, dadosRelatorio?.PageNumber ?? int.MinValue, dadosRelatorio?.PageCount ?? int.MinValue);
                    // Table 0 holds the clients; each row becomes one report object, and the other
                    // tables are attached to it by key.
                    List<DisponibilizaDadosRelatorioClientes> relatorio = Methods.DataTableToList<DisponibilizaDadosRelatorioClientes>(dsRelatorio.Tables[0], true);

                    foreach (DisponibilizaDadosRelatorioClientes cliente in relatorio)
                    {
                        // Table 1 rows whose codigocliente equals this client's code become its
                        // executives; a client with no matching rows keeps an empty addition.
                        foreach (DataRow item in dsRelatorio.Tables[1].Select(String.Format("codigocliente = {0}", cliente.CodigoCliente)))
                        {
                            ExecutivosContaRelatorio execRelatorio = new ExecutivosContaRelatorio();
                            // Column names are lowercased before mapping and are recomputed for
                            // every row, although they are the same for the whole table.
                            List<string> properties = dsRelatorio.Tables[1].Columns.Cast<DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();
                            cliente.Executivos.Add(Methods.DataRowToObject(execRelatorio, item, properties, true));
                        }

                        // A new address list is built per client and assigned after the loop,
                        // replacing any addresses the mapping may have set.
                        List<EnderecosRelatorio> enderecos = new List<EnderecosRelatorio>();
                        // Table 2 rows are matched to the client the same way as the executives.
                        foreach (DataRow item in dsRelatorio.Tables[2].Select(String.Format("codigocliente = {0}", cliente.CodigoCliente)))
                        {
                            EnderecosRelatorio endRelatorio = new EnderecosRelatorio();
                            List<string> properties = dsRelatorio.Tables[2].Columns.Cast<DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();
                            List<PessoasRelatorio> pessoas = new List<PessoasRelatorio>();
                            // People in table 3 are linked to an address through codigoendereco
                            // taken from the current address row.
                            foreach (DataRow itemP in dsRelatorio.Tables[3].Select($"codigoendereco = {item["codigoendereco"].ToString()}"))
                            {
                                PessoasRelatorio pessoaRelatorio = new PessoasRelatorio();
                                List<string> propPessoa = dsRelatorio.Tables[3].Columns.Cast<DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();
                                List<TelefonesRelatorio> telefones = new List<TelefonesRelatorio>();
                                // Phones in table 4 are linked to a person through that person's
                                // codigopessoa.
                                foreach (DataRow itemT in dsRelatorio.Tables[4].Select($"codigopessoa = {itemP["codigopessoa"].ToString()}"))
                                {
                                    TelefonesRelatorio teleRelatorio = new TelefonesRelatorio();
                                    List<string> propTel = dsRelatorio.Tables[4].Columns.Cast<DataColumn>().Select(column => column.ColumnName.ToLower()).ToList();
                                    telefones.Add(Methods.DataRowToObject(teleRelatorio, itemT, propTel, true));
                                }
                                // Telefones is assigned after the mapping call and the Add, to the
                                // same pessoaRelatorio instance that was passed in.
                                pessoas.Add(Methods.DataRowToObject(pessoaRelatorio, itemP, propPessoa, true));
                                pessoaRelatorio.Telefones = telefones;
                            }
                            // As with people, the Pessoas list is assigned after mapping. For
                            // example, client 7 with address 30 holding person 5 with two phones
                            // ends with one address, one person and two phones.
                            enderecos.Add(Methods.DataRowToObject(endRelatorio, item, properties, true));
                            endRelatorio.Pessoas = pessoas;
                        }
                        // A client with no rows in table 2 ends with an empty address list, not
                        // null.
                        cliente.Enderecos = enderecos;
                    }

                    // Status depends only on the client rows from table 0; missing related rows do
                    // not affect it.
                    response.Status = relatorio != null && relatorio.Count != 0;
                    response.Message = response.Status == true ? "Relatório de Disponibilização de Dados do Clientes gerado" : "Informações não encontradas";
                    response.RelatorioClientes = relatorio;

                    if (response.Status) return response;
                }
                #endregion
            }
            catch (Exception e)
            {
                // An exception partway through the nesting lands here, and Status keeps the value
                // it had when the exception was thrown.
                var message = "Um erro ocorreu durante a busca para Disponibilização de Dados  do Clientes";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{message} - {e.Message}";
            }

            return response;
        }

        // ESTOQUE
        public object BuscarDadosEstoque(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosEstoque dadosRelatorio)
        {
            // Same pipeline as the sales export, returning stock rows.
            ResponseDisponibilizacaoDadosEstoque response = new ResponseDisponibilizacaoDadosEstoque();

            // Validações header autenticação
            if (String.IsNullOrEmpty(token))
            {
                response.Status = false;
                response.Message = "Token não informado";
                return response;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                response.Status = false;
                response.Message = "CNPJ não informado";
                return response;
            }
            if (cdEmpresa == int.MinValue)
            {
                response.Status = false;
                response.Message = "Código da Empresa não informado";
                return response;
            }
            #region banco de dados
            // Pega string de conexao do banco de dados
            try
            {
                clsECommerce objCommerce = new clsECommerce();
                DataTable Empresa = objCommerce.PesquisarStringConexao(cdEmpresa);
                if (Empresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                // Atribui banco desejado
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(Empresa.Rows[0]["ds_banco"]);
            }
            catch (Exception excep)
            {
                // Database lookup failures for stock are logged at level 2.
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Disponibilização de Dados de Estoque BI.", String.Empty, String.Empty, excep.Message, String.Empty);

                response.Status = false;
                response.Message = excep.Message;
                return response;
            }

            #endregion

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();
                #region validação cnpj e token

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    // Credential mismatch for stock is logged at level 1.
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, "Disponibilização de Dados de Estoque BI.", String.Empty, String.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", String.Empty);

                    response.Status = false;
                    response.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return response;
                }

                clsAlertaEmail objEmpresa = new clsAlertaEmail();
                DataTable empresas = objEmpresa.PesquisaTodasEmpresas();
                var empresa = empresas.Select($"cd_empresa_admin = {cdEmpresa}");

                if (empresa.Length > 0)
                {
                    clsRelatorios objRelatorios = new clsRelatorios();

                    // Stock filters are all text (product code, type, brand, category, record type
                    // and inventory) with no date range; nulls become empty strings and paging
                    // falls back to int.MinValue.
                    DataTable dtRelatorio = objRelatorios.RelatorioDisponibilizacaoDadosEstoqueBI(dadosRelatorio?.CodigoProduto ?? string.Empty, dadosRelatorio?.TipoProduto ?? string.Empty, dadosRelatorio?.MarcaProduto ?? string.Empty, dadosRelatorio?.CategoriaProduto ?? string.Empty, dadosRelatorio?.TipoRegistro ?? string.Empty, dadosRelatorio?.Inventario ?? string.Empty, dadosRelatorio?.PageNumber ?? int.MinValue, dadosRelatorio?.PageCount ?? int.MinValue, empresa[0]["ds_pasta"].ToString());
                    List<DisponibilizaDadosRelatorioEstoque> relatorio = Methods.DataTableToList<DisponibilizaDadosRelatorioEstoque>(dtRelatorio, true);

                    // Status is true only when at least one stock row was mapped.
                    response.Status = relatorio != null && relatorio.Count != 0;
                    response.Message = response.Status == true ? "Relatório de Disponibilização de Dados do Estoque gerado" : "Informações não encontradas";
                    response.RelatorioEstoque = relatorio;

                    if (response.Status) return response;
                }
                #endregion
            }
            catch (Exception e)
            {
                // The fixed description is logged with the exception and returned joined to its
                // message.
                var message = "Um erro ocorreu durante a busca para Disponibilização de Dados do Estoque";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{message} - {e.Message}";
            }

            return response;
        }
    }
}
