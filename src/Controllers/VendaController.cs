using egestao.Negocio;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Http;
using System.Xml;
using System.Xml.XPath;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.PedidoVenda;
using WebApi.Models.Produtos;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;
using WebApi.Services.PedidoVenda;

namespace WebApi.Controllers
{
    /// <summary>
    /// Web API controller whose attribute routes are relative to the Api/Venda prefix;
    /// CadastrarPedido, for example, is reached at Api/Venda/Venda.
    /// </summary>
    [RoutePrefix("Api/Venda")]
    public class VendaController : ApiController
    {
        /// <summary>
        /// Service that the model-based endpoints delegate to; created once per controller instance
        /// by the constructor.
        /// </summary>
        private readonly IPedidoVendaService _service;

        /// <summary>
        /// Builds the concrete PedidoVendaService directly, so each controller instance works with
        /// its own service object and nothing is injected.
        /// </summary>
        public VendaController()
        {

            _service = new PedidoVendaService();
        }

        /// <summary>
        /// Order being assembled for CadastrarPedido: DescarregarParametros fills it and
        /// CadastrarPedido inserts it; CadastrarPedido replaces it at the start of every call so a
        /// batch never carries lines or values from a previous order.
        /// </summary>
        egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedido = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
        /// <summary>
        /// Log writer for the legacy routes; each call passes the company code, a numeric level (0
        /// on success, 1 on a token or CNPJ mismatch and 2 on errors in this file), a step
        /// description and either the error text or the created code.
        /// </summary>
        egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();
        /// <summary>
        /// Receivable assembled by DescarregarContaReceber from the order's payments and inserted
        /// by CadastrarPedido only after the order exists and has its code.
        /// </summary>
        clsContaReceber objContaReceber = new clsContaReceber();
        /// <summary>
        /// Set by ValidarCliente when a client with the sent CPF or CNPJ is already stored, or by
        /// CadastrarPedido for company 485; Int32.MinValue means a new client must be inserted.
        /// </summary>
        int codigoClientExistente = Int32.MinValue;
        /// <summary>
        /// Name paired with codigoClientExistente; CadastrarPedido copies it into the request so
        /// the order carries the stored client's name rather than the one sent.
        /// </summary>
        string NomeExistente = string.Empty;
        /// <summary>
        /// Single source for randomDecimal; keeping one instance per controller lets successive
        /// calls in a request draw different values.
        /// </summary>
        Random rand = new Random();

        /// <summary>
        /// Builds a fixed filter of released orders with status FaturadoLiberadoFaturamento,
        /// optionally narrowed to one order code, and pages through the matches; cdPedidoVenda is
        /// optional and is passed on as received, null included, through a new PedidoVendaService
        /// rather than _service.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("consultarPedidosExpedicao")]
        public IHttpActionResult ConsultarPedidosVendaExpedicao([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromUri] int? cdPedidoVenda)
        {
            PedidoVendaModel pedido = new PedidoVendaModel
            {
                Liberado = true,
                IndStatus = egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda.FaturadoLiberadoFaturamento,
                CdPedidoVenda = cdPedidoVenda
            };

            return Ok(new PedidoVendaService().BuscarPedidosVenda(cdEmpresa, pageCount, pageNumber, pedido));
        }


        /// <summary>
        /// Pages through orders using the caller's filter model as sent; pageCount and pageNumber
        /// are forwarded untouched, so their meaning and bounds are defined by the service.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("consultarPedidosVenda")]
        public IHttpActionResult ConsultarPedidosVendaPaginado([FromUri] int cdEmpresa, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] PedidoVendaModel pv)
        {
            var response = _service.BuscarPedidosVenda(cdEmpresa, pageCount, pageNumber, pv);
            return Ok(response);
        }


