/*
 * Runs load-assembly ("montagem de carga") operations for an integration API: create, update,
 * fetch one, search many, and list orders awaiting transport. Each public method sets the
 * session's connection string for the company and checks the token and CNPJ against the loaded
 * system configuration before it reads or writes any load. Create and update validate the request
 * model and turn it into a clsMontagemCarga whose orders are a DataTable. They then total each
 * order's gross weight and cubage and reject the load if it exceeds the carrier's cubage or
 * maximum weight. Reads go through BindMontagemCargaModel, which reloads the load and recomputes
 * totals and customer data for each order. Every method returns object: a Response on validation
 * or error paths, or anonymous objects whose property names differ from method to method.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using egestao.Paginas.Externo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using static WebApi.Models.MontagemCargaPesquisa;
using clsPedidoVenda = egestao.Negocio.Segmento.Terceirista.clsPedidoVenda;
using clsPedidoVendaProduto = egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto;
using clsProduto = egestao.Negocio.Segmento.Terceirista.clsProduto;

namespace WebApi.Services.MontagemCarga
{
    /// <summary>
    ///  <param name="cdEmpresa">Código da Empresa</param>
    ///  <param name="CNPJ"> CNPJ da Empresa</param>
    ///  <param name="token"> Token de acesso a Empresa</param>
    /// </summary>
    public class MontagemCargaServices : IMontagemCargaServices
    {
        /// <summary>
        /// Service name passed to both the integration log and Methods.RegistraExecption, so every
        /// entry from this class carries the same label.
        /// </summary>
        private const string servico = "Montagem de Carga";
        /// <summary>
        /// One logger instance per service object, shared by every method for credential and
        /// company-lookup failures.
        /// </summary>
        eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// Creates a load: checks the parameters, resolves the company database, validates
        /// credentials and the model, checks weight and cubage against the carrier, inserts, then
        /// looks up the new code. Validation failures return a Response, limit failures return an
        /// anonymous { mensagem, result }, and success returns { mensagem, result, cdMontagemCarga
        /// }.
        /// </summary>
        public object IncluirMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc)
        {
            var retorno = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                if (string.IsNullOrEmpty(token))
                {
                    retorno.Status = false;
                    retorno.Message = "Token não informado";
                    return retorno;
                }

                if (string.IsNullOrEmpty(CNPJ))
                {
                    retorno.Status = false;
                    retorno.Message = "CNPJ não informado";
                    return retorno;
                }

                // int.MinValue is this code's marker for a value that was not informed, as with
                // decimal.MinValue and DateTime.MinValue elsewhere in the file.
                if (cdEmpresa == int.MinValue)
                {
                    retorno.Status = false;
                    retorno.Message = "Código da Empresa não informado";
                    return retorno;
                }

                #region Validações e criação das HttpContext

                try
                {
                    // The company lookup has its own try so that a missing company is logged and
                    // returned as its own message, not wrapped by the outer catch's generic text.
                    clsECommerce cmmrc = new clsECommerce();
                    DataTable dtbCmmrc = cmmrc.PesquisarStringConexao(cdEmpresa);
                    if (dtbCmmrc.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbCmmrc.Rows[0]["ds_banco"]);

                }
                catch (Exception ex)
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, "Inclusão de montagem de carga.", string.Empty, string.Empty, ex.Message, string.Empty);

                    retorno.Status = false;
                    retorno.Message = ex.Message;
                    return retorno;
                }

                #endregion Validações e criação das HttpContext

                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();

                // Double quotes are stripped so that token and CNPJ values sent wrapped in quotes
                // compare the same as bare ones.
                if (!Methods.ValidaTokenCNPJ(token.Replace("\"", ""), CNPJ.Replace("\"", ""), configSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    retorno.Status = false;
                    retorno.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return retorno;
                }

                // ValidaMontagemDeCarga writes its failure message into retorno, which is why
                // retorno is returned as-is in the else branch.
                if (ValidaMontagemDeCarga(mc, ref retorno))
                {
                    clsMontagemCarga MontagemCarga = BindClsMontagemCarga(mc);

                    decimal totalCarga = 0;
                    decimal totalCubagem = 0;
                    // Rows come from ListToDataTable, so the columns cd_pedido_venda and
                    // nr_peso_bruto exist only if the order item type declares private fields with
                    // exactly those names.
                    foreach (DataRow drow in MontagemCarga.PedidoVenda.Rows)
                    {
                        clsPedidoVenda pedido = new clsPedidoVenda();
                        // The (int) cast unboxes, so the cd_pedido_venda column must hold int
                        // values; any other numeric type throws InvalidCastException.
                        pedido.Carregar((int)drow["cd_pedido_venda"]);

                        // A null gross weight is stored as DBNull, whose ToString() is empty, so
                        // this catches missing weights before Convert.ToDecimal would fail on
                        // them.
                        if (drow["nr_peso_bruto"].ToString() == string.Empty)
                        {
                            // This exception is caught by the outer catch, so the caller gets
                            // "Erro durante a inserção da Montagem de Carga - " followed by this
                            // text.
                            throw new ArgumentException("É necessário informar o Peso Bruto em todos os pedidos de venda.");
                        }

                        totalCarga += Convert.ToDecimal(drow["nr_peso_bruto"]);

                        // PreencherCubagemTotalPedido throws if any product of the order lacks a
                        // dimension, which aborts the whole creation through the outer catch.
                        totalCubagem += PreencherCubagemTotalPedido(pedido);
                    }

                    MontagemCarga.PesoTotal = totalCarga;
                    MontagemCarga.CubagemTotal = totalCubagem;

                    clsTransportadora transportadora = new clsTransportadora();
                    transportadora.Carregar(MontagemCarga.Transportadora);

                    if (transportadora.NumeroCubagemAltura == decimal.MinValue || transportadora.NumeroCubagemComprimento == decimal.MinValue || transportadora.NumeroCubagemLargura == decimal.MinValue)
                    {
                         retorno.Status = false;
                         retorno.Message = "A cubagem precisa estar preenchida no cadastro da transportadora.";

                        return retorno;
                    }


                    // The carrier's capacity is height × length × width; for example, 2 × 5 × 2.5
                    // gives 25, so a load whose orders total 25.1 is rejected.
                    decimal cubagemTransportadora = transportadora.NumeroCubagemAltura * transportadora.NumeroCubagemComprimento * transportadora.NumeroCubagemLargura;

                    if (totalCubagem > cubagemTransportadora)
                    {
                        return new { mensagem = false, result = "a cubagem excedeu o limite descrito no cadastro de transportadora" };
                    }

                    // A CargaMaxima of decimal.MinValue means no weight limit is registered, so
                    // only a registered limit is enforced.
                    if (transportadora.CargaMaxima != decimal.MinValue && totalCarga > transportadora.CargaMaxima)
                    {
                        return new { mensagem = false, result = "o peso excedeu o limite descrito no cadastro de transportadora" };
                    }

                    // .Value cannot fail here because ValidaMontagemDeCarga has already rejected a
                    // null or zero Usuario.
                    MontagemCarga.Inserir((mc?.Usuario).Value);
                    // Reads back the code with all filters at their not-informed values and paging
                    // arguments 1 and 1; which row comes first depends on Pesquisar's ordering,
                    // not on anything done here.
                    DataSet dataset = MontagemCarga.Pesquisar(int.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, int.MinValue, 0, int.MinValue, 1, 1, string.Empty);
                    int cdMontagemCarga = Convert.ToInt32(dataset.Tables[0].Rows[0]["cd_montagem_carga"]);

                    return new { mensagem = true, result = "Montagem de carga incluída com sucesso.", cdMontagemCarga = cdMontagemCarga };
                }
                else
                {
                    return retorno;
                }
            }
            catch (Exception e)
            {
                string msg = "Erro durante a inserção da Montagem de Carga";
                Methods.RegistraExecption(servico, msg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                // Only the message is set here; Status keeps whatever value the Response already
                // had.
                retorno.Message = msg + " - " + e.Message;
            }

            return retorno;
        }

        /// <summary>
        /// Updates an existing load: validates credentials, requires and loads the code, then runs
        /// the same model validation and weight and cubage limits as creation before calling
        /// Alterar. Return shapes match IncluirMontagemCarga, and success echoes the requested
        /// code.
        /// </summary>
        public object AlteraMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc)
        {
            var retorno = new Response();
            try
            {
                // Unlike creation, only Methods.GetConnectionStringEmpresa is used; there is no
                // clsECommerce lookup or empty-parameter check here, and the null-conditional
                // Replace passes null token or CNPJ on to ValidaTokenCNPJ.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token?.Replace("\"", ""), CNPJ?.Replace("\"", ""), configSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    retorno.Status = false;
                    retorno.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return retorno;
                }

                if (mc?.CdMontagemCarga == null)
                {
                    throw new ArgumentException("É necessário informar o código da Montagem de Carga");
                }

                clsMontagemCarga montagemCarga = new clsMontagemCarga();
                montagemCarga.Carregar(mc?.CdMontagemCarga ?? 0);

                // A CodigoMontagem still at int.MinValue after Carregar is treated as not found.
                if (montagemCarga.CodigoMontagem == int.MinValue)
                {
                    return new { mensagem = false, result = "A montagem de Carga informada não existe." };
                }

                // The existence check runs before model validation, so an unknown code is reported
                // even when the rest of the model is invalid.
                if (ValidaMontagemDeCarga(mc, ref retorno))
                {
                    clsMontagemCarga MontagemCarga = BindClsMontagemCarga(mc);

                    decimal totalCarga = 0;
                    decimal totalCubagem = 0;
                    // Unlike creation, an empty gross weight is not checked first;
                    // Convert.ToDecimal on DBNull throws and the request ends in the outer catch.
                    foreach (DataRow drow in MontagemCarga.PedidoVenda.Rows)
                    {
                        clsPedidoVenda pedido = new clsPedidoVenda();
                        pedido.Carregar((int)drow["cd_pedido_venda"]);

                        totalCarga += Convert.ToDecimal(drow["nr_peso_bruto"]);

                        totalCubagem += PreencherCubagemTotalPedido(pedido);
                    }

                    MontagemCarga.PesoTotal = totalCarga;
                    MontagemCarga.CubagemTotal = totalCubagem;

                    clsTransportadora transportadora = new clsTransportadora();
                    transportadora.Carregar(MontagemCarga.Transportadora);

                    if (transportadora.NumeroCubagemAltura == decimal.MinValue || transportadora.NumeroCubagemComprimento == decimal.MinValue || transportadora.NumeroCubagemLargura == decimal.MinValue)
                    {
                        retorno.Status = false;
                        retorno.Message = "A cubagem precisa estar preenchida no cadastro da transportadora.";
						return retorno;
                    }


                    decimal cubagemTransportadora = transportadora.NumeroCubagemAltura * transportadora.NumeroCubagemComprimento * transportadora.NumeroCubagemLargura;

                    if (totalCubagem > cubagemTransportadora)
                    {
                        return new { mensagem = false, result = "a cubagem excedeu o limite descrito no cadastro de transportadora" };
                    }

                    if (transportadora.CargaMaxima != decimal.MinValue && totalCarga > transportadora.CargaMaxima)
                    {
                        return new { mensagem = false, result = "o peso excedeu o limite descrito no cadastro de transportadora" };
                    }

                    MontagemCarga.Alterar((mc?.Usuario).Value);

                    return new { mensagem = true, result = "Montagem de Carga alterada com sucesso", cdMontagemCarga = mc?.CdMontagemCarga };
                }
                return retorno;
            }
            catch (Exception e)
            {
                string msg = "Erro durante a alteração da Montagem de Carga";
                Methods.RegistraExecption(servico, msg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                retorno.Message = msg + " - " + e.Message;
            }

            return retorno;
        }

        /// <summary>
        /// Lists orders awaiting transport, one page at a time, and enriches each with customer,
        /// address, cubage and truck-restriction data. Success returns { success, message, result
        /// }; an empty page returns a Response with Status false.
        /// </summary>
        public object ConsultaPedidosMontagemCarga(int cdEmpresa, string CNPJ, string token, bool PedidoFaturado, int pageNumber, int pageSize, string strSortExpression)
        {
            var retorno = new Response();

            #region Validações

            if (string.IsNullOrEmpty(token))
            {
                retorno.Status = false;
                retorno.Message = "Token não informado";
                return retorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                retorno.Status = false;
                retorno.Message = "CNPJ não informado";
                return retorno;
            }

            if (cdEmpresa == int.MinValue)
            {
                retorno.Status = false;
                retorno.Message = "Código da Empresa não informado";
                return retorno;
            }

            try
            {
                clsECommerce cmmrc = new clsECommerce();
                DataTable dtbCmmrc = cmmrc.PesquisarStringConexao(cdEmpresa);
                if (dtbCmmrc.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbCmmrc.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, servico, string.Empty, string.Empty, ex.Message, string.Empty);

                retorno.Status = false;
                retorno.Message = ex.Message;
                return retorno;
            }

            // These reassignments run after the empty checks, so Replace is never called on null
            // here.
            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    retorno.Status = false;
                    retorno.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return retorno;
                }

                #endregion Validações

                clsPedidoVenda pedidoVenda = new clsPedidoVenda();
                // Convert.ToInt32 on the bool gives 1 for true and 0 for false; int.MinValue in
                // the second position is the file's not-informed marker.
                DataTable dtb = pedidoVenda.PesquisaPedidosAguardandoTransporte(Convert.ToInt32(PedidoFaturado), int.MinValue, pageNumber, pageSize, strSortExpression);

                if (dtb.Rows.Count > 0)
                {
                    // Rows are mapped to PedidoMontagemCargaModel before PreencherPedidos, which
                    // needs each item's CdPedidoVenda to load the order.
                    List<PedidoMontagemCargaModel> listaPedidos = Methods.DataTableToList<PedidoMontagemCargaModel>(dtb, true);

                    // PreencherPedidos can throw from PreencherCubagemTotalPedido, which turns the
                    // whole page into an error even if only one order lacks product dimensions.
                    PreencherPedidos(ref listaPedidos);

                    retorno.Status = true;
                    retorno.Message = "Pedidos para montagem de carga encontrados com sucesso.";
                    return new { success = retorno.Status, message = retorno.Message, result = listaPedidos };
                }

                retorno.Status = false;
                retorno.Message = "Pedidos para montagem de carga não encontrados.";
                return retorno;
            }
            catch (Exception e)
            {
                string msg = "Um erro ocorreu durante a busca para Consulta Pedidos Montagem Carga";
                Methods.RegistraExecption(servico, msg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                retorno.Message = msg + " - " + e.Message;
            }

            return retorno;
        }

        /// <summary>
        /// Returns one load by code, rebuilt by BindMontagemCargaModel with recomputed totals and
        /// customer data. Validation follows the same sequence as ConsultaPedidosMontagemCarga.
        /// </summary>
        public object ConsultaMontagemCarga(int cdEmpresa, string CNPJ, string token, int codigoMontagemCarga)
        {
            var retorno = new Response();

            #region Validações

            if (string.IsNullOrEmpty(token))
            {
                retorno.Status = false;
                retorno.Message = "Token não informado";
                return retorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                retorno.Status = false;
                retorno.Message = "CNPJ não informado";
                return retorno;
            }

            if (cdEmpresa == int.MinValue)
            {
                retorno.Status = false;
                retorno.Message = "Código da Empresa não informado";
                return retorno;
            }

            try
            {
                clsECommerce cmmrc = new clsECommerce();
                DataTable dtbCmmrc = cmmrc.PesquisarStringConexao(cdEmpresa);
                if (dtbCmmrc.Rows.Count == 0) throw new Exception("Não existe empresa para o código");

                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbCmmrc.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 2, DateTime.Now, servico, string.Empty, string.Empty, ex.Message, string.Empty);

                retorno.Status = false;
                retorno.Message = ex.Message;
                return retorno;
            }

            CNPJ = CNPJ.Replace("\"", "");
            token = token.Replace("\"", "");

            try
            {
                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    retorno.Status = false;
                    retorno.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return retorno;
                }

                #endregion Validações

                // Only 0 is rejected as not informed; any other value, including a negative one,
                // goes to Carregar and is then judged by the existence check.
                if (codigoMontagemCarga == 0)
                {
                    throw new ArgumentException("É necessário informar o Código da Montagem de Carga");
                }

                clsMontagemCarga montagemCarga = new clsMontagemCarga();
                montagemCarga.Carregar(codigoMontagemCarga);

                if (montagemCarga.CodigoMontagem == int.MinValue)
                {
                    return new { mensagem = false, result = "A montagem de Carga informada não existe." };
                }

                // The load is loaded once for the existence check and again inside
                // BindMontagemCargaModel.
                MontagemCargaModel NovaMontagem = BindMontagemCargaModel(codigoMontagemCarga);

                retorno.Status = true;
                retorno.Message = "Montagem de Carga encontrada com sucesso.";
                return new { success = retorno.Status, message = retorno.Message, result = NovaMontagem };
            }
            catch (Exception e)
            {
                string msg = "Um erro ocorreu durante a busca para Consulta montagem carga";
                Methods.RegistraExecption(servico, msg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                retorno.Message = msg + " - " + e.Message;
            }

            return retorno;
        }

        /// <summary>
        /// Searches loads with optional filters and paging, then rebuilds each hit in full. Always
        /// returns { success, message, result } on success, with success false when the list is
        /// empty.
        /// </summary>
        public object BuscarMontagensCarga(int cdEmpresa, string CNPJ, string token, int pageCount, int pageNumber, MontagemCargaPesquisa mc)
        {
            var retorno = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsConfiguracaoSistema configSistema = new clsConfiguracaoSistema();
                configSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token?.Replace("\"", ""), CNPJ?.Replace("\"", ""), configSistema))
                {
                    objLog.RegistroLogServico("aqRGggxrATGT9w1bqJ5GFat8H7CECZ//", cdEmpresa, "INTEGRACAO", 1, DateTime.Now, servico, string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);

                    retorno.Status = false;
                    retorno.Message = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                    return retorno;
                }

                // A filter of 0 is turned into int.MinValue so that 0 from the client means no
                // filter; a null CdMontagemCarga stays null and becomes int.MinValue at the call
                // below.
                if (mc != null)
                {
                    mc.CdMontagemCarga = mc?.CdMontagemCarga == 0 ? int.MinValue : mc?.CdMontagemCarga;
                    mc.CodigoTransportadora = mc?.CodigoTransportadora == 0 ? int.MinValue : mc?.CodigoTransportadora ?? int.MinValue;
                    mc.CodigoPV = mc?.CodigoPV == 0 ? int.MinValue : mc?.CodigoPV ?? int.MinValue;
                }


                clsMontagemCarga montagemCarga = new clsMontagemCarga();

                // With mc null, every filter falls back to its not-informed value, so the search
                // is limited only by paging.
                DataSet dsMontagemCarga = montagemCarga.Pesquisar(mc?.CdMontagemCarga ?? int.MinValue,
                                                                          mc?.Motorista ?? string.Empty,
                                                                          mc?.Placa ?? string.Empty,
                                                                          mc?.DataEntregaDe ?? DateTime.MinValue,
                                                                          mc?.DataEntregaAte ?? DateTime.MinValue,
                                                                          mc?.DataInclusaoDe ?? DateTime.MinValue,
                                                                          mc?.DataInclusaoAte ?? DateTime.MinValue,
                                                                          mc?.CodigoTransportadora ?? int.MinValue,
                                                                          mc?.IndSituacao != null ? Convert.ToInt32(mc?.IndSituacao.Value) : 0,
                                                                          mc?.CodigoPV ?? int.MinValue,
                                                                          pageCount,
                                                                          pageNumber,
                                                                          null);


                if (dsMontagemCarga.Tables.Count == 0)
                {
                    throw new Exception("Nenhuma tabela foi retornada na seleção de Montagem de Carga");
                }

                DataTable dtMontagemCarga = dsMontagemCarga.Tables[0];

                // The mapped rows are used only for their codes; each one is then reloaded in
                // full, so a page of N loads costs N more Carregar calls plus the per-order loads
                // inside BindMontagemCargaModel.
                List<MontagemCargaModel> listaMontagensCarga = Methods.DataTableToList<MontagemCargaModel>(dtMontagemCarga, true);
                List<MontagemCargaModel> result = new List<MontagemCargaModel>();
                foreach (MontagemCargaModel montagem in listaMontagensCarga)
                {
                    // A row without a code is reloaded with code 0.
                    result.Add(BindMontagemCargaModel(montagem.CdMontagemCarga ?? 0));
                }

                retorno.Status = result.Count > 0 ? true : false;
                retorno.Message = retorno.Status ? "Montagens de Carga localizadas com sucesso!" : "Montagens de Carga não encontradas.";
                return new { success = retorno.Status, message = retorno.Message, result = result };
            }
            catch (Exception ex)
            {
                string msg = "Um erro ocorreu durante a consulta das Montagens de Carga";
                Methods.RegistraExecption(servico, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = msg + " - " + ex.Message;
            }
            return retorno;
        }


        #region Métodos Privados

        /// <summary>
        /// Checks the model in a fixed order and stops at the first failure, writing Status false
        /// and the message into the caller's Response. Returns true only when every check passes.
        /// </summary>
        private bool ValidaMontagemDeCarga(MontagemCargaModel mc, ref Response response)
        {
            if (mc?.DataEntrega == null)
            {
                response.Status = false;
                response.Message = "É necessário informar a 'Data de Entrega' ";
                return false;
            }

            // Comparison is against today's date at midnight, so a delivery today at any hour
            // passes and only earlier days are rejected.
            if (mc?.DataEntrega < DateTime.Now.Date)
            {
                response.Status = false;
                response.Message = "A 'Data de Entrega' não pode ser inferior a data atual ";
                return false;
            }

            // A null mc makes mc?.Usuario null, so a missing model fails here at the latest; the
            // first check already catches it through DataEntrega.
            if (mc?.Usuario == 0 || mc?.Usuario is null)
            {
                response.Status = false;
                response.Message = "É necessário informar o Código do Usuario que está realizando a Operaçao.";
                return false;
            }

            if (mc?.Transportadora?.CodigoTransportadora == 0 || mc?.Transportadora?.CodigoTransportadora == null)
            {
                response.Status = false;
                response.Message = "É necessário informar uma transportadora";
                return false;
            }

            if (string.IsNullOrEmpty(mc?.Placa))
            {
                response.Status = false;
                response.Message = "É necessario informar uma placa";
                return false;
            }

            // PedidosVenda?.Count is null when the list itself is null, so both a missing and an
            // empty list are rejected.
            if (mc?.PedidosVenda?.Count == 0 || mc?.PedidosVenda?.Count == null)
            {
                response.Status = false;
                response.Message = "É necessario informar ao menos um Pedido";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the API model to clsMontagemCarga, replacing each null with that type's
        /// not-informed marker (int.MinValue, decimal.MinValue, DateTime.MinValue, or 0 for
        /// Situacao). BindMontagemCargaModel performs the reverse mapping.
        /// </summary>
        private clsMontagemCarga BindClsMontagemCarga(MontagemCargaModel montagemCarga)
        {
            // An empty or null list yields a DataTable with no columns, but callers reach this
            // only after validation has required at least one order.
            DataTable pedidosVenda = ListToDataTable(montagemCarga.PedidosVenda);

            clsMontagemCarga novaMontagemCarga = new clsMontagemCarga();
            novaMontagemCarga.CodigoMontagem = montagemCarga.CdMontagemCarga ?? int.MinValue;
            novaMontagemCarga.DataEntrega = montagemCarga.DataEntrega ?? DateTime.MinValue;
            novaMontagemCarga.Transportadora = montagemCarga?.Transportadora?.CodigoTransportadora ?? int.MinValue;
            novaMontagemCarga.Recebedor = montagemCarga.Recebedor;
            // Times are stored as text in "yyyy-MM-dd HH:mm:ss"; BindMontagemCargaModel reads them
            // back with DateTime.Parse.
            novaMontagemCarga.HoraChegada = montagemCarga.DataHoraChegada?.ToString("yyyy-MM-dd HH:mm:ss"); 
            novaMontagemCarga.HoraSaida = montagemCarga.DataHoraSaida?.ToString("yyyy-MM-dd HH:mm:ss");  
            novaMontagemCarga.HoraTotal = montagemCarga.HoraTotal;
            novaMontagemCarga.KmChegada = montagemCarga.KmChegada ?? decimal.MinValue;
            novaMontagemCarga.KmRodado = montagemCarga.KmRodado ?? decimal.MinValue;
            novaMontagemCarga.KmSaida = montagemCarga.KmSaida ?? decimal.MinValue;
            novaMontagemCarga.PesoTotal = montagemCarga.PesoTotal ?? decimal.MinValue;
            novaMontagemCarga.CubagemTotal = montagemCarga.CubagemTotal ?? decimal.MinValue;
            novaMontagemCarga.Situacao = montagemCarga.Situacao ?? 0;
            novaMontagemCarga.Placa = montagemCarga.Placa;
            novaMontagemCarga.Motorista = montagemCarga.Motorista;
            novaMontagemCarga.PedidoVenda = pedidosVenda;
            return novaMontagemCarga;
        }

        /// <summary>
        /// Loads a load by code and maps it to the API model, turning the not-informed markers back
        /// into null. It then recomputes weight, cubage and order value from the load's order rows
        /// and adds the carrier limits and each order's customer name and address.
        /// </summary>
        private MontagemCargaModel BindMontagemCargaModel(int codigoMontagemCarga)
        {
            // Obter montagem de carga completa
            clsMontagemCarga montagemCarga = new clsMontagemCarga();
            montagemCarga.Carregar(codigoMontagemCarga);

            // Two views of the same orders are kept: the typed list returned to the client and
            // montagemCarga.PedidoVenda, whose rows are looked up by order code below.
            List<PedidoMontagemCarga> pedidos = Methods.DataTableToList<PedidoMontagemCarga>(montagemCarga.PedidoVenda, true);

            MontagemCargaModel NovaMontagem = new MontagemCargaModel
            {
                CdMontagemCarga = montagemCarga.CodigoMontagem == int.MinValue ? (int?)null : montagemCarga.CodigoMontagem,
                DataInclusao = montagemCarga.DataInclusao == DateTime.MinValue ? (DateTime?)null : montagemCarga.DataInclusao,
                DataEntrega = montagemCarga.DataEntrega == DateTime.MinValue ? (DateTime?)null : montagemCarga.DataEntrega,
                Transportadora = montagemCarga.Transportadora == int.MinValue ? null : new TransportadoraModel(montagemCarga.Transportadora),
                Recebedor = montagemCarga.Recebedor,
                DataHoraChegada = montagemCarga.HoraChegada == null || montagemCarga.HoraChegada == String.Empty ? (DateTime?)null : DateTime.Parse(montagemCarga.HoraChegada),
                DataHoraSaida = montagemCarga.HoraSaida == null || montagemCarga.HoraSaida == String.Empty ? (DateTime?)null : DateTime.Parse(montagemCarga.HoraSaida),
                HoraTotal = montagemCarga.HoraTotal,
                KmChegada = montagemCarga.KmChegada == decimal.MinValue ? (decimal?)null : montagemCarga.KmChegada,
                KmRodado = montagemCarga.KmRodado == decimal.MinValue ? (decimal?)null : montagemCarga.KmRodado,
                KmSaida = montagemCarga.KmSaida == decimal.MinValue ? (decimal?)null : montagemCarga.KmSaida,
                PesoTotal = montagemCarga.PesoTotal == decimal.MinValue ? (decimal?)null : montagemCarga.PesoTotal,
                CubagemTotal = montagemCarga.CubagemTotal == decimal.MinValue ? (decimal?)null : montagemCarga.CubagemTotal,
                Situacao = montagemCarga.Situacao,
                Placa = montagemCarga.Placa,
                Motorista = montagemCarga.Motorista,
                PedidosVenda = pedidos
            };

            decimal pesoTotal = 0;
            decimal totalCubagem = 0;
            decimal totalPedidos = 0;
            // Stored PesoTotal and CubagemTotal from the mapping above are replaced by these
            // recomputed sums.
            foreach (PedidoMontagemCarga pedido in NovaMontagem.PedidosVenda)
            {
                clsPedidoVenda cmmrcPedidoVenda = new clsPedidoVenda();
                // The filter is a DataTable expression built from the numeric code; only the first
                // matching row is used, and an order with no matching row adds nothing to the
                // totals.
                DataRow[] linhas = montagemCarga.PedidoVenda.Select("cd_pedido_venda = " + pedido.CdPedidoVenda);

                if (linhas.Length > 0)
                {
                    DataRow montagemCargaRow = linhas[0];
                    cmmrcPedidoVenda.Carregar((int)montagemCargaRow["cd_pedido_venda"]);

                    pesoTotal += Convert.ToDecimal(montagemCargaRow["nr_peso_bruto"]);
                    totalPedidos += cmmrcPedidoVenda.ValorTotal;

                    // Each order's own cubage is also written back to the order item, so the
                    // client sees per-order and total cubage.
                    decimal cubagemPedido = PreencherCubagemTotalPedido(cmmrcPedidoVenda);

                    pedido.Cubagem = cubagemPedido;
                    totalCubagem += cubagemPedido;
                }
            }

            NovaMontagem.PesoTotal = pesoTotal;
            NovaMontagem.CubagemTotal = totalCubagem;
            NovaMontagem.ValorTotalPedidos = totalPedidos;

            clsTransportadora transportadora = new clsTransportadora();
            transportadora.Carregar(NovaMontagem.Transportadora.CodigoTransportadora ?? 0);

            if (transportadora.NumeroCubagemAltura == decimal.MinValue)
            {
                transportadora.NumeroCubagemAltura = 1;
            }

            if (transportadora.NumeroCubagemLargura == decimal.MinValue)
            {
                transportadora.NumeroCubagemLargura = 1;
            }

            if (transportadora.NumeroCubagemComprimento == decimal.MinValue)
            {
                transportadora.NumeroCubagemComprimento = 1;
            }

            // In this read model a missing weight limit is shown as 0, whereas the create and
            // update paths treat decimal.MinValue as no limit.
            if (transportadora.CargaMaxima == decimal.MinValue)
            {
                transportadora.CargaMaxima = 0;
            }

            NovaMontagem.CargaMaxima = transportadora.CargaMaxima;
            // For example, height 2, width 2.5 and length 5 give a CubagemMaxima of 25.
            NovaMontagem.CubagemMaxima = transportadora.NumeroCubagemAltura * transportadora.NumeroCubagemLargura * transportadora.NumeroCubagemComprimento;

            // Each order is loaded again here, independently of the first loop, to read its
            // customer and delivery address.
            foreach (PedidoMontagemCarga pedido in NovaMontagem.PedidosVenda)
            {
                clsPedidoVenda cmmrcPedidoVenda = new clsPedidoVenda();
                clsEndereco cmmrcEndereco = new clsEndereco();

                cmmrcPedidoVenda.Carregar(pedido.CdPedidoVenda ?? 0);
                cmmrcEndereco.Carregar(cmmrcPedidoVenda.CodigoEnderecoCliente);

                pedido.CdCliente = cmmrcPedidoVenda.CodigoCliente;
                // The trade name is preferred; the legal name is used when the trade name is null,
                // empty or whitespace.
                pedido.NomeCliente = !string.IsNullOrWhiteSpace(cmmrcPedidoVenda.NomeFantasiaCliente)
                    ? cmmrcPedidoVenda.NomeFantasiaCliente
                    : cmmrcPedidoVenda.RazaoSocialCliente;
                pedido.Endereco = cmmrcEndereco.Endereco
                    + ", " + cmmrcEndereco.Numero
                    + " - " + cmmrcEndereco.Bairro
                    + ", " + cmmrcEndereco.Cidade;
                pedido.UF = cmmrcEndereco.UF;
            }

            return NovaMontagem;
        }

        /// <summary>
        /// Builds a DataTable from a list by reflection over T's non-public instance fields, one
        /// column per field, named after the field. Nullable field types become their underlying
        /// type because DataColumn cannot hold Nullable&lt;T&gt;, and null values are stored as
        /// DBNull.
        /// </summary>
        private static DataTable ListToDataTable<T>(List<T> lista)
        {
            DataTable tabela = new DataTable();

            // A null or empty list gives a table with no columns, so code reading named columns
            // from it would fail on column lookup, not on row count.
            if (lista == null || lista.Count == 0)
            {
                return tabela;
            }

            // Only non-public instance fields are read; public fields and properties do not become
            // columns.
            FieldInfo[] campos = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (var field in campos)
            {
                tabela.Columns.Add(field.Name, Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType);
            }

            foreach (T item in lista)
            {
                DataRow linha = tabela.NewRow();

                foreach (var field in campos)
                {
                    // DBNull.Value is required because a DataRow does not accept a plain null.
                    linha[field.Name] = field.GetValue(item) ?? DBNull.Value;
                }

                tabela.Rows.Add(linha);
            }

            return tabela;
        }
        
        /// <summary>
        /// Fills each order on the page with value, date, customer, address, region, cubage and
        /// truck restriction. Items are changed in place, so the ref only matters if the list
        /// itself were replaced.
        /// </summary>
        private void PreencherPedidos(ref List<PedidoMontagemCargaModel> pedidos)
        {
            // The same order and address objects are reused for every item, each reloaded by
            // Carregar at the start of the iteration.
            clsPedidoVenda cmmrcPedidoVenda = new clsPedidoVenda();
            clsEndereco cmmrcEndereco = new clsEndereco();
            foreach (PedidoMontagemCargaModel pedido in pedidos)
            {
                cmmrcPedidoVenda.Carregar(pedido.CdPedidoVenda);
                cmmrcEndereco.Carregar(cmmrcPedidoVenda.CodigoEnderecoCliente);

                pedido.ValorTotal = cmmrcPedidoVenda.ValorTotal;
                pedido.DataInclusao = cmmrcPedidoVenda.DataInclusao;
                pedido.CdCliente = cmmrcPedidoVenda.CodigoCliente;
                pedido.NomeCliente = !string.IsNullOrWhiteSpace(cmmrcPedidoVenda.NomeFantasiaCliente)
                    ? cmmrcPedidoVenda.NomeFantasiaCliente
                    : cmmrcPedidoVenda.RazaoSocialCliente;
                pedido.Endereco = cmmrcEndereco.Endereco
                    + ", " + cmmrcEndereco.Numero
                    + " - " + cmmrcEndereco.Bairro
                    + ", " + cmmrcEndereco.Cidade;
                pedido.UF = cmmrcEndereco.UF;
                pedido.CEP = cmmrcEndereco.CEP;
                // Region is filled with the city name.
                pedido.Regiao = cmmrcEndereco.Cidade;
                pedido.CubagemTotal = PreencherCubagemTotalPedido(cmmrcPedidoVenda);

                // A new client object is created and loaded per order to read RestricaoCaminhao.
                clsCliente cliente = new clsCliente();
                cliente.carregar(cmmrcPedidoVenda.CodigoCliente);
                pedido.RestricaoCaminhao = cliente.RestricaoCaminhao; 
            }
        }

        /// <summary>
        /// Sums height × length × width × quantity over every product line of an order. Products
        /// missing any dimension are collected instead, and if there are any, one exception lists
        /// all of them so every gap is reported at once. An order with no product lines returns 0.
        /// </summary>
        private static decimal PreencherCubagemTotalPedido(clsPedidoVenda objPedido)
        {
            // Percorre os produtos do pedido para ver se possuem os campos preenchidos da cubagem
            List<object> produtosSemCubagem = new List<object>();
            decimal totalCubagem = 0;
            foreach (clsPedidoVendaProduto cmmrcPedidoProduto in objPedido.PedidoVendaProduto)
            {
                clsProduto cmmrcProduto = (clsProduto)cmmrcPedidoProduto.Produto;

                // decimal.MinValue in any dimension marks the product as lacking cubage; the
                // product is skipped for the sum and only listed.
                if (cmmrcProduto.NumeroCubagemAltura == decimal.MinValue || cmmrcProduto.NumeroCubagemComprimento == decimal.MinValue || cmmrcProduto.NumeroCubagemLargura == decimal.MinValue)
                {
                    var objProduto = new 
                    { 
                        Codigo = cmmrcProduto.NumeroCodigoProduto,
                        Nome = cmmrcProduto.NomeProduto
                    };
                    
                    produtosSemCubagem.Add(objProduto);
                }
                else
                {                    
                    // For example, a product of 0.5 × 0.4 × 0.3 = 0.06 with quantity 10 adds 0.6
                    // to the order's cubage.
                    totalCubagem += cmmrcProduto.NumeroCubagemAltura * cmmrcProduto.NumeroCubagemComprimento * cmmrcProduto.NumeroCubagemLargura * cmmrcPedidoProduto.Quantidade;
                }
            }

            // The error text is the product codes and names as indented JSON, which callers' catch
            // blocks pass on inside their error message.
            if (produtosSemCubagem.Count > 0)
            {
                string msg = JsonConvert.SerializeObject(produtosSemCubagem, Formatting.Indented);
                throw new Exception("Existem itens sem cubagem informada:\n" + msg);
            }

            return totalCubagem;
        }

        #endregion Métodos Privados
    }
}