        /// <summary>
        /// Reads one order by company and order code and returns the service result with HTTP 200.
        /// </summary>
        [AuthFilter]
        [HttpGet]
        [Route("consultarPedidoVenda")]
        public IHttpActionResult ConsultarPedidoVenda([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda)
        {
            var response = _service.BuscarPedidoVenda(cdEmpresa, cdPedidoVenda);
            return Ok(response);
        }


        /// <summary>
        /// Returns the service's indicators for one account executive of the company.
        /// </summary>
        [AuthFilter]
        [HttpGet]
        [Route("consultarIndicadorExecutivoConta")]
        public IHttpActionResult ConsultarIndicadorExecutivoConta([FromUri] int cdEmpresa, [FromUri] int cdExecutivoConta)
        {

            var response = _service.BuscarIndicadorExecutivoConta(cdEmpresa, cdExecutivoConta);
            return Ok(response);
        }


        /// <summary>
        /// Validates the body while ignoring binding errors on the nested client, except for the
        /// addresses collection itself, then inserts through the service; a validation failure
        /// still answers HTTP 200, with only Message set on a Response.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("inserirPedidoVenda")]
        public IHttpActionResult InserirPedidoVenda([FromUri] int cdEmpresa, [FromBody] PedidoVendaModel pv)
        {
            var resp = new WebApi.Models.ResponseAPI.Response();

            // The keys are copied with ToList because removing entries while enumerating
            // ModelState.Keys directly would invalidate the enumerator.
            foreach (var key in ModelState.Keys.ToList())
            {
                // The comparison is case-insensitive. For example, pv.Cliente.Nome contains
                // cliente. and is removed, and pv.cliente.enderecos is kept because it equals the
                // excepted key exactly; pv.cliente.enderecos[0].cep still contains cliente. and
                // differs from that key, so it is removed.
                if (key.ToLowerInvariant().Contains("cliente.") && !(key.ToLowerInvariant().Equals("pv.cliente.enderecos")))
                {
                    ModelState.Remove(key);
                }
            }

            if (ModelState.IsValid)
            {
                var response = _service.InserirPedidoVenda(cdEmpresa, pv);
                return Ok(response);
            }
            else
            {
                // Takes only the first entry that has errors, and only its first error, so the
                // caller sees a single message even when several fields fail.
                var errors = ModelState.Values.Where(v => v.Errors?.Count > 0).FirstOrDefault()?.Errors.FirstOrDefault();
                // Prefers the exception text of a binding failure, then the validation message,
                // then a fixed Portuguese fallback.
                resp.Message = errors.Exception?.Message ?? errors.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(resp);
            }
        }

        /// <summary>
        /// Applies the same client-key filtering and single-error reporting as InserirPedidoVenda,
        /// but forwards to the service's update.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("alterarPedidoVenda")]
        public IHttpActionResult AlterarPedidoVenda([FromUri] int cdEmpresa, [FromBody] PedidoVendaModel pv)
        {
            var resp = new WebApi.Models.ResponseAPI.Response();

            foreach (var key in ModelState.Keys.ToList())
            {
                if (key.ToLowerInvariant().Contains("cliente.") && !(key.ToLowerInvariant().Equals("pv.cliente.enderecos")))
                {
                    ModelState.Remove(key);
                }
            }

            if (ModelState.IsValid)
            {
                var response = _service.AlterarPedidoVenda(cdEmpresa, pv);
                return Ok(response);
            }
            else
            {
                var errors = ModelState.Values.Where(v => v.Errors?.Count > 0).FirstOrDefault()?.Errors.FirstOrDefault();
                resp.Message = errors.Exception?.Message ?? errors.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(resp);
            }

        }

        /// <summary>
        /// Deletes through the service, forwarding cdUsuario with the company and order codes, and
        /// returns the result unchanged.
        /// </summary>
        [AuthFilter]
        [HttpDelete]
        [Route("ExcluirPedido")]
        public IHttpActionResult ApagarPedidoVenda([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda, [FromUri] int cdUsuario)
        {
            var response = _service.ApagarPedidoVenda(cdEmpresa, cdPedidoVenda, cdUsuario);
            return Ok(response);
        }


        /// <summary>
        /// A missing body is replaced by an empty ProdutoModel, so the service always receives a
        /// non-null filter together with the client type.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("consultarTabelaPrecos")]
        public IHttpActionResult ConsultarTabelaPrecos([FromUri] int cdEmpresa, [FromUri] int cdTipoCliente, [FromBody] ProdutoModel p)
        {
            var response = _service.BuscarTabelaPreco(cdEmpresa, cdTipoCliente, (p ?? new ProdutoModel()));
            return Ok(response);
        }


        /// <summary>
        /// Returns a fixed-shape indicator payload for the year 2022 with one entry per month;
        /// every monetary value and the order count come from randomDecimal, so each call gives
        /// different figures.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("consultarIndicadores")]
        public IHttpActionResult ConsultarIndicadores([FromUri] int cdEmpresa)
        {
            var response = new
            {
                status = true,
                message = "Indicadores retornados",
                ticketMedio = new List<object>
                {
                    new
                    {
                        // Enumerable.Range(1, 12) yields months 1 through 12; quantidadePedidoMes
                        // converts a random decimal with Convert.ToInt32, which rounds halves to
                        // the even neighbour, so 512.5 becomes 512.
                        ano = 2022,
                        valoresMeses = Enumerable.Range(1, 12).Select(mes=> new
                        {
                            mes = mes,
                            valorTicketTotalMes = randomDecimal(),
                            valorTicketPedidoMes = randomDecimal(),
                            valorTicketClienteMes = randomDecimal(),
                            quantidadePedidoMes = Convert.ToInt32(randomDecimal()),
                            valorTicketReceitaLiquidaMes = randomDecimal(),
                        }).ToList()
                    }
                }
            };
            return Ok(response);
        }


        /// <summary>
        /// NextDouble returns a value in [0, 1), so the product lies in [0, 1000) before rounding
        /// to two decimals; a value such as 999.996 rounds up to 1000.00, so results span 0.00 to
        /// 1000.00, and decimal Math.Round sends midpoints to the even digit.
        /// </summary>
        private decimal randomDecimal()
        {
            return Math.Round(Convert.ToDecimal(rand.NextDouble() * 1000), 2);
        }


        /// <summary>
        /// Returns the service's status for one order of the company.
        /// </summary>
        [AuthFilter]
        [HttpGet]
        [Route("StatusPedidoVenda")]
        public IHttpActionResult ConsultarStatusPedidoVenda([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda)
        {
            var response = _service.ConsultarStatusPedido(cdEmpresa, cdPedidoVenda);
            return Ok(response);
        }

        /// <summary>
        /// Validates the XML upload model and hands it to the service for the given order; invalid
        /// input is reported like the other model-based endpoints, as HTTP 200 with Message set.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("EnviarXML")]
        public IHttpActionResult EnviarNfeSaida([FromUri] int cdEmpresa, [FromUri] int cdPedidoVenda, [FromBody] EnvioXmlModel m)
        {
            var resp = new WebApi.Models.ResponseAPI.Response();
            if (ModelState.IsValid)
            {
                var response = _service.EnviarXml(cdEmpresa, cdPedidoVenda, m);
                return Ok(response);
            }
            else
            {
                var errors = ModelState.Values.Where(v => v.Errors?.Count > 0).FirstOrDefault()?.Errors.FirstOrDefault();
                resp.Message = errors.Exception?.Message ?? errors.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(resp);
            }
        }
        // Obtendo as extensões permitidas.

        [AuthFilter]
        [HttpGet]
        [Route("ExtensoesEtiqueta")]
        public IHttpActionResult ConsultarExtensoesEtiqueta()
        {
            // Returns the allowed label file extensions from the service; the call carries no
            // company or user argument.
            var response = _service.ConsultarExtensoesEtiqueta();
            return Ok(response);
        }

        /// <summary>
        /// Validates the label upload model and sends it to the service; unlike EnviarXML, only the
        /// company code comes from the query and everything else travels in the body model.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("EnviarEtiqueta")]
        public IHttpActionResult EnviarEtiquetaPedidoVenda([FromUri] int cdEmpresa, [FromBody] EnvioEtiquetaPedidoVenda m)
        {
            var resp = new WebApi.Models.ResponseAPI.Response();
            if (ModelState.IsValid)
            {
                var response = _service.EnviarEtiqueta(cdEmpresa, m);
                return Ok(response);
            }
            else
            {
                var errors = ModelState.Values.Where(v => v.Errors?.Count > 0).FirstOrDefault()?.Errors.FirstOrDefault();
                resp.Message = errors.Exception?.Message ?? errors.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(resp);
            }
        }




        /// <summary>
        /// Renders an order's PDF through the report page and mails it to a fixed recipient. The
        /// steps must run in this order: the session connection string is set, the system
        /// configuration is loaded (its company folder is passed to the report), the order and its
        /// contact are loaded, and the integration user's permissions are stored in the session
        /// before the report is generated. Every outcome sets CodigoRetorno 0, success included,
        /// except a missing contact or e-mail, which gives -1, so callers must read
        /// MensagemRetorno.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("EnvioPedidoVenda")]
        public ClasseRetorno EnvioPedidoVenda(int codigopedido, int codigoEmpresa)
        {
            ClasseRetorno classeretorno = new ClasseRetorno();
            // Int32.MinValue is the only value treated as not supplied; any other integer, zero
            // included, goes on to the lookup.
            if (codigoEmpresa == Int32.MinValue)
            {
                // Argument checks like this one return without logging; only failures caught by
                // the try blocks below are written to the service log.
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código da Empresa não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }


            try
            {
                egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
                // Looks up the company's database by its code; no row means an unknown company,
                // which is turned into an exception so the catch below logs it and returns its
                // text.
                DataTable dtbBancoEmpresa = objECommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtbBancoEmpresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                // Only ds_banco of the first row is used; it is stored in the session under
                // v_connectionstring before any other business object is created in this method.
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbBancoEmpresa.Rows[0]["ds_banco"]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }


            // Loaded in its own try so a configuration failure gets its own log entry before the
            // order is touched.
            egestao.Negocio.clsConfiguracaoSistema objConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
            try
            {
                objConfiguracaoSistema.Carregar();
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            try
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
                objPedidoVenda.Carregar(codigopedido);

                egestao.Negocio.clsPessoa objPessoaEmailCliente = new egestao.Negocio.clsPessoa();
                // An order whose CodigoPessoa is Int32.MinValue ends the call with -1 before
                // anything is rendered or sent.
                if (objPedidoVenda.CodigoPessoa == Int32.MinValue)
                {
                    classeretorno.CodigoRetorno = -1;
                    classeretorno.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";
                    return classeretorno;
                }
                objPessoaEmailCliente.Carregar(objPedidoVenda.CodigoPessoa);
                // Only an exactly empty e-mail is refused; the address found here is not a
                // recipient in this route, which mails a fixed address.
                if (objPessoaEmailCliente.email == string.Empty)
                {
                    classeretorno.CodigoRetorno = -1;
                    classeretorno.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";
                    return classeretorno;
                }




                // The integration account is identified by a fixed e-mail set on its Pessoa before
                // Login; the second table of the returned DataSet is read below.
                egestao.Negocio.clsUsuario objUsuario = new egestao.Negocio.clsUsuario();

                objUsuario.Pessoa.email = "usuario.integracao@empresa.example";
                // Pequisando se o usuario e a senha correspondem a algum usuario da base de dados
                DataSet Conjunto = objUsuario.Login();
                // Column 0 of each row becomes the key and column 1 the value; Contains is checked
                // before Add, which would otherwise throw on a repeated key, so the first value
                // wins. Example: rows (5, 1), (5, 2) and (7, 3) give {5: 1, 7: 3}.
                HybridDictionary Dicionario = new HybridDictionary();
                // Carregar o dicionario de perfil e funcoes na sessao
                for (int i = 0; i <= Conjunto.Tables[1].Rows.Count - 1; i++)
                {
                    if (!Dicionario.Contains(Convert.ToInt32(Conjunto.Tables[1].Rows[i][0])))
                    {
                        Dicionario.Add(Convert.ToInt32(Conjunto.Tables[1].Rows[i][0]), Convert.ToInt32(Conjunto.Tables[1].Rows[i][1]));
                    }
                }
                // The dictionary and the company code are placed in the session before
                // geraPedidoVenda runs, so they are already set when the report is generated.
                HttpContext.Current.Session["v_sessao_usuario_logado_perfil_funcoes"] = Dicionario;
                HttpContext.Current.Session["v_admin_empresa_codigo"] = codigoEmpresa;

                egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe objPedido = new egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe();
                var strCaminho = string.Empty;
                // Spaces are stripped from the configured company folder, e.g. Minha Empresa
                // becomes MinhaEmpresa; the returned string is then used as the attachment's file
                // path.
                strCaminho = objPedido.geraPedidoVenda(codigopedido, codigoEmpresa, objConfiguracaoSistema.PastaEmpresa.Replace(" ", ""), "TERCEIRISTA", true);

                System.Configuration.AppSettingsReader objSettingsReader = new AppSettingsReader();
                string strTexto = string.Empty;
                egestao.Ipadraopagina ipadraopagina = new egestao.Ipadraopagina();

                strTexto = "Olá ";
                // Hours 19 to 23 get the evening greeting, 14 to 18 the afternoon one and 0 to 13
                // the morning one; at 18:59 Hour is 18, which fails the first test and passes the
                // second.
                if (DateTime.Now.Hour > 18 && DateTime.Now.Hour <= 23)
                {
                    strTexto += "Boa Noite!";
                }
                else if (DateTime.Now.Hour > 13)
                {
                    strTexto += "Boa Tarde!";
                }
                else
                {
                    strTexto += "Bom dia!";
                }
                strTexto += " ";
                strTexto += "Segue pedido de venda";

                MailMessage objMensagem = new MailMessage();
                // Attachment opens the file at the report path; the MailMessage only holds that
                // attachment until it is passed to EnvioEmail.
                objMensagem.Attachments.Add(new Attachment(strCaminho));

                // The subject carries the order code; sender and recipient are fixed strings, so
                // the client's e-mail loaded above serves only as the guard.
                ipadraopagina.EnvioEmail("aviso@empresa.example", "Pedido de venda: " + codigopedido.ToString(), strTexto, "pedidos@destinatario.example", objMensagem.Attachments[0]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            // Success uses CodigoRetorno 0 like the failures do; only the message tells them
            // apart.
            classeretorno.CodigoRetorno = 0;
            classeretorno.MensagemRetorno = "e-mail enviado com sucesso.";
            classeretorno.ValorRetorno = string.Empty;
            return classeretorno;
        }

        /// <summary>
        /// Asks the remote integration SOAP service to produce the order PDF and mails it to the
        /// client's stored e-mail and to the address supplied by the caller. Company, order and
        /// e-mail are checked first, then the session connection string and configuration are
        /// prepared, then the order and its contact are loaded. The final catch and the success
        /// answer prefix their messages with 1. - and 2. - respectively, which separates those two
        /// outcomes.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("EnvioPedidoVendaPDF")]
        public ClasseRetorno EnvioPedidoVendaPDF(int codigopedido, int codigoEmpresa, string email)
        {

            ClasseRetorno classeretorno = new ClasseRetorno();
            // The SOAP client is created before validation but is called only inside the last try.
            integracao.eGestaoIntegracaoEcommerceSoapClient mIntegracao = new integracao.eGestaoIntegracaoEcommerceSoapClient();
            string caminhoretorno = string.Empty;
            if (codigoEmpresa == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código da Empresa não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            if (codigopedido == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código de pedido de venda não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            // Only the empty string is refused; a null email passes and the recipient string built
            // below then ends with the separator.
            if (email == string.Empty)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "email do usuário não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }


            try
            {
                egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
                DataTable dtbBancoEmpresa = objECommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtbBancoEmpresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbBancoEmpresa.Rows[0]["ds_banco"]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }


            egestao.Negocio.clsConfiguracaoSistema objConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
            try
            {
                objConfiguracaoSistema.Carregar();
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            try
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
                objPedidoVenda.Carregar(codigopedido);

                egestao.Negocio.clsPessoa objPessoaEmailCliente = new egestao.Negocio.clsPessoa();
                if (objPedidoVenda.CodigoPessoa == Int32.MinValue)
                {
                    classeretorno.CodigoRetorno = -1;
                    classeretorno.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";
                    return classeretorno;
                }
                objPessoaEmailCliente.Carregar(objPedidoVenda.CodigoPessoa);
                if (objPessoaEmailCliente.email == string.Empty)
                {
                    classeretorno.CodigoRetorno = -1;
                    classeretorno.MensagemRetorno = "e-mail não encontrado para disparar o pedido de venda";
                    return classeretorno;
                }

                // The SOAP call receives the service key, order, company and the caller's e-mail,
                // and returns the path of the generated file, which is attached below.
                caminhoretorno = mIntegracao.IntegracaoPDF(@"PDF_SERVICE_KEY_PLACEHOLDER", codigopedido, codigoEmpresa, email);

                string strTexto = string.Empty;
                egestao.Ipadraopagina ipadraopagina = new egestao.Ipadraopagina();

                strTexto = "Olá ";
                if (DateTime.Now.Hour > 18 && DateTime.Now.Hour <= 23)
                {
                    strTexto += "Boa Noite!";
                }
                else if (DateTime.Now.Hour > 13)
                {
                    strTexto += "Boa Tarde!";
                }
                else
                {
                    // Only the morning branch appends three line breaks after the greeting; the
                    // other two continue on the same line.
                    strTexto = strTexto + "Bom dia!" + Environment.NewLine + Environment.NewLine + Environment.NewLine;
                }
                strTexto += " ";
                // The order code comes from the loaded order rather than the parameter, and the
                // purchase-order text follows it directly when OrdemCompra is not empty, e.g.
                // order 120 with OrdemCompra OC-7 gives Segue pedido de venda 120Ordem de
                // compra:OC-7.
                strTexto = strTexto + "Segue pedido de venda " + objPedidoVenda.CodigoPedidoVenda.ToString() + (objPedidoVenda.OrdemCompra != string.Empty ? "Ordem de compra:" + objPedidoVenda.OrdemCompra : "") + Environment.NewLine + Environment.NewLine + Environment.NewLine;


                MailMessage objMensagem = new MailMessage();
                objMensagem.Attachments.Add(new Attachment(caminhoretorno));

                // The two recipients are joined with a semicolon, the client's stored address
                // first and then the caller's; splitting the list is left to EnvioEmail.
                ipadraopagina.EnvioEmail("aviso@empresa.example", "Pedido de venda: " + codigopedido.ToString(), strTexto, objPessoaEmailCliente.email + ";" + email, objMensagem.Attachments[0]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "1. - " + ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            classeretorno.CodigoRetorno = 0;
            classeretorno.MensagemRetorno = "2. - e-mail enviado com sucesso.";
            classeretorno.ValorRetorno = string.Empty;
            return classeretorno;
        }


        /// <summary>
        /// Requests the order PDF from the SOAP service and returns a web URL for it in
        /// ValorRetorno instead of mailing it. Unlike the other PDF routes it neither looks up the
        /// company's connection string nor loads the configuration; it depends only on the SOAP
        /// service and the two application settings read below. It shares its route and verb with
        /// the two-argument overload that follows.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("RetornoPedidoVendaPDF")]
        public ClasseRetorno RetornoPedidoVendaPDF(int codigopedido, int codigoEmpresa, string email)
        {

            ClasseRetorno classeretorno = new ClasseRetorno();
            integracao.eGestaoIntegracaoEcommerceSoapClient mIntegracao = new integracao.eGestaoIntegracaoEcommerceSoapClient();
            string caminhoretorno = string.Empty;
            if (codigoEmpresa == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código da Empresa não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            if (codigopedido == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código de peido de venda não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            if (email == string.Empty)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "email do usuário não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }

            // Stays empty unless the try completes; on success it is returned as the URL.
            string caminhoCompleto = string.Empty;

            try
            {
                // No session connection is prepared in this overload before the SOAP call.
                caminhoretorno = mIntegracao.IntegracaoPDF(@"PDF_SERVICE_KEY_PLACEHOLDER", codigopedido, codigoEmpresa, email);

                System.Configuration.AppSettingsReader objSettingsReader = new AppSettingsReader();
                // Both keys must exist in appSettings; GetValue throws otherwise, and the catch
                // returns that text as the message.
                string strCaminhoDaAplicaca = objSettingsReader.GetValue("ApplicationPath", typeof(string)).ToString();
                string strCaminhoFisico = objSettingsReader.GetValue("egestao.caminho.fisico", typeof(string)).ToString();
                // The URL is built in steps: the application path is lowercased with every
                // occurrence of integracao removed, dados/sistema is appended, then the file path
                // is lowercased, stripped of the configured physical root, its backslashes turned
                // into slashes and two fixed install prefixes removed. Example with root
                // c:\apps\sys and file C:\Apps\Sys\pedidos\p1.pdf: the path becomes
                // \pedidos\p1.pdf and then /pedidos/p1.pdf, appended after dados/sistema, with the
                // whole result in lowercase.
                caminhoCompleto = strCaminhoDaAplicaca.ToLower().Replace("integracao", "") + "dados/sistema" + caminhoretorno.ToLower().Replace(strCaminhoFisico.ToLower(), "").Replace("\\", "/").Replace(@"c:/inetpub/wwwroot/e-gestao/dados/sistema", "").Replace(@"c:\inetpub\wwwroot\e-gestao\dados\sistema", "");

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            classeretorno.CodigoRetorno = 0;
            classeretorno.MensagemRetorno = "PDF gerado com sucesso";
            classeretorno.ValorRetorno = caminhoCompleto;
            return classeretorno;
        }




        /// <summary>
        /// Prepares the company session and configuration, asks the SOAP service for the PDF under
        /// a fixed integration e-mail, logs the integration user in and also runs the local report
        /// generator, then returns a URL built from the SOAP service's path. The local report's
        /// path is overwritten by that URL, and no client e-mail check is made in this overload.
        /// </summary>
        [AuthFilter]
        [HttpPost]
        [Route("RetornoPedidoVendaPDF")]
        public ClasseRetorno RetornoPedidoVendaPDF(int codigopedido, int codigoEmpresa)
        {

            ClasseRetorno classeretorno = new ClasseRetorno();
            integracao.eGestaoIntegracaoEcommerceSoapClient mIntegracao = new integracao.eGestaoIntegracaoEcommerceSoapClient();
            string caminhoretorno = string.Empty;
            if (codigoEmpresa == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código da Empresa não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }



            try
            {
                egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
                DataTable dtbBancoEmpresa = objECommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtbBancoEmpresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbBancoEmpresa.Rows[0]["ds_banco"]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }


            egestao.Negocio.clsConfiguracaoSistema objConfiguracaoSistema = new egestao.Negocio.clsConfiguracaoSistema();
            string strCaminho = string.Empty;
            try
            {
                objConfiguracaoSistema.Carregar();
                // The SOAP call comes before the login and report steps, so a SOAP failure stops
                // the method before the session permissions are written.
                caminhoretorno = mIntegracao.IntegracaoPDF(@"PDF_SERVICE_KEY_PLACEHOLDER", codigopedido, codigoEmpresa, "usuario.integracao@empresa.example");

                egestao.Negocio.clsUsuario objUsuario = new egestao.Negocio.clsUsuario();

                objUsuario.Pessoa.email = "usuario.integracao@empresa.example";
                // Pequisando se o usuario e a senha correspondem a algum usuario da base de dados
                DataSet Conjunto = objUsuario.Login();
                HybridDictionary Dicionario = new HybridDictionary();
                // Carregar o dicionario de perfil e funcoes na sessao
                for (int i = 0; i <= Conjunto.Tables[1].Rows.Count - 1; i++)
                {
                    if (!Dicionario.Contains(Convert.ToInt32(Conjunto.Tables[1].Rows[i][0])))
                    {
                        Dicionario.Add(Convert.ToInt32(Conjunto.Tables[1].Rows[i][0]), Convert.ToInt32(Conjunto.Tables[1].Rows[i][1]));
                    }
                }
                HttpContext.Current.Session["v_sessao_usuario_logado_perfil_funcoes"] = Dicionario;
                HttpContext.Current.Session["v_admin_empresa_codigo"] = codigoEmpresa;

                egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe objPedido = new egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe();
                // The report's returned path lands in strCaminho and is replaced a few lines
                // below, so it is not what the caller receives.
                strCaminho = objPedido.geraPedidoVenda(codigopedido, codigoEmpresa, objConfiguracaoSistema.PastaEmpresa.Replace(" ", ""), "TERCEIRISTA", true);

                System.Configuration.AppSettingsReader objSettingsReader = new AppSettingsReader();
                string strCaminhoDaAplicaca = objSettingsReader.GetValue("ApplicationPath", typeof(string)).ToString();
                string strCaminhoFisico = objSettingsReader.GetValue("egestao.caminho.fisico", typeof(string)).ToString();
                // The same URL derivation as the three-argument overload, applied to the SOAP
                // path.
                strCaminho = strCaminhoDaAplicaca.ToLower().Replace("integracao", "") + "dados/sistema" + caminhoretorno.ToLower().Replace(strCaminhoFisico.ToLower(), "").Replace("\\", "/").Replace(@"c:/inetpub/wwwroot/e-gestao/dados/sistema", "").Replace(@"c:\inetpub\wwwroot\e-gestao\dados\sistema", "");
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Geracao de pedido de venda em PDF.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            classeretorno.CodigoRetorno = 0;
            classeretorno.MensagemRetorno = "PDF gerado com sucesso";
            classeretorno.ValorRetorno = strCaminho;
            return classeretorno;
        }




        /// <summary>
        /// Creates one sales order from an integration payload. It carries no AuthFilter; access is
        /// decided by comparing token and CNPJ with the company's loaded configuration. Sequence:
        /// reset shared state, check arguments, set the session connection string, check
        /// credentials, validate the client (or take it from the request for company 485), validate
        /// products, insert the client when new, then insert the order and its receivable. Success
        /// returns CodigoRetorno 1 with the new order code in ValorRetorno; every failure returns
        /// 0.
        /// </summary>
        [HttpPost]
        [Route("Venda")]
        public ClasseRetorno CadastrarPedido(VendaModel pedido, string CNPJ, string token, int codigoEmpresa)
        {
            // cada pedido (também os do lote) começa sem o pedido, a conta e o cliente do anterior
            objPedido = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
            objContaReceber = new clsContaReceber();
            codigoClientExistente = Int32.MinValue;
            NomeExistente = string.Empty;


            ClasseRetorno classeretorno = new ClasseRetorno();
            // IsNullOrEmpty refuses both null and empty token or CNPJ before any lookup is made.
            if (String.IsNullOrEmpty(token))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Token não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "CNPJ não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }

            if (codigoEmpresa == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código da Empresa não informado";
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }


            try
            {
                egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
                DataTable dtbBancoEmpresa = objECommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtbBancoEmpresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbBancoEmpresa.Rows[0]["ds_banco"]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }

            try
            {
                // Loaded after the session connection string is set; its token and CNPJ are the
                // reference values for this company.
                egestao.Negocio.clsConfiguracaoSistema objCS = new egestao.Negocio.clsConfiguracaoSistema();
                objCS.Carregar();
                // The token has only double quotes removed and is then compared exactly. The CNPJ
                // has dots, dashes and slashes removed on both sides and quotes on the sent side,
                // so 12.345.678/0001-95 and the quoted 12345678000195 compare equal. Either
                // mismatch refuses the request with a level-1 log entry.
                if (objCS.TokenIntegracaoAPIeGestao != (token.Replace("\"", "")) || (objCS.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != (CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    classeretorno.CodigoRetorno = 0;
                    classeretorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    classeretorno.ValorRetorno = string.Empty;
                    return classeretorno;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }

            try
            {
                // Receives the new client's code only when a client is inserted below.
                int codigoRetornado = Int32.MinValue;
                string response = string.Empty;
                // For company 485 the client check and lookup are skipped and the request's
                // CodigoCliente and Nome are taken as the existing client; if that CodigoCliente
                // is Int32.MinValue, the insert branch below runs with the request's data as sent.
                // Every other company goes through ValidarCliente, which may also find the client
                // by document.
                if (codigoEmpresa != 485)
                {
                    // ValidarCliente normalises document and address fields of DadosCliente in
                    // place and sets codigoClientExistente when the document is already
                    // registered; a non-empty result is the error message.
                    response = ValidarCliente(pedido.DadosCliente);
                    if (response != string.Empty)
                    {
                        objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido - validando cliente.", string.Empty, string.Empty, response, string.Empty);
                        classeretorno.CodigoRetorno = 0;
                        classeretorno.MensagemRetorno = response;
                        classeretorno.ValorRetorno = string.Empty;
                        classeretorno.ValorRetornoComplementar = string.Empty;
                        return classeretorno;
                    }
                }
                else
                {
                    codigoClientExistente = pedido.DadosCliente.CodigoCliente;
                    NomeExistente = pedido.DadosCliente.Nome;
                }

                // validando os dados do pedido
                response = ValidaPedido(pedido);
                if (response != string.Empty)
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, response, string.Empty);
                    classeretorno.CodigoRetorno = 0;
                    classeretorno.MensagemRetorno = response;
                    classeretorno.ValorRetorno = string.Empty;
                    classeretorno.ValorRetornoComplementar = string.Empty;
                    return classeretorno;
                }
                // CADASTRANDO O CLIENTE
                egestao.Negocio.clsCliente objCliente = new egestao.Negocio.clsCliente();
                // Int32.MinValue means no stored client was found, so one is built from the
                // request and inserted as user 1; its new code is written back to DadosCliente,
                // where DescarregarParametros and DescarregarContaReceber read it.
                if (codigoClientExistente == Int32.MinValue)
                {
                    DescarregarCliente(objCliente, pedido.DadosCliente);
                    try
                    {
                        objCliente.CodigoUsuario = 1;
                        codigoRetornado = objCliente.Inserir();
                        pedido.DadosCliente.CodigoCliente = codigoRetornado;
                    }
                    catch (Exception ex)
                    {
                        objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Cliente.", string.Empty, string.Empty, ex.Message, string.Empty);
                        classeretorno.CodigoRetorno = 0;
                        classeretorno.MensagemRetorno = "Falha cadastrando cliente: " + ex.Message;
                        // ValorRetorno -1 marks a client insert failure; no other failure in this
                        // method sets it.
                        classeretorno.ValorRetorno = "-1";
                        return classeretorno;
                    }

                }
                else
                {
                    // An existing client keeps its stored name, which overrides the name sent.
                    pedido.DadosCliente.CodigoCliente = codigoClientExistente;
                    pedido.DadosCliente.Nome = NomeExistente;
                }
                //  CADASTRANDO PEDIDO
                DescarregarParametros(pedido);

                int CodigoRetornado = 0;
                // Inserir returns the new order code; it is stored on the request before
                // DescarregarContaReceber runs because the receivable's document number and order
                // link are built from it.
                CodigoRetornado = objPedido.Inserir(1);
                pedido.CodigoPedido = CodigoRetornado;

                //CADASTRANDO O CONTAS A RECEBER
                DescarregarContaReceber(pedido);
                // The receivable is inserted after the order, with user 1 like the other inserts
                // here.
                objContaReceber.Inserir(1);

                // Success is logged at level 0 with the order code as the last argument.
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, string.Empty, CodigoRetornado.ToString());
                classeretorno.CodigoRetorno = 1;
                classeretorno.MensagemRetorno = "Pedido cadastrado com sucesso! Código: " + CodigoRetornado;
                classeretorno.ValorRetorno = CodigoRetornado.ToString();
                return classeretorno;

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
        }

        /// <summary>
        /// Runs CadastrarPedido for each payload in list order with the same credentials and
        /// company, collecting one ClasseRetorno per item; a failed item does not stop the rest,
        /// and every item repeats the connection lookup and credential check on its own.
        /// </summary>
        [HttpPost]
        [Route("Venda/Lote")]
        public List<ClasseRetorno> CadastrarPedidoEmLote(List<VendaModel> Pedidos, string CNPJ, string token, int codigoEmpresa)
        {

            // This first instance is replaced on the first iteration; an empty list returns an
            // empty result.
            ClasseRetorno classeretorno = new ClasseRetorno();
            List<ClasseRetorno> ListaRetorno = new List<ClasseRetorno>();
            foreach (var pedido in Pedidos)
            {
                classeretorno = CadastrarPedido(pedido, CNPJ, token, codigoEmpresa);
                ListaRetorno.Add(classeretorno);
            }
            return ListaRetorno;
        }
        /// <summary>
        /// Reads an order back into a VendaModel after the same argument, connection and credential
        /// checks as CadastrarPedido. Errors are reported on the returned model through
        /// CodigoRetorno 0 and MensagemRetorno, and a loaded order gets CodigoRetorno 1. Only the
        /// client identity, the dates, one payment carrying the order total and the product lines
        /// are filled.
        /// </summary>
        [HttpGet]
        [Route("Venda/{codigoPedido}")]
        public VendaModel ConsultarPedido(int codigoPedido, string CNPJ, string token, int codigoEmpresa)
        {
            VendaModel pedido = new VendaModel();
            if (String.IsNullOrEmpty(token))
            {
                pedido.CodigoRetorno = 0;
                pedido.MensagemRetorno = "Token não informado";
                return pedido;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                pedido.CodigoRetorno = 0;
                pedido.MensagemRetorno = "CNPJ não informado";
                return pedido;
            }

            if (codigoEmpresa == Int32.MinValue)
            {
                pedido.CodigoRetorno = 0;
                pedido.MensagemRetorno = "Código da Empresa não informado";
                return pedido;
            }


            try
            {
                egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
                DataTable dtbBancoEmpresa = objECommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtbBancoEmpresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbBancoEmpresa.Rows[0]["ds_banco"]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, ex.Message, string.Empty);
                pedido.CodigoRetorno = 0;
                pedido.MensagemRetorno = ex.Message;
                return pedido;
            }

            try
            {
                egestao.Negocio.clsConfiguracaoSistema objCS = new egestao.Negocio.clsConfiguracaoSistema();
                objCS.Carregar();
                if (objCS.TokenIntegracaoAPIeGestao != (token.Replace("\"", "")) || (objCS.NumeroCnpj.Replace(".", "").Replace("-", "").Replace("/", "") != (CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\"", ""))))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    pedido.CodigoRetorno = 0;
                    pedido.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    return pedido;
                }
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, ex.Message, string.Empty);
                pedido.CodigoRetorno = 0;
                pedido.MensagemRetorno = ex.Message;
                return pedido;
            }
            try
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
                // Carregar receives the route's codigoPedido; the company is given only by the
                // session entry set above.
                objPedidoVenda.Carregar(codigoPedido);
                pedido.CodigoPedido = objPedidoVenda.CodigoPedidoVenda;
                // Cpf and CNPJ come from the order's own fields and Nome from the client company
                // name stored on the order.
                pedido.DadosCliente = new ClienteModel { CodigoCliente = objPedidoVenda.CodigoCliente, Nome = objPedidoVenda.RazaoSocialCliente, Cpf = objPedidoVenda.CpfPv, CNPJ = objPedidoVenda.CnpjPv };
                pedido.DataEmissao = objPedidoVenda.DataInclusao;
                pedido.DataPrevistaEntrega = objPedidoVenda.DataEntrega;
                // The payment list always has exactly one entry holding the order total, whatever
                // payments the order was created with.
                pedido.DadosPagamento = new List<PagamentoModel> { new PagamentoModel { ValorTotal = objPedidoVenda.ValorTotal } };
                pedido.DadosProduto = new List<ProdutosModel>();
                foreach (egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto objPedidoDetalhe in objPedidoVenda.PedidoVendaProduto)
                {
                    // DescarregarParametros stores ValorAdicional as a negative number, so
                    // Math.Abs returns the discount as sent: a discount of 5 is stored as -5 and
                    // read back as 5.
                    pedido.DadosProduto.Add(new ProdutosModel(objPedidoDetalhe.Produto.NumeroCodigoProduto, objPedidoDetalhe.Produto.NomeProduto, objPedidoDetalhe.Quantidade, objPedidoDetalhe.ValorUnitario, Math.Abs(objPedidoDetalhe.ValorAdicional), objPedidoDetalhe.Brinde));
                }
                // MensagemRetorno is left unset on success.
                pedido.CodigoRetorno = 1;
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 0, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, string.Empty, codigoPedido.ToString());
                return pedido;
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Consulta de Pedido por Código.", string.Empty, string.Empty, ex.Message, string.Empty);
                pedido.CodigoRetorno = 0;
                pedido.MensagemRetorno = ex.Message;
                return pedido;
            }
        }
        /// <summary>
        /// Sends an authorised electronic invoice to the Mercado Livre shipment given by
        /// ShippmentID. After argument, connection and credential checks it loads the invoice,
        /// wraps its XML and protocol response into an nfeProc document and posts it with the
        /// seller's bearer token. CodigoRetorno is 1 only when the HTTP response is successful;
        /// once the request has been made, the response body is returned in ValorRetorno either
        /// way.
        /// </summary>
        [HttpGet]
        public ClasseRetorno EnviaNfeMLB(string tokenMLB, string codigoNotaFiscal, string ShippmentID, string CNPJ, string token, int codigoEmpresa)
        {
            ClasseRetorno classeretorno = new ClasseRetorno();
            // ValorRetornoComplementar starts empty, so every answer carries it.
            classeretorno.ValorRetornoComplementar = string.Empty;
            egestao.Negocio.clsNotaFiscalEletronica nfe = new egestao.Negocio.clsNotaFiscalEletronica();
            string retorno_bling = string.Empty;
            if (String.IsNullOrEmpty(token))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Token da Api não informado";
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }
            if (String.IsNullOrEmpty(CNPJ))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "CNPJ não informado";
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }

            if (codigoEmpresa == Int32.MinValue)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Código da Empresa não informado";
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }
            if (String.IsNullOrEmpty(tokenMLB))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Token do MLB não informado";
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }
            if (String.IsNullOrEmpty(codigoNotaFiscal))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "codigoNotaFiscal não informado";
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }
            if (String.IsNullOrEmpty(ShippmentID))
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "ShippmentID não informado";
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }
            // Quotes are stripped from the CNPJ once here, before it reaches ValidaTokenCNPJ; the
            // token loses its quotes at that call.
            CNPJ = CNPJ.Replace("\"", "");
            string retornoXml = string.Empty;
            try
            {
                egestao.Negocio.clsECommerce objECommerce = new egestao.Negocio.clsECommerce();
                DataTable dtbBancoEmpresa = objECommerce.PesquisarStringConexao(codigoEmpresa);
                if (dtbBancoEmpresa.Rows.Count == 0)
                {
                    throw new Exception("Não existe empresa para o código");
                }
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtbBancoEmpresa.Rows[0]["ds_banco"]);

            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 2, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, ex.Message, string.Empty);
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                return classeretorno;
            }
            // Stays false unless the POST completes; it is checked after the try.
            bool sucessoNfe = false;
            try
            {
                egestao.Negocio.clsConfiguracaoSistema objCS = new egestao.Negocio.clsConfiguracaoSistema();
                objCS.Carregar();
                // Methods.ValidaTokenCNPJ makes the credential decision against the loaded
                // configuration; false refuses the request.
                if (!Methods.ValidaTokenCNPJ(token.Replace("\"", ""), CNPJ, objCS))
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresa, "INTEGRACAO", 1, DateTime.Now, "Cadastro de Pedido.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", string.Empty);
                    classeretorno.CodigoRetorno = 0;
                    classeretorno.MensagemRetorno = "Conjunto de informações – Código da empresa / Token / CNPJ inválidos";
                    classeretorno.ValorRetorno = string.Empty;
                    return classeretorno;
                }
                // geração do xml
                nfe.Carregar(codigoEmpresa, Convert.ToInt32(codigoNotaFiscal));
                // The invoice was loaded just above by company and numeric code; a non-numeric
                // codigoNotaFiscal makes Convert.ToInt32 throw, and the catch returns that text as
                // the message.
                XmlDocument doctoXmlGerado = new XmlDocument();


                // nfe.Xml must be well-formed XML, since LoadXml throws otherwise.
                doctoXmlGerado.LoadXml(nfe.Xml);
                string versaoXmlGerado = "";

                XPathNavigator objNavigatorGerado = doctoXmlGerado.CreateNavigator();
                // The NFe elements live in the portalfiscal namespace, so the nfe prefix must be
                // mapped for the XPath query to find them.
                XmlNamespaceManager objManagerGerado = new System.Xml.XmlNamespaceManager(objNavigatorGerado.NameTable);
                objManagerGerado.AddNamespace("nfe", "http://www.portalfiscal.inf.br/nfe");
                XPathNodeIterator objIteratorGerado = objNavigatorGerado.Select("//nfe:NFe/nfe:infNFe", objManagerGerado);
                objIteratorGerado.MoveNext();
                // The versao attribute of the first infNFe found is reused for both nfeProc and
                // protNFe below.
                versaoXmlGerado = objIteratorGerado.Current.GetAttribute("versao", "");
                // Builds nfeProc by concatenation: a declaration and the nfeProc start tag, then
                // the invoice XML with its own declaration removed (only that exact spelling with
                // utf-8 and no space before the closing mark is matched), then protNFe wrapping
                // XmlResposta and the closing tags. With versao 4.00, both nfeProc and protNFe
                // carry versao 4.00.
                retornoXml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><nfeProc versao=\"" + versaoXmlGerado + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\" >" + nfe.Xml.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "") + "<protNFe versao=\"" + versaoXmlGerado + "\" xmlns=\"http://www.portalfiscal.inf.br/nfe\" >" + nfe.XmlResposta + "</protNFe></nfeProc>";

                // The base URL comes from the url.mercadolivre setting, followed by the shipment
                // ID and a fixed siteId of MLB.
                var rest_nfe = new RestClient(ConfigurationManager.AppSettings["url.mercadolivre"] + "/shipments/" + ShippmentID + "/invoice_data/?siteId=MLB");
                rest_nfe.Timeout = -1;

                var request_nfe = new RestRequest(Method.POST);
                request_nfe.AddHeader("Authorization", "Bearer " + tokenMLB);
                // The content type is sent under both header spellings, and the body is the
                // nfeProc string as application/xml.
                request_nfe.AddHeader("ContentType", "application/xml");
                request_nfe.AddHeader("Content-Type", "application/xml");
                request_nfe.AddParameter("application/xml", retornoXml, ParameterType.RequestBody);
                IRestResponse response_nfe = rest_nfe.Execute(request_nfe);

                retorno_bling = response_nfe.Content;
                // RestSharp reports transport failures through the response rather than by
                // throwing, so they also leave IsSuccessful false and lead to the failure answer
                // below.
                sucessoNfe = response_nfe.IsSuccessful;


            }
            catch (Exception ex)
            {
                // Unlike the earlier catches, this one returns the error without writing a log
                // entry.
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = ex.Message;
                classeretorno.ValorRetorno = string.Empty;
                classeretorno.ValorRetornoComplementar = string.Empty;
                return classeretorno;
            }

            if (!sucessoNfe)
            {
                classeretorno.CodigoRetorno = 0;
                classeretorno.MensagemRetorno = "Requisição executada incorretamente";
                // The remote body is returned on failure as well, so its error text reaches the
                // caller.
                classeretorno.ValorRetorno = retorno_bling;
                return classeretorno;
            }


            classeretorno.CodigoRetorno = 1;
            classeretorno.MensagemRetorno = "Requisição executada com sucesso";
            classeretorno.ValorRetorno = retorno_bling;

            return classeretorno;
        }
        /// <summary>
        /// Copies the request into objPedido: defaults replace fields left at Int32.MinValue, the
        /// client's first address, first contact person and that person's first phone are looked
        /// up, product lines are built, and the payment type and total are derived. It throws with
        /// the CPF in the message when the address, person or phone is missing, and
        /// CadastrarPedido's outer catch returns that text.
        /// </summary>
        private void DescarregarParametros(VendaModel pedido)
        {
            // Int32.MinValue marks an omitted field: billing condition 15, user 1, cost centre 41
            // and account executive 15 are used in that case.
            objPedido.CodigoCondicaoFaturamento = pedido.CodigoCondicacaoFaturamento == Int32.MinValue ? 15 : pedido.CodigoCondicacaoFaturamento;
            objPedido.CodigoUsuario = pedido.CodigoUsuario == Int32.MinValue ? 1 : pedido.CodigoUsuario;
            // Dollar mode and initial status are fixed casts of 1 on their enums, and all three
            // release flags start false.
            objPedido.DolarFaturamento = (egestao.Negocio.clsPedidoVenda.eDolar)1;
            objPedido.CodigoCentroCustoPdv = pedido.CentroCusto == Int32.MinValue ? 41 : pedido.CentroCusto;
            // Set from the request first; the payment block at the end either keeps this value or
            // derives it from the payments.
            objPedido.CodigoTipoDocumento = pedido.CodigoFormaPagamento;
            objPedido.Ecommerce = 0;
            objPedido.LiberadoFinanceiro = false;
            objPedido.LiberadoComercial = false;
            objPedido.Liberado = false;
            objPedido.CodigoCliente = pedido.DadosCliente.CodigoCliente;
            objPedido.RazaoSocialCliente = pedido.DadosCliente.Nome;
            objPedido.NomeFantasiaCliente = pedido.DadosCliente.Nome;
            objPedido.CodigoExecutivoConta = pedido.CodigoExecutivoConta == Int32.MinValue ? 15 : pedido.CodigoExecutivoConta;
            objPedido.StatusPedidoVenda = (egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda)1;
            objPedido.DataEntrega = pedido.DataPrevistaEntrega;
            objPedido.Feira = pedido.Feira;
            // pesquisando o endereco
            egestao.Negocio.clsEndereco objEndereco = new egestao.Negocio.clsEndereco();
            // Only the first address row is used; its cd_endereco becomes the order's client
            // address.
            DataTable TabelaEndereco = objEndereco.Pesquisar(objPedido.CodigoCliente);
            if (TabelaEndereco.Rows.Count > 0)
            {
                objPedido.CodigoEnderecoCliente = Convert.ToInt32(TabelaEndereco.Rows[0]["cd_endereco"]);
            }
            else
            {
                throw new Exception("Endereço do cliente não encontrado, por favor, verifique o cadastro, CPF: " + pedido.DadosCliente.Cpf);
            }
            // pesquisando o pessoa do endereco
            egestao.Negocio.clsPessoa objPessoa = new egestao.Negocio.clsPessoa();
            // Searches the client's persons with the other filters at Int32.MinValue; the first
            // row's cd_pessoa becomes the order contact and is the person whose phone is read
            // next.
            DataTable dtbPessoasCliente = objPessoa.PesquisarPorCargo(Int32.MinValue, objPedido.CodigoCliente, Int32.MinValue);
            if (dtbPessoasCliente.Rows.Count > 0)
            {
                objPedido.CodigoPessoa = Convert.ToInt32(dtbPessoasCliente.Rows[0]["cd_pessoa"]);
            }
            else
            {
                throw new Exception("Pessoa/contato do cliente não encontrado, por favor, verifique o cadastro, CPF: " + pedido.DadosCliente.Cpf);
            }
            // pesquisando o telefone do do endereco
            egestao.Negocio.clsTelefone objTelefone = new egestao.Negocio.clsTelefone();
            // The phone search uses the same first person chosen above.
            DataTable TabelaTelefone = objTelefone.Pesquisar(Convert.ToInt32(dtbPessoasCliente.Rows[0]["cd_pessoa"]));
            if (TabelaTelefone.Rows.Count > 0)
            {
                objPedido.CodigoTelefone = Convert.ToInt32(TabelaTelefone.Rows[0]["cd_telefone"]);
            }
            else
            {
                throw new Exception("Telefone da pessoa/contato do cliente não encontrado, por favor, verifique o cadastro, CPF: " + pedido.DadosCliente.Cpf);
            }



            // Replaces any earlier lines, so the order holds exactly one line per requested
            // product, in request order.
            objPedido.PedidoVendaProduto = new System.Collections.ArrayList();
            foreach (var produto in pedido.DadosProduto)
            {
                egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto objPedidoDetalhe = new egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto();
                // Copies objPedido's current order code; the order has not been inserted yet at
                // this point.
                objPedidoDetalhe.CodigoPedidoVenda = objPedido.CodigoPedidoVenda;

                egestao.Negocio.Segmento.Terceirista.clsProduto objTabelaProduto = new egestao.Negocio.Segmento.Terceirista.clsProduto();
                // Finds the product by its code and takes cd_produto of the first row for both the
                // product and the kit code; ValidaPedido has already refused codes with no rows.
                DataTable dtbTabelaProdudo = objTabelaProduto.Pesquisar(produto.CodigoProduto.ToString(), null, null, decimal.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, true, 0, false, 10, 1, string.Empty, Int32.MinValue, string.Empty, false).Tables[0];
                objPedidoDetalhe.Produto.CodigoProduto = Convert.ToInt32(dtbTabelaProdudo.Rows[0]["cd_produto"]);
                objPedidoDetalhe.CodigoProdutoKit = Convert.ToInt32(dtbTabelaProdudo.Rows[0]["cd_produto"]);
                objPedidoDetalhe.Brinde = produto.ProdutoBonificado;
                objPedidoDetalhe.Produto.NumeroCodigoProduto = produto.CodigoProduto.ToString();
                objPedidoDetalhe.Produto.NomeProduto = produto.DescricaoProduto;

                objPedidoDetalhe.Quantidade = produto.Quantidade;
                // Discounts are stored as negative additional values whatever sign is sent: 5 and
                // -5 both become -5.
                objPedidoDetalhe.ValorAdicional = -Math.Abs(produto.DescontoProduto);
                objPedidoDetalhe.ValorUnitario = produto.PrecoUnitario;
                // The line value is price times quantity before discount, e.g. 10.50 times 3 gives
                // 31.50.
                objPedidoDetalhe.ValorProduto = produto.PrecoUnitario * produto.Quantidade;
                objPedidoDetalhe.Brinde = produto.ProdutoBonificado;
                objPedido.PedidoVendaProduto.Add(objPedidoDetalhe);
            }
            // With no payment form in the request, the payments decide the total, delivery date
            // and document type. The total is the sum of all payments, recomputed on each pass;
            // the delivery date falls back to the first payment's due date; the document type ends
            // as that of the last payment with a mapped type, since each mapped case overwrites it
            // and the default leaves it. Example: a credit-card payment then a boleto gives type
            // 6.
            if (pedido.CodigoFormaPagamento == Int32.MinValue)
            {
                foreach (var pagto in pedido.DadosPagamento)
                {
                    objPedido.ValorTotal = pedido.DadosPagamento.Sum(x => x.ValorTotal);
                    if (objPedido.DataEntrega == DateTime.MinValue)
                    {
                        objPedido.DataEntrega = pagto.DataVencimento;
                    }

                    switch (pagto.TipoDeDocumento)
                    {
                        case WebApi.Models.PagamentoModel.TipoDocumento.CartaoCredito:
                            objPedido.CodigoTipoDocumento = 11;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.CartaoDebito:
                            objPedido.CodigoTipoDocumento = 10;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.Transferencia:
                            objPedido.CodigoTipoDocumento = 3;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.Cheque:
                            objPedido.CodigoTipoDocumento = 7;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.Dinheiro:
                            objPedido.CodigoTipoDocumento = 14;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.Boleto:
                            objPedido.CodigoTipoDocumento = 6;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.PagSeguro:
                            objPedido.CodigoTipoDocumento = 15;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.PayPal:
                            objPedido.CodigoTipoDocumento = 17;
                            break;
                        case WebApi.Models.PagamentoModel.TipoDocumento.OutroGateway:
                            objPedido.CodigoTipoDocumento = 15;
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // An explicit payment form takes precedence over the payment list, and ValorTotal
                // is then not set in this method.
                objPedido.CodigoTipoDocumento = pedido.CodigoFormaPagamento;
            }

        }

        //Método privado para validar os dados da entrada
        private string ValidaPedido(VendaModel pedidoParam)
        {
            // Each product must be found by the catalogue search and have a positive unit price
            // and quantity; the first failing product ends the check with its message. An empty
            // product list returns the no-product message because ehProduto stays false.
            DataSet dtsProduto;

            egestao.Negocio.Segmento.Terceirista.clsProduto objProduto = new egestao.Negocio.Segmento.Terceirista.clsProduto();

            string strRetorno = string.Empty;
            bool ehProduto = false;

            foreach (var produto in pedidoParam.DadosProduto)
            {
                // No tables at all, or a first table with no rows, both mean the code was not
                // found.
                dtsProduto = objProduto.Pesquisar(produto.CodigoProduto.ToString(), string.Empty, string.Empty, decimal.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, true, 0, false, 10, 1, string.Empty, Int32.MinValue, Int32.MinValue);
                if (dtsProduto.Tables.Count == 0)
                {
                    strRetorno = "Produto informado não encontrado, codigo: " + produto.CodigoProduto;
                    return strRetorno;
                }
                if (dtsProduto.Tables[0].Rows.Count == 0)
                {
                    strRetorno = "Produto informado não encontrado, codigo: " + produto.CodigoProduto;
                    return strRetorno;
                }
                ehProduto = true;
                // validando os produtos.
                if (produto.PrecoUnitario <= 0)
                {
                    strRetorno = "Valor deve ser maior que zero, codigo: " + produto.CodigoProduto;
                    return strRetorno;
                }
                if (produto.Quantidade <= 0)
                {
                    strRetorno = "Quantidade do produto deve ser maior que zero (0), produto: " + produto.CodigoProduto;
                    return strRetorno;
                }

            }
            if (!ehProduto)
            {
                strRetorno = "Não encontrado nenhum produto no pedido. Favor informar ao menos 1 produto";
                return strRetorno;
            }
            return "";
        }

        /// <summary>
        /// Fills the single objContaReceber from the payments: header fields are rewritten on every
        /// pass, so the last payment's authorisation, TID and NSU remain, the total is the sum of
        /// all payments, and each payment adds one installment. Example: payments of 100 and 50
        /// give ValorTotal 150 and two installments of 100 and 50, both numbered 1/1.
        /// CadastrarPedido must have set pedido.CodigoPedido first; an empty payment list adds no
        /// installment.
        /// </summary>
        private void DescarregarContaReceber(VendaModel pedido)
        {
            foreach (var pagto in pedido.DadosPagamento)
            {
                objContaReceber.CodigoAutorizacao = pagto.CodigoAutorizacao;
                objContaReceber.TID = pagto.CodigoTid;
                objContaReceber.NSU = pagto.Nsu;
                objContaReceber.ValorTotal = pedido.DadosPagamento.Sum(x => x.ValorTotal);
                objContaReceber.CodigoCliente = pedido.DadosCliente.CodigoCliente;
                // Defaults for omitted values are ledger account 9243 and cost centre 3, whereas
                // the order itself uses 41 as its cost-centre default.
                objContaReceber.CodigoContaContabil = pedido.ContaContabil == Int32.MinValue ? 9243 : pedido.ContaContabil;
                objContaReceber.CentroCusto = pedido.CentroCusto == Int32.MinValue ? 3 : pedido.CentroCusto;
                // The ?? operator reacts only to null, so an empty CodigoPedidoEcommerce is kept
                // as the document number, while null gives PV followed by the order code, e.g.
                // PV1234.
                objContaReceber.NumeroDocumento = pedido.CodigoPedidoEcommerce ?? "PV" + pedido.CodigoPedido.ToString();
                // Missing dates fall back to the current payment's due date.
                objContaReceber.DataEmissao = pedido.DataEmissao == DateTime.MinValue ? pagto.DataVencimento : pedido.DataEmissao;
                objContaReceber.DataDespesa = pedido.DataCompetencia == DateTime.MinValue ? pagto.DataVencimento : pedido.DataCompetencia;
                objContaReceber.Observacao = "Título incluído pela API de integração";
                objContaReceber.PedidoVenda = pedido.CodigoPedido;

                // This switch writes the order's document type, not the receivable's, using the
                // same mapping as DescarregarParametros; the installment's own type is set below.
                switch (pagto.TipoDeDocumento)
                {
                    case WebApi.Models.PagamentoModel.TipoDocumento.CartaoCredito:
                        objPedido.CodigoTipoDocumento = 11;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.CartaoDebito:
                        objPedido.CodigoTipoDocumento = 10;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.Transferencia:
                        objPedido.CodigoTipoDocumento = 3;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.Cheque:
                        objPedido.CodigoTipoDocumento = 7;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.Dinheiro:
                        objPedido.CodigoTipoDocumento = 14;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.Boleto:
                        objPedido.CodigoTipoDocumento = 6;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.PagSeguro:
                        objPedido.CodigoTipoDocumento = 15;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.PayPal:
                        objPedido.CodigoTipoDocumento = 17;
                        break;
                    case WebApi.Models.PagamentoModel.TipoDocumento.OutroGateway:
                        objPedido.CodigoTipoDocumento = 15;
                        break;
                    default:
                        break;
                }
                egestao.Negocio.clsContaReceberVencimento objVencimento = new egestao.Negocio.clsContaReceberVencimento();
                objVencimento.DataParcela = pagto.DataVencimento;
                // Each payment becomes its own single installment.
                objVencimento.NumeroParcela = "1/1";
                objVencimento.ValorParcela = pagto.ValorTotal;
                objVencimento.Recebido = false;
                objVencimento.DocumentoRecebido = false;
                objVencimento.SequencialBaixaTitulo = 1;
                // The configuration is loaded on each pass to read the default bank used when the
                // request omits CodigoBanco.
                egestao.Negocio.clsConfiguracaoSistema objConfiguracao = new egestao.Negocio.clsConfiguracaoSistema();
                objConfiguracao.Carregar();
                int configCodigoBanco = Int32.MinValue;
                configCodigoBanco = objConfiguracao.Banco;
                objVencimento.CodigoBanco = pedido.CodigoBanco == Int32.MinValue ? configCodigoBanco : pedido.CodigoBanco;
                // The installment's document type is the request's payment form, or 15 when
                // omitted; the payment's own type does not affect it.
                objVencimento.CodigoTipoDocumento = pedido.CodigoFormaPagamento == Int32.MinValue ? 15 : pedido.CodigoFormaPagamento;
                objContaReceber.ContaReceberVencimento.Add(objVencimento);
            }
        }

        /// <summary>
        /// Fills a new clsCliente from the request with fixed registration defaults, a single
        /// default account executive, a billing address holding every contact person with one phone
        /// each, and a delivery address when a delivery number is given. Nothing is inserted here;
        /// CadastrarPedido calls Inserir afterwards.
        /// </summary>
        private void DescarregarCliente(egestao.Negocio.clsCliente objCliente, WebApi.Models.ClienteModel cliente)
        {
            DataTable tabelaExecutivo = new DataTable();
            // The executive table needs these three columns for the single default row, executive
            // 19 with zero commission.
            tabelaExecutivo.Columns.Add("cd_executivo_conta", typeof(int));
            tabelaExecutivo.Columns.Add("ds_nome_executivo_conta", typeof(string));
            tabelaExecutivo.Columns.Add("nr_perc_comissao", typeof(decimal));
            //executivo de conta padrão
            DataRow linha = tabelaExecutivo.NewRow();
            linha["cd_executivo_conta"] = 19;
            linha["ds_nome_executivo_conta"] = "Ana Souza";
            linha["nr_perc_comissao"] = 0;
            tabelaExecutivo.Rows.Add(linha);

            objCliente.ExecutivosConta = tabelaExecutivo;

            //aba principal
            objCliente.CodigoUsuario = 1;
            objCliente.IndTipo = 0;
            objCliente.NomeFantasia = cliente.Nome;
            objCliente.RazaoSocial = cliente.Nome;
            // Both registrations are fixed to ISENTO, and the flags below register every client
            // created through this API as an exempt end consumer.
            objCliente.InscricaoEstadual = "ISENTO";
            objCliente.InscricaoMunicipal = "ISENTO";

            if (!string.IsNullOrEmpty(cliente.Cpf))
            {
                // CPF and CNPJ lose only dots and dashes here; on the validated path
                // ValidarCliente has already removed the CNPJ slash and spaces.
                objCliente.CPF = cliente.Cpf.Replace(".", "").Replace("-", "");
            }
            if (!string.IsNullOrEmpty(cliente.CNPJ))
            {
                objCliente.CNPJ = cliente.CNPJ.Replace(".", "").Replace("-", "");
            }

            objCliente.CondicaoFaturamento = 15;
            objCliente.TipoCliente = 67;
            // DataEmpresa is stamped with the server's local time at creation.
            objCliente.DataEmpresa = DateTime.Now;
            objCliente.ModeloApuracaoFiscal = egestao.Negocio.clsCliente.ApuracaoFiscal.Consumidor;
            objCliente.CodigoPais = 1058;
            objCliente.TipoAtividade = 1;
            objCliente.UtilizaEstoqueTerceirista = false;
            objCliente.GeraBoletoBancario = false;
            objCliente.PreFaturamento = true;
            objCliente.UtilizaControleB2B = false;
            objCliente.Bloqueado = false;
            objCliente.TomadorServico = true;
            objCliente.RetemISS = false;
            objCliente.NaoContribuinteICMSST = true;
            objCliente.CodigoRegiao = 1;
            objCliente.Indexado = 0;
            objCliente.TipoDolar = 0;
            objCliente.Terceirista = false;
            objCliente.IsentoIPI = false;
            objCliente.CreditoVerificado = false;
            objCliente.CreditoAprovado = false;
            objCliente.Laudo = false;
            objCliente.Retencao = false;
            objCliente.Puxada = false;
            objCliente.TipoFrete = true;
            objCliente.IsentoICMS = true;
            objCliente.VendaConsumo = true;
            objCliente.FaturamentoMesSubsequente = false;
            objCliente.NaoContribuinteICMS = true;
            objCliente.Ativo = true;
            objCliente.EfetuaDescontoSTeIPI = false;
            objCliente.EnviaProtesto = false;
            objCliente.IsentoPisCofins = true;
            objCliente.ApresentaImpostoRecolhidoSubstituicaoNFe = false;
            objCliente.CodigoRegiao = 1;



            // ENDEREÇO PRINCIPAL (COBRANÇA)
            egestao.Negocio.clsEndereco objEndereco = new egestao.Negocio.clsEndereco();
            objEndereco.Bairro = cliente.Bairro;
            // Cep must be non-null or Replace throws; on the validated path ValidarCliente refuses
            // an empty CEP before this runs.
            objEndereco.CEP = cliente.Cep.Replace("-", "");
            objEndereco.Cidade = cliente.Cidade;
            objEndereco.Complemento = cliente.Complemento;
            objEndereco.Endereco = cliente.Endereco;
            objEndereco.Numero = cliente.NumeroEndereco;
            objEndereco.UF = cliente.Uf;
            // The billing address is type 2 and the delivery address below is type 4.
            objEndereco.TipoEndereco = 2;


            //PESSOAS DO ENDEREÇO PRINCIPAL
            objEndereco.Pessoas = new ArrayList();

            // Every contact goes under the billing address with cargo 82 and a single phone of
            // type 3 with DDI 55.
            foreach (var ctt in cliente.DadosPessoa)
            {
                egestao.Negocio.clsPessoa objPessoa = new egestao.Negocio.clsPessoa();
                egestao.Negocio.clsTelefone objTelefone = new egestao.Negocio.clsTelefone();
                objPessoa.Telefones = new ArrayList();

                objPessoa.Nome = ctt.Nome;
                // Dots and dashes are removed from the contact's CPF; a null CPF stays null
                // because of the ?. operator.
                objPessoa.CPF = ctt.Cpf?.Replace(".", "").Replace("-", "");
                objPessoa.email = ctt.Email;
                objPessoa.Cargo = 82;


                objTelefone.Telefone = ctt.Telefone;
                objTelefone.TipoTelefone = 3;
                objTelefone.DDI = 55;
                objTelefone.DDD = ctt.DDD;
                objPessoa.Telefones.Add(objTelefone);
                objEndereco.Pessoas.Add(objPessoa);
            }
            // The billing address is always the first entry of Endereco.
            objCliente.Endereco = new ArrayList();
            objCliente.Endereco.Add(objEndereco);

            // ENDEREÇO DE ENTREGA
            if (!string.IsNullOrEmpty(cliente.NumeroEnderecoEntrega))
            {
                // The delivery address is added whenever NumeroEnderecoEntrega is filled, and its
                // CepEntrega must then be non-null for Replace.
                egestao.Negocio.clsEndereco objEnderecoEntrega = new egestao.Negocio.clsEndereco();
                objEnderecoEntrega.Bairro = cliente.BairroEntrega;
                objEnderecoEntrega.CEP = cliente.CepEntrega.Replace("-", "");
                objEnderecoEntrega.Cidade = cliente.CidadeEntrega;
                objEnderecoEntrega.Complemento = cliente.ComplementoEntrega;
                objEnderecoEntrega.Endereco = cliente.EnderecoEntrega;
                objEnderecoEntrega.Numero = cliente.NumeroEnderecoEntrega;
                objEnderecoEntrega.UF = cliente.UfEntrega;
                objEnderecoEntrega.TipoEndereco = 4;
                objCliente.Endereco.Add(objEnderecoEntrega);
            }

        }


        /// <summary>
        /// Checks a CNPJ by its two mod-11 check digits. The input is stripped of dots, dashes,
        /// commas and slashes, must then be exactly 14 digits and not a single repeated digit, and
        /// the digits recomputed from the first 12 and then the first 13 must equal the last two.
        /// </summary>
        private static bool ValidaCNPJ(string strCNPJ)
        {
            bool bRetorno = true;
            int iMod = 0;
            if (strCNPJ == null)
            {
                bRetorno = false;
                return bRetorno;
            }
            strCNPJ = strCNPJ.Replace(".", "");
            strCNPJ = strCNPJ.Replace("-", "");
            strCNPJ = strCNPJ.Replace(",", "");
            strCNPJ = strCNPJ.Replace("/", "");
            // Strings made of one repeated digit, such as fourteen 1s, are refused here before the
            // arithmetic runs; a null input was already refused above.
            if ((!Regex.Match(strCNPJ, "^\\d{14}$").Success) || (strCNPJ == ReplicateString(14, "0")) || (strCNPJ == ReplicateString(14, "1")) || (strCNPJ == ReplicateString(14, "2")) || (strCNPJ == ReplicateString(14, "3")) || (strCNPJ == ReplicateString(14, "4")) || (strCNPJ == ReplicateString(14, "5")) || (strCNPJ == ReplicateString(14, "6")) || (strCNPJ == ReplicateString(14, "7")) || (strCNPJ == ReplicateString(14, "8")) || (strCNPJ == ReplicateString(14, "9")))
            {
                bRetorno = false;
                return bRetorno;
            }
            short[] pesos;
            int iSum;
            short[] digitos = StringToShortArray(strCNPJ);

            // For the first check digit, ArrayProduto multiplies the first 12 digits by these
            // weights, since it stops at the shorter array.
            pesos = new short[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            iSum = ArrayProduto(digitos, pesos);
            // The digit is 11 minus (sum mod 11), with 10 and 11 turned into 0. Example: a sum of
            // 295 leaves remainder 9 and gives digit 2; a sum of 100 leaves remainder 1, 11 minus
            // 1 is 10, so the digit is 0.
            iMod = 11 - (iSum % 11);
            if ((iMod == 10) || (iMod == 11))
            {
                iMod = 0;
            }
            // The computed digit overwrites position 12, so the second pass weights it as one of
            // the first 13 digits.
            digitos[12] = Convert.ToInt16(iMod);

            pesos = new short[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            iSum = ArrayProduto(digitos, pesos);
            iMod = 11 - (iSum % 11);
            if ((iMod == 10) || (iMod == 11))
            {
                iMod = 0;
            }
            digitos[13] = Convert.ToInt16(iMod);

            // Compares the two computed digits with the last two characters; each digit is 0 to 9,
            // so the appended text is exactly two characters.
            bRetorno = (strCNPJ.EndsWith(digitos[12].ToString() + digitos[13].ToString()));
            return bRetorno;
        }


        /// <summary>
        /// Applies the same scheme to an 11-digit CPF: the first check digit comes from the first 9
        /// digits, the second from the first 10 including the digit just computed.
        /// </summary>
        private static bool ValidaCPF(string strCPF)
        {
            bool bRetorno = true;
            int iMod = 0;
            if (strCPF == null)
            {
                bRetorno = false;
                return bRetorno;
            }

            strCPF = strCPF.Replace(".", "");
            strCPF = strCPF.Replace("-", "");
            strCPF = strCPF.Replace(",", "");
            strCPF = strCPF.Replace("/", "");

            if ((!Regex.Match(strCPF, "^\\d{11}$").Success) || (strCPF == ReplicateString(11, "0")) || (strCPF == ReplicateString(11, "1")) || (strCPF == ReplicateString(11, "2")) || (strCPF == ReplicateString(11, "3")) || (strCPF == ReplicateString(11, "4")) || (strCPF == ReplicateString(11, "5")) || (strCPF == ReplicateString(11, "6")) || (strCPF == ReplicateString(11, "7")) || (strCPF == ReplicateString(11, "8")) || (strCPF == ReplicateString(11, "9")))
            {
                bRetorno = false;
                return bRetorno;
            }

            short[] pesos;
            int iSum;
            short[] digitos = StringToShortArray(strCPF);

            pesos = new short[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            iSum = ArrayProduto(digitos, pesos);
            iMod = 11 - (iSum % 11);
            if ((iMod == 10) || (iMod == 11))
            {
                iMod = 0;
            }
            digitos[9] = Convert.ToInt16(iMod);

            // The leading weight 0 drops the first digit from the sum; a weight of 11 would add a
            // multiple of 11 and leave the remainder, and so the result, unchanged.
            pesos = new short[] { 0, 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            iSum = ArrayProduto(digitos, pesos);
            iMod = 11 - (iSum % 11);
            if ((iMod == 10) || (iMod == 11))
            {
                iMod = 0;
            }
            digitos[10] = Convert.ToInt16(iMod);

            bRetorno = (strCPF.EndsWith(digitos[9].ToString() + digitos[10].ToString()));
            return bRetorno;
        }

        /// <summary>
        /// Dot product over the shorter of the two arrays, e.g. digits {1, 2, 3} with weights {5,
        /// 4} give 1 times 5 plus 2 times 4, which is 13; extra digits are ignored.
        /// </summary>
        private static int ArrayProduto(short[] digitos, short[] pesos)
        {
            int iRetorno = 0;
            int iNumberOfItems = 0;

            //Obtem a quantidade de itens a loopar
            iNumberOfItems = digitos.Length;

            if (pesos.Length < iNumberOfItems)
            {
                iNumberOfItems = pesos.Length;
            }

            for (int iCounter = 0; iCounter < iNumberOfItems; iCounter++)
            {
                //Soma
                iRetorno = iRetorno + (digitos[iCounter] * pesos[iCounter]);
            }

            //retorna o valor da funcao
            return iRetorno;
        }

        /// <summary>
        /// Concatenates Caracter count times, e.g. 3 and 7 give 777; a count of 0 or less gives an
        /// empty string.
        /// </summary>
        private static string ReplicateString(int count, string Caracter)
        {
            string retorno = string.Empty;

            for (int i = 0; i < count; i++)
            {
                retorno += Caracter;
            }

            return retorno;
        }

        /// <summary>
        /// Turns each character into its digit value; the callers have already required the string
        /// to match only digits.
        /// </summary>
        private static short[] StringToShortArray(string strString)
        {
            char[] chrArray = strString.ToCharArray();
            return CharToShortArray(chrArray);
        }

        private static short[] CharToShortArray(char[] chrArray)
        {
            short[] digitos = new short[chrArray.Length];
            //Loopa pelo array de digitos do numero
            for (int i = 0; i < chrArray.Length; i++)
            {
                // Int16.Parse throws on any character that is not a digit.
                digitos[i] = Int16.Parse(chrArray[i].ToString());
            }
            //retorna
            return digitos;
        }

        /// <summary>
        /// Validates and normalises the request's client in place, returning an empty string when
        /// it may be used or the first error message otherwise. Documents are checked first; when
        /// one matches a stored client, codigoClientExistente and NomeExistente are set and the
        /// remaining checks are skipped. Otherwise the name, the address (completed from the CEP
        /// service when the district is empty), the optional delivery address and each contact are
        /// checked in turn.
        /// </summary>
        private string ValidarCliente(WebApi.Models.ClienteModel cliente)
        {
            string mensagemRetorno = string.Empty;
            if (!string.IsNullOrEmpty(cliente.Cpf))
            {
                // Dots, dashes and spaces are removed; a 10-digit value gets a leading zero, e.g.
                // 1234567890 becomes 01234567890, and any other length apart from 11 is refused.
                cliente.Cpf = cliente.Cpf.Replace(".", "").Replace("-", "").Replace(" ", "").Trim();
                if (cliente.Cpf.Length != 11)
                {
                    if (cliente.Cpf.Length == 10)
                    {
                        cliente.Cpf = "0" + cliente.Cpf;
                    }
                    else
                    {
                        mensagemRetorno = "CPF do cliente deve ser do tamanho 11(CPF): " + cliente.Cpf;
                        return mensagemRetorno;
                    }
                }
                long numCPF;
                try
                {
                    // Convert.ToInt64 serves only as a numeric check; a value such as 123abc45678
                    // throws and is refused.
                    numCPF = Convert.ToInt64(cliente.Cpf);
                }
                catch (Exception ex)
                {
                    mensagemRetorno = "CPF do CNPJ deve ser numerico (CPF): " + cliente.Cpf;
                    return mensagemRetorno;
                }
                if (!ValidaCPF(cliente.Cpf))
                {
                    mensagemRetorno = "Documento do cliente com CPF invalido: " + cliente.Cpf;
                    return mensagemRetorno;
                }
            }

            if (!string.IsNullOrEmpty(cliente.CNPJ))
            {
                // VALIDAÇÃO DO CNPJ
                cliente.CNPJ = cliente.CNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace(" ", "").Trim();
                // Same normalisation as the CPF, with slashes removed as well; a 13-digit value
                // gets one leading zero.
                if (cliente.CNPJ.Length != 14)
                {
                    if (cliente.CNPJ.Length == 13)
                    {
                        cliente.CNPJ = "0" + cliente.CNPJ;
                    }
                    else
                    {
                        mensagemRetorno = "CNPJ do cliente deve ser do tamanho 14(CNPJ): " + cliente.CNPJ;
                        return mensagemRetorno;
                    }
                }
                Int64 numCNPJ;
                try
                {
                    numCNPJ = Convert.ToInt64(cliente.CNPJ);
                }
                catch (Exception ex)
                {
                    mensagemRetorno = "CNPJ do cliente deve ser numerico (CNPJ): " + cliente.CNPJ;
                    return mensagemRetorno;
                }

                if (!ValidaCNPJ(cliente.CNPJ))
                {
                    mensagemRetorno = "Documento do cliente com CNPJ invalido: " + cliente.CNPJ;
                    return mensagemRetorno;
                }
            }

            DataSet dtsClienteExistente;
            //VALIDAÇÂO DO CLIENTE
            egestao.Negocio.clsCliente objCliente = new egestao.Negocio.clsCliente();
            // Searches clients by CPF and CNPJ with the other filters empty; either may still be
            // null when it was not sent.
            dtsClienteExistente = objCliente.Pesquisar(Int32.MinValue, string.Empty, string.Empty, string.Empty, cliente.Cpf, cliente.CNPJ, Int32.MinValue, false, string.Empty);
            if (dtsClienteExistente.Tables.Count > 0)
            {
                if (dtsClienteExistente.Tables[0].Rows.Count > 0)
                {
                    // The first match wins; its code and fantasy name are kept on the controller
                    // for CadastrarPedido, and no further field of the request is checked.
                    codigoClientExistente = Convert.ToInt32(dtsClienteExistente.Tables[0].Rows[0]["cd_cliente"]);
                    NomeExistente = dtsClienteExistente.Tables[0].Rows[0]["ds_nome_fantasia"].ToString();
                    return string.Empty;
                }
            }
            if (string.IsNullOrEmpty(cliente.Nome))
            {
                mensagemRetorno = "Nome do cliente não informado.";
                return mensagemRetorno;
            }

            // VALIDAÇÃO DO ENDEREÇO
            if (!string.IsNullOrEmpty(cliente.Cep))
            {
                // Spaces, dots and dashes are removed from the CEP before it is used in the lookup
                // URL.
                cliente.Cep = cliente.Cep.ToString().Trim().Replace(".", "").Replace("-", "").Replace(" ", "");

            }
            else
            {
                mensagemRetorno = "CEP não informado.";
                return mensagemRetorno;
            }
            if (string.IsNullOrEmpty(cliente.Endereco))
            {
                mensagemRetorno = "Endereco do cliente não informado";
                return mensagemRetorno;
            }
            if (string.IsNullOrEmpty(cliente.NumeroEndereco))
            {
                mensagemRetorno = "Número do Endereco do cliente não informado";
                return mensagemRetorno;
            }
            // The CEP service is consulted only when the district is missing; a short CEP is
            // left-padded with zeros to 8 digits, e.g. 1310100 becomes 01310100.
            if (string.IsNullOrEmpty(cliente.Bairro))
            {
                DataSet objDsCep = new DataSet();
                if (cliente.Cep.Length < 8)
                {
                    cliente.Cep = cliente.Cep.PadLeft(8, Convert.ToChar("0"));
                }
                try
                {
                    // Fetches the CEP as XML from the service configured under url.viacep with a
                    // 4-second timeout; the text read is written to the console, and ReadXml then
                    // fetches the same URL again to fill the DataSet.
                    HttpWebRequest objRequestCep = (HttpWebRequest)HttpWebRequest.Create(ConfigurationManager.AppSettings["url.viacep"] + "/ws/" + cliente.Cep.Replace("-", "").Trim() + "/xml/");
                    objRequestCep.Timeout = 4000;
                    using (var objCep = objRequestCep.GetResponse().GetResponseStream())
                    {
                        using (var objReaderCep = new System.IO.StreamReader(objCep))
                        {
                            Console.WriteLine(objReaderCep.ReadToEnd());
                        }
                    }
                    objDsCep.ReadXml(ConfigurationManager.AppSettings["url.viacep"] + "/ws/" + cliente.Cep.Replace("-", "").Trim() + "/xml/");
                    // UF and city are taken from the response only when empty, while the district
                    // is always replaced; a response without rows leaves the client fields
                    // unchanged and the checks below decide.
                    if (objDsCep != null && objDsCep.Tables[0].Rows.Count > 0)
                    {
                        if (string.IsNullOrEmpty(cliente.Uf))
                        {
                            cliente.Uf = objDsCep.Tables[0].Rows[0]["uf"].ToString().Trim();
                        }
                        if (string.IsNullOrEmpty(cliente.Cidade))
                        {
                            cliente.Cidade = objDsCep.Tables[0].Rows[0]["localidade"].ToString().Trim();
                        }
                        cliente.Bairro = objDsCep.Tables[0].Rows[0]["bairro"].ToString().Trim();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during the lookup, such as a timeout or a missing column, is
                    // returned together with the client's name.
                    mensagemRetorno = "Falha validando cep: " + cliente.Nome + " - " + ex.Message;
                    return mensagemRetorno;
                }
            }
            if (string.IsNullOrEmpty(cliente.Cidade))
            {
                mensagemRetorno = "Cidade do cliente não encontrado";
                return mensagemRetorno;
            }
            if (string.IsNullOrEmpty(cliente.Uf))
            {
                mensagemRetorno = "UF do cliente não encontrado";
                return mensagemRetorno;
            }
            // The client's own e-mail is required in addition to each contact's e-mail.
            if (string.IsNullOrEmpty(cliente.Email))
            {
                mensagemRetorno = "e-mail do cliente não encontrado";
                return mensagemRetorno;
            }

            //ENDEREÇO DE ENTREGA
            if (!string.IsNullOrEmpty(cliente.EnderecoEntrega))
            {
                // Delivery data are checked only when EnderecoEntrega is filled; CEP and number
                // then become required, and an empty district triggers the same CEP lookup as the
                // billing address.
                if (!string.IsNullOrEmpty(cliente.CepEntrega))
                {
                    cliente.CepEntrega = cliente.CepEntrega.ToString().Trim().Replace(".", "").Replace("-", "").Replace(" ", "");

                }
                else
                {
                    mensagemRetorno = "CEP de entraga não informado, mas foi informado endereço de entrega.";
                    return mensagemRetorno;
                }
                if (string.IsNullOrEmpty(cliente.NumeroEnderecoEntrega))
                {
                    mensagemRetorno = "Número do Endereco de entrega não informado, mas foi informado endereço de entrega.";
                    return mensagemRetorno;
                }

                if (string.IsNullOrEmpty(cliente.BairroEntrega))
                {
                    DataSet objDsCep = new DataSet();
                    if (cliente.CepEntrega.Length < 8)
                    {
                        cliente.CepEntrega = cliente.CepEntrega.PadLeft(8, Convert.ToChar("0"));
                    }
                    try
                    {
                        HttpWebRequest objRequestCep = (HttpWebRequest)HttpWebRequest.Create(ConfigurationManager.AppSettings["url.viacep"] + "/ws/" + cliente.CepEntrega.Replace("-", "").Trim() + "/xml/");
                        objRequestCep.Timeout = 4000;
                        using (var objCep = objRequestCep.GetResponse().GetResponseStream())
                        {
                            using (var objReaderCep = new System.IO.StreamReader(objCep))
                            {
                                Console.WriteLine(objReaderCep.ReadToEnd());
                            }
                        }
                        objDsCep.ReadXml(ConfigurationManager.AppSettings["url.viacep"] + "/ws/" + cliente.CepEntrega.Replace("-", "").Trim() + "/xml/");
                        if (objDsCep != null && objDsCep.Tables[0].Rows.Count > 0)
                        {
                            if (string.IsNullOrEmpty(cliente.UfEntrega))
                            {
                                cliente.UfEntrega = objDsCep.Tables[0].Rows[0]["uf"].ToString().Trim();
                            }
                            if (string.IsNullOrEmpty(cliente.CidadeEntrega))
                            {
                                cliente.CidadeEntrega = objDsCep.Tables[0].Rows[0]["localidade"].ToString().Trim();
                            }
                            cliente.BairroEntrega = objDsCep.Tables[0].Rows[0]["bairro"].ToString().Trim();
                        }
                    }
                    catch (Exception ex)
                    {
                        mensagemRetorno = "Falha validando cep de entrega: " + cliente.Nome + " - " + ex.Message;
                        return mensagemRetorno;
                    }
                }
                if (string.IsNullOrEmpty(cliente.CidadeEntrega))
                {
                    mensagemRetorno = "Cidade de entrega não encontrada, mas o endereço de entrega foi informado";
                    return mensagemRetorno;
                }
                if (string.IsNullOrEmpty(cliente.UfEntrega))
                {
                    mensagemRetorno = "UF de entrega não informado, mas o endereço de entrega foi informado";
                    return mensagemRetorno;
                }
            }

            // VALIDANDO AS PESSOAS
            if (cliente.DadosPessoa.Count == 0)
            {
                mensagemRetorno = "Favor informar ao menos dados de uma pessoa";
                return mensagemRetorno;
            }
            // Each contact needs a name, a DDD other than 0 and Int32.MinValue, a phone of at most
            // 9 characters once dashes are removed that is numeric once spaces and dashes are
            // removed, and an e-mail. Example: 99999-9999 keeps 9 characters and passes, while
            // 11999999999 has 11 and is refused as including the DDD.
            foreach (WebApi.Models.ContatoModel contato in cliente.DadosPessoa)
            {
                if (string.IsNullOrEmpty(contato.Nome))
                {
                    mensagemRetorno = "Pessoa nao informada";
                    return mensagemRetorno;
                }
                if (contato.DDD == Int32.MinValue || contato.DDD == 0 || string.IsNullOrEmpty(contato.DDD.ToString()))
                {
                    mensagemRetorno = "DDD do Telefone não encontrado";
                    return mensagemRetorno;
                }
                if (string.IsNullOrEmpty(contato.Telefone))
                {
                    mensagemRetorno = "Telefone não informado";
                    return mensagemRetorno;
                }
                if (contato.Telefone.Replace("-", "").Length > 9)
                {
                    mensagemRetorno = "Telefone é maior que o esperado, certifique-se de que o DDD seja informado apenas no campo próprio";
                    return mensagemRetorno;
                }
                try
                {
                    long telefone_valido = Convert.ToInt64(contato.Telefone.Replace(" ", "").Replace("-", ""));
                }
                catch (Exception ex)
                {
                    mensagemRetorno = "Numero de telefone deve ser numerico";
                    return mensagemRetorno;
                }
                if (string.IsNullOrEmpty(contato.Email))
                {
                    mensagemRetorno = "e-mail da pessoa não informado";
                    return mensagemRetorno;
                }
            }

            // An empty string tells CadastrarPedido the client is acceptable and, with
            // codigoClientExistente still at Int32.MinValue, that the client must be inserted.
            return "";
        }
    }
}
