/*
 * Handles customer records for a web API: creating, updating, looking one up by code or by
 * CPF/CNPJ, paged searching, and querying a state taxpayer registry. Each public method first
 * stores the company's connection string in the session under "v_connectionstring", then works
 * through clsCliente, clsEndereco and clsPessoa objects and maps their results to the API models.
 * Writes go through BindclsCliente. Reads rebuild each address, with its people and phones, by
 * loading it again by code. Caught errors are logged through Methods.RegistraExecption and
 * returned as a Response without setting Status; successes return an anonymous object with status,
 * message and returnObj.
 */
using egestao.Negocio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Cliente;
using WebApi.Models.Endereco;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Tipos;
using WebApi.Services.Transportadora;

namespace WebApi.Services.Cliente
{
    /// <summary>
    /// Holds no state apart from the SERVICO constant. Every public method writes to
    /// System.Web.HttpContext.Current.Session, so it needs a current HTTP request that has session
    /// state.
    /// </summary>
    public class ClienteService : egestao.Ipadraopagina, IClienteService
    {
        /// <summary>
        /// Service name passed to Methods.RegistraExecption, so that errors logged from every
        /// method here carry the same tag.
        /// </summary>
        private const string SERVICO = "Cliente";

        /// <summary>
        /// Validates nothing beforehand. If BindclsCliente fails because a required model field is
        /// missing, the exception is caught and returned as a failed Response.
        /// </summary>
        public object InserirCliente(int cdEmpresa, ClienteM cliente)
        {
            Response response = new Response();

            try
            {
                // The connection string goes into the session before any clsCliente is built. Each
                // public method repeats this step for its own cdEmpresa before touching the data
                // classes.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // On insert, TipoDolar is forced to 0 whatever the caller sent. It is not null, so
                // BindclsCliente copies it through.
                cliente.TipoDolar = 0;

                clsCliente clienteSalvar = BindclsCliente(cliente);
                // Any billing condition the caller sent is replaced by the company's default. If
                // that default has no code, .Value throws and the catch reports a failed insert.
                clienteSalvar.CondicaoFaturamento = Methods.BuscarCondicaoFaturamentoPadrao(cdEmpresa).CdCondicaoFaturamento.Value;
                // InserirBack returns the new customer code. The check below treats 0 as a failed
                // insert, and the method then returns the Response with its failure message.
                int codigoDestino = clienteSalvar.InserirBack();
                response.Status = codigoDestino != 0;
                response.Message = response.Status ? "Cliente cadastrado com sucesso!" : "Não foi possível cadastrar o cliente";

                // Only success returns the anonymous shape, with the new code as returnObj. Every
                // other path falls through to the plain Response.
                if (response.Status) return new { status = response.Status, message = response.Message, returnObj = codigoDestino };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante o cadastro do cliente";
                // The method name is taken by reflection, so the log entry names InserirCliente
                // even though the catch block is identical in the other methods.
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = mensagem + " - " + ex.Message;
            }

            return response;
        }


        /// <summary>
        /// Unlike the insert, the update keeps the caller's billing condition and TipoDolar, so
        /// both are required here. The three checks throw ArgumentException, which the catch turns
        /// into the returned message.
        /// </summary>
        public object AlterarCliente(int cdEmpresa, ClienteM cliente)
        {
            Response response = new Response();

            try
            {
                // These checks run before the session is set, so a rejected request never reaches
                // the data layer.
                if (cliente.CdCliente == null)
                {
                    throw new ArgumentException("O código do cliente não pode ser nulo");
                }

                if (cliente.CondicaoFaturamento?.CdCondicaoFaturamento == null)
                {
                    throw new ArgumentException("O código de condição de faturamento não pode ser nulo");
                }

                if (cliente.TipoDolar == null)
                {
                    throw new ArgumentException("O código de tipo de dolar não pode ser nulo");
                }

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);


                clsCliente Cliente = BindclsCliente(cliente);
                // BindclsCliente never sets Codigo, so it is set here to pick the record that
                // Alterar updates.
                Cliente.Codigo = cliente.CdCliente.Value;
                Cliente.Alterar();

                // Status is true whenever Alterar returns without throwing. No count of affected
                // records is checked.
                response.Status = true;
                response.Message = "Alteração realizada com sucesso";
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante a alteração do cliente";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = mensagem + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Queries the taxpayer registry through clsNotaFiscalEletronica and parses the XML reply
        /// with carregaConsultaCadastro. The two try blocks keep their messages apart: one for a
        /// failed query and one for a reply that could not be turned into a model.
        /// </summary>
        public object BuscaSintegra(int cdempresa, string CNPJ, string UF)
        {

            Response response = new Response();

            // This throws when either value is null. The throw happens outside any try, so it
            // reaches the caller instead of becoming a Response.
            if (UF == null || CNPJ == null)
            {
                throw new ArgumentException("O CNPJ e a UF para pesquisa devem ser informados");
            }


            // This also runs outside any try, so a failure while getting the connection string
            // propagates to the caller just like the argument check.
            System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdempresa);


            string retornoSintegra = string.Empty;

            clsNotaFiscalEletronica objNfe = new clsNotaFiscalEletronica();

            try
            {
                retornoSintegra = objNfe.ConsultaContribuinte(cdempresa, string.Empty, CNPJ, string.Empty, 1, UF);
            }
            catch (Exception e)
            {
                response.Status = false;
                response.Message = "Falha consultando cadastro: " + e.Message;
                return response;
            }

            ConsultaCadastroModel sintegra;

            try
            {
                sintegra = carregaConsultaCadastro(retornoSintegra);
                response.Status = true;
                response.Message = "Consulta efetuada com sucesso";
            }
            catch (Exception e)
            {
                response.Status = false;
                response.Message = "Falha consultando cadastro, montando estrutura de retorno: " + e.Message;
                return response;
            }
            // On success the keys are Status, Message and sintegra, which differs from the
            // lower-case status, message and returnObj shape the other methods return.
            return new { Status = response.Status, Message = response.Message, sintegra };
        }

        /// <summary>
        /// Parses a retConsCad reply. Each field is read with an absolute XPath, then MoveNext,
        /// then Current.Value. Only status 111 produces a model, and any other status throws with
        /// the reply's xMotivo. Optional elements (dIniAtiv, xCpl and the whole ender block) are
        /// checked with Count before they are read. The other elements are read directly.
        /// </summary>
        private ConsultaCadastroModel carregaConsultaCadastro(string strRetornoConsCad)
        {
            ConsultaCadastroModel cons = new ConsultaCadastroModel();

            XmlDocument docResultado = new XmlDocument();

            // LoadXml throws XmlException on malformed text. BuscaSintegra catches that and
            // reports it as a failure building the return structure.
            docResultado.LoadXml(strRetornoConsCad);

            // Create navigator to navigate inside XML (strRetornoConsCad)
            XPathNavigator nav = docResultado.CreateNavigator();

            // Create XMLNameSpace to be use to resolver namespace inside de XML file.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(nav.NameTable);
            // The reply's elements live in this namespace. XPath 1.0 matches namespaced elements
            // only through a prefix, so every path below uses "nfe:" and the manager passed with
            // it.
            nsmgr.AddNamespace("nfe", "http://www.portalfiscal.inf.br/nfe");

            // Select XPathNavigator and pass the XMLNamseSpaceManager to resolver the namespace in XML path.
            XPathNodeIterator ret;

            ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:cStat", nsmgr);
            // MoveNext must run before Current is read, so that the iterator sits on the first
            // matching node. The same pair repeats for every field.
            ret.MoveNext();

            // 111: Consulta cadastro com uma ocorrência.
            if (ret.Current.Value == "111")
            {
                // Number State Registration
                ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:IE", nsmgr);
                ret.MoveNext();
                cons.InscricaoEstadual = ret.Current.Value;

                // Cnpj - 111.111.111/111-11
                ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:CNPJ", nsmgr);
                ret.MoveNext();
                cons.Cnpj = ret.Current.Value;

                // Name
                ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:xNome", nsmgr);
                ret.MoveNext();
                cons.NomeFantasia = ret.Current.Value;

                // Check if there is data 'nfe:dIniAtiv'
                if (nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:dIniAtiv", nsmgr).Count > 0)
                {
                    // Data Person or Empresa
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:dIniAtiv", nsmgr);
                    ret.MoveNext();
                    // Convert.ToDateTime parses with the current culture. A value it cannot read
                    // throws FormatException, which BuscaSintegra reports as a parse failure.
                    cons.DataEmpresa = Convert.ToDateTime(ret.Current.Value);
                }

                // Regime Type
                ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:xRegApur", nsmgr);
                ret.MoveNext();
                // For example, "Normal - Regime Periódico" upper-cases to text starting with
                // NORMAL, giving 0. "SIMPLES NACIONAL", or any text where NORMAL is not at the
                // very start, gives 2.
                cons.RegimeApuracaoFiscal = ret.Current.Value.ToUpper().IndexOf("NORMAL") == 0 ? 0 : 2; // Normal - Simples Nacional

                // The address object is attached even when the reply has no ender block, so
                // callers get an empty EnderecoModel rather than null.
                EnderecoModel endereco = new EnderecoModel();
                cons.Endereco = endereco;

                // Check if there is address 
                if (nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xLgr", nsmgr).Count > 0)
                {
                    // int.MinValue is the marker this file uses for "no code". BindclsCliente
                    // likewise turns a null CdEndereco into int.MinValue.
                    cons.Endereco.CdEndereco = int.MinValue;

                    // Address
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xLgr", nsmgr);
                    ret.MoveNext();
                    cons.Endereco.Endereco = ret.Current.Value;

                    // Number
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:nro", nsmgr);
                    ret.MoveNext();
                    cons.Endereco.Numero = ret.Current.Value;

                    // Check if there is address's complement
                    if (nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xCpl", nsmgr).Count > 0)
                    {
                        // Complement
                        ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xCpl", nsmgr);
                        ret.MoveNext();
                        cons.Endereco.Complemento = ret.Current.Value;
                    }
                    else
                        cons.Endereco.Complemento = string.Empty;

                    // Zip Code
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:CEP", nsmgr);
                    ret.MoveNext();
                    cons.Endereco.Cep = ret.Current.Value;

                    // Neighborhood
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xBairro", nsmgr);
                    ret.MoveNext();
                    cons.Endereco.Bairro = ret.Current.Value;

                    // The state comes from infCons, not from the ender block. Enum.Parse ignores
                    // case, and a value with no matching UF member throws ArgumentException.
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:UF", nsmgr);
                    ret.MoveNext();
                    cons.Endereco.UF = (UF)Enum.Parse(typeof(UF), ret.Current.Value, true);

                    // City
                    ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:infCad/nfe:ender/nfe:xMun", nsmgr);
                    ret.MoveNext();
                    cons.Endereco.Cidade = ret.Current.Value;
                }
                return cons;
            }
            else
            {
                // Only the reason text is kept. The cStat code itself is not included in the
                // exception message.
                ret = nav.Select("/nfe:retConsCad/nfe:infCons/nfe:xMotivo", nsmgr);
                ret.MoveNext();
                // Any status other than 111 throws with the registry's reason, and BuscaSintegra
                // reports it as a failed query.
                throw new Exception(ret.Current.Value);
            }

        }

        /// <summary>
        /// Accepts a customer code, a document, or both. The first Pesquisar finds the customer. A
        /// search by document is repeated by code, and the last dataset supplies tables 2
        /// (addresses) and 3 (account executives). Each address and each person on it is then
        /// loaded again with its own query, so the cost grows with addresses times people.
        /// </summary>
        public object BuscarCliente(int cdEmpresa, int? cdCliente, string documento)
        {

            Response response = new Response();

            try
            {
                if (cdCliente == null && documento == null)
                {
                    throw new ArgumentException("O código do cliente ou documento - CPF ou CNPJ, devem ser informados");
                }

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                string cpf = string.Empty;
                string cnpj = string.Empty;

                if (documento != null)
                {
                    // Only the digits are searched, so spaces and a CPF or CNPJ mask are dropped.
                    // A value with 14 digits becomes a CNPJ and one with 11 becomes a CPF.
                    documento = new string(documento.Where(char.IsDigit).ToArray());
                    // For example, "12.345.678/0001-90" keeps 14 digits and becomes a CNPJ, and
                    // "123.456.789-09" keeps 11 and becomes a CPF. An empty string passes the null
                    // check above but has 0 digits, so it throws here.
                    if (documento?.Trim().Length == 14)
                        cnpj = documento;
                    else if (documento?.Trim().Length == 11)
                        cpf = documento;
                    else
                        throw new ArgumentException("CPF ou CNPJ informados não contém 11 ou 14 dígitos.");
                }

                clsCliente clienteConsulta = new clsCliente();
                // int.MinValue stands in for a missing code. When both a code and a document are
                // given, both filters are passed together.
                DataSet ds = clienteConsulta.Pesquisar(
                        (!cdCliente.HasValue) ? int.MinValue : cdCliente.Value,
                        null,
                        null,
                        null,
                        cpf,
                        cnpj,
                        int.MinValue,
                        false);

                DataTable cliDataTable = ds.Tables[0];
                ClienteM cliente = Methods.DataTableToSingleObject<ClienteM>(cliDataTable, true);

                // Caso o cliente tenha sido pesquisado por documento, pesquisa novamente pelo código do cliente encontrado.
                if (cliente?.CdCliente != null && (cpf != string.Empty || cnpj != string.Empty))
                {
                    clienteConsulta = new clsCliente();
                    ds = clienteConsulta.Pesquisar(
                            cliente.CdCliente.Value,
                            null,
                            null,
                            null,
                            string.Empty,
                            string.Empty,
                            int.MinValue,
                            false);

                    cliDataTable = ds.Tables[0];
                    cliente = Methods.DataTableToSingleObject<ClienteM>(cliDataTable, true);
                }

                // Tables 2 and 3 are read by index without a count check. If fewer tables come
                // back, the indexer throws and the catch reports a failed search.
                DataTable endDataTable = ds.Tables[2];
                DataTable eceDataTable = ds.Tables[3];
                // BuscarClientes makes the same rename before mapping executives, so both paths
                // fill ExecutivoContaModel from the same column names.
                if (eceDataTable != null)
                    if (eceDataTable.Columns.Contains("ds_nome"))
                        eceDataTable.Columns["ds_nome"].ColumnName = "ds_nome_executivo_conta";

                if (cliente != null)
                {
                    cliente.ExecutivosConta = Methods.DataTableToList<ExecutivoContaModel>(eceDataTable, false);

                    // The bare transport-company code from the row is replaced by the full record
                    // only when that code is set and is not the int.MinValue marker.
                    if (cliente.Transportadora?.CodigoTransportadora != null &&
                        cliente.Transportadora?.CodigoTransportadora != int.MinValue)
                    {
                        cliente.Transportadora = TransportadoraService.BindTransportadora(cliente.Transportadora.CodigoTransportadora);
                    }

                    // Only cd_endereco is taken from each row. Selecionar must return exactly two
                    // tables (the address, then its people); otherwise the list gets a null entry
                    // for that row. This repeats BindEnderecos, but it checks endereco for null
                    // before filling Pessoas.
                    cliente.Enderecos = endDataTable.AsEnumerable().Select(row =>
                    {
                        int cdEndereco = row.GetValue<int>("cd_endereco");
                        EnderecoModel endereco = null;
                        clsEndereco clsEndereco = new clsEndereco() { Codigo = cdEndereco };
                        DataSet dataSet = clsEndereco.Selecionar();

                        if (dataSet.Tables.Count == 2)
                        {

                            DataTable endTable = dataSet.Tables[0];
                            endereco = Methods.DataTableToSingleObject<EnderecoModel>(endTable, true);

                            if (endereco != null)
                            {
                                endereco.Pessoas = dataSet.Tables[1].AsEnumerable().Select(rowPessoa =>
                                {
                                    int cdPessoa = rowPessoa.GetValue<int>("cd_pessoa");

                                    var clsPessoa = new clsPessoa { CodigoPessoa = cdPessoa };
                                    // Carregar fills the person by code, and its Telefones
                                    // collection is cast to clsTelefone to build the contact list.
                                    clsPessoa.Carregar(cdPessoa);

                                    return new Pessoa
                                    {
                                        CdPessoa = cdPessoa,
                                        Cargo = new CargoModel { CdCargo = clsPessoa.Cargo, Cargo = clsPessoa.DescricaoCargo },
                                        Cpf = clsPessoa.CPF,
                                        Rg = clsPessoa.RG,
                                        Email = clsPessoa.email,
                                        Nome = clsPessoa.Nome,
                                        Contatos = clsPessoa.Telefones.Cast<clsTelefone>().Select(t => new Contato
                                        {
                                            CdContato = t.CodigoTelefone,
                                            Ddd = t.DDD,
                                            Ddi = t.DDI,
                                            Telefone = t.Telefone,
                                            Tipo = new TipoTelefoneModel { CdTipoTelefone = t.TipoTelefone, TipoTelefone = t.DescricaoTipoTelefone}
                                        }).ToList()
                                    };
                                }).ToList();
                            }
                        }

                        return endereco;
                    }).ToList();
                }

                // No matching row leaves cliente null. The method then returns the Response with
                // "Cliente não encontrado" instead of the anonymous success object.
                response.Status = cliente != null;
                response.Message = response.Status ? "Cliente encontrado" : "Cliente não encontrado";
                if (response.Status) return new { status = response.Status, message = response.Message, returnObj = cliente };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante a busca do cliente";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = mensagem + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Runs a paged search with optional filters taken from the cliente model. For each
        /// customer on the page it then loads addresses, the transport company and, through a
        /// second Pesquisar by code, the account executives, so every result costs several extra
        /// queries.
        /// </summary>
        public object BuscarClientes(int cdEmpresa, int pageCount, int pageNumber, ClienteM cliente)
        {
            Response response = new Response();

            try
            {
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsCliente clientes = new clsCliente();
                string razaoSocial = cliente?.RazaoSocial ?? null;
                string nomeFantasia = cliente?.NomeFantasia ?? null;
                string cpf = cliente?.Cpf ?? null;
                string cnpj = cliente?.Cnpj ?? null;
                int codigoInterno = int.MinValue;
                bool somenteAtivos = false;
                // Only the first executive in the filter model is used. A missing filter is sent
                // as int.MinValue, the same marker used for codigoInterno.
                int? cdexecutivoConta = cliente?.ExecutivosConta?.FirstOrDefault()?.CdExecutivoConta ?? null;
                DataSet ds = clientes.Pesquisar(razaoSocial, nomeFantasia, null, cpf, cnpj, codigoInterno, somenteAtivos,
                    cdexecutivoConta ?? int.MinValue, true, int.MinValue, int.MinValue, null, pageNumber, pageCount, null);

                DataTable dt = ds.Tables[0];
                // The list query returns one doc column. Each row's value is copied into nr_cnpj
                // when it has 14 characters after trimming, and into nr_cpf otherwise. For
                // example, "12345678000190" goes to nr_cnpj, while an 11-character value, or null,
                // goes to nr_cpf.
                dt.Columns.Add("nr_cpf");
                dt.Columns.Add("nr_cnpj");
                foreach (DataRow crow in dt.Rows)
                {
                    string doc = crow.GetValue<string>("doc")?.Trim();
                    crow.SetField(doc?.Length == 14 ? "nr_cnpj" : "nr_cpf", doc);
                }
                List<ClienteM> lstClientes = Methods.DataTableToList<ClienteM>(dt, true);

                foreach (ClienteM _cliente in lstClientes)
                {
                    // CdCliente.Value throws if a row mapped without a code, which aborts the
                    // whole page into the catch.
                    _cliente.Enderecos = BindEnderecos((new clsEndereco()).Pesquisar(_cliente.CdCliente.Value));

                    if (_cliente.Transportadora?.CodigoTransportadora != null &&
                        _cliente.Transportadora?.CodigoTransportadora != int.MinValue)
                    {
                        _cliente.Transportadora = TransportadoraService.BindTransportadora(_cliente.Transportadora.CodigoTransportadora);
                    }

                    clsCliente clsCliente = new clsCliente();
                    ds = clsCliente.Pesquisar(_cliente.CdCliente.Value, null, null, null, string.Empty, string.Empty, int.MinValue, false);

                    // Unlike BuscarCliente, the executive table is read only when at least four
                    // tables come back; otherwise ExecutivosConta keeps whatever the first mapping
                    // gave it.
                    if (ds.Tables.Count >= 4)
                    {
                        if (ds.Tables[3].Columns.Contains("ds_nome"))
                            ds.Tables[3].Columns["ds_nome"].ColumnName = "ds_nome_executivo_conta";

                        _cliente.ExecutivosConta = Methods.DataTableToList<ExecutivoContaModel>(ds.Tables[3], false);
                    }
                }

                // Status depends only on the list not being null, so a page with no customers is
                // still reported as found whenever DataTableToList returns an empty list.
                response.Status = lstClientes != null;
                response.Message = response.Status ? "Clientes encontrados" : "Clientes não encontrados";
                if (response.Status) return new { status = response.Status, message = response.Message, returnObj = lstClientes };
            }
            catch (Exception ex)
            {
                string mensagem = "Um erro ocorreu durante a busca dos clientes";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = mensagem + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Maps the API model onto a new clsCliente, including nested addresses, people and phones.
        /// Regiao, Tipo and CdUsuario are required: a null Regiao throws NullReferenceException,
        /// and a null code throws InvalidOperationException from .Value. Enderecos, each Pessoas
        /// and each Contatos must be non-null, as must every Tipo and Cargo reached inside them.
        /// </summary>
        private clsCliente BindclsCliente(ClienteM cliente)
        {
            clsCliente clsCliente = new clsCliente
            {
                CNPJ = cliente.Cnpj,
                CPF = cliente.Cpf,
                RazaoSocial = cliente.RazaoSocial,
                NomeFantasia = cliente.NomeFantasia,
                InscricaoEstadual = cliente.InscricaoEstadual,
                CodigoRegiao = cliente.Regiao.CdRegiao.Value,
                TipoCliente = (cliente.Tipo?.CdTipoCliente).Value,
                IndTipo = 0,
                CodigoUsuario = cliente.CdUsuario.Value,
                Observacoes = cliente.Observacao
            };

            // When the model leaves an optional field null, the property keeps the value the new
            // clsCliente already had, rather than being overwritten with null.
            clsCliente.CodigoContaContabil = cliente.ContaContabil?.CdContaContabil ?? clsCliente.CodigoContaContabil;
            clsCliente.CentroCusto = cliente.CentroCusto?.CdCentroCusto ?? clsCliente.CentroCusto;
            clsCliente.CondicaoFaturamento = cliente.CondicaoFaturamento?.CdCondicaoFaturamento ?? clsCliente.CondicaoFaturamento;
            clsCliente.TipoDolar = cliente.TipoDolar ?? clsCliente.TipoDolar;
            clsCliente.ExecutivosConta = cliente.DtExecutivosConta ?? clsCliente.ExecutivosConta;
            clsCliente.VendaConsumo = cliente.VendaConsumo;
            clsCliente.NaoContribuinteICMS = cliente.NaoContribuinte;
            // The int is cast straight to the enum with no range check. carregaConsultaCadastro
            // produces 0 or 2 for this field.
            clsCliente.ModeloApuracaoFiscal = (clsCliente.ApuracaoFiscal)cliente.RegimeApuracaoFiscal;
            clsCliente.CodigoTransportadora = cliente.Transportadora?.CodigoTransportadora ?? int.MinValue;
            clsCliente.TipoFrete = cliente.Frete ?? false;

            // The nesting mirrors the model: each clsEndereco carries its clsPessoa list, and each
            // person carries its clsTelefone list, all as ArrayList.
            ArrayList arrEnderecos = new ArrayList();
            arrEnderecos.AddRange(cliente.Enderecos.Select(e =>
            {
                ArrayList arrPessoas = new ArrayList();
                arrPessoas.AddRange(e.Pessoas.Select(p =>
                {
                    ArrayList contatos = new ArrayList();
                    contatos.AddRange(p.Contatos.Select(c =>
                    {
                        return new clsTelefone
                        {
                            CodigoTelefone = c.CdContato ?? int.MinValue,
                            TipoTelefone = c.Tipo.CdTipoTelefone,
                            DDD = c.Ddd,
                            DDI = c.Ddi,
                            Telefone = c.Telefone
                        };
                    }).ToList());

                    return new clsPessoa
                    {
                        CodigoPessoa = p.CdPessoa ?? int.MinValue,
                        Nome = p.Nome,
                        email = p.Email,
                        RG = p.Rg,
                        CPF = p.Cpf,
                        Cargo = p.Cargo.CdCargo,
                        Telefones = contatos
                    };
                }).ToList());

                return new clsEndereco
                {
                    Codigo = e.CdEndereco ?? int.MinValue,
                    TipoEndereco = e.Tipo.CdTipoEndereco,
                    Endereco = e.Endereco,
                    Numero = e.Numero,
                    Bairro = e.Bairro,
                    Complemento = e.Complemento,
                    CEP = e.Cep,
                    UF = e.UF.ToString(),
                    Cidade = e.Cidade,
                    Pessoas = arrPessoas
                };
            }).ToList());

            clsCliente.Endereco = arrEnderecos;

            return clsCliente;
        }

        /// <summary>
        /// Turns an address table into models by reloading each address by its cd_endereco.
        /// BuscarClientes passes the result of clsEndereco.Pesquisar here. The only caller in this
        /// file leaves apenasEnderecos false, so people are always loaded.
        /// </summary>
        private List<EnderecoModel> BindEnderecos(DataTable tbEnderecos, bool apenasEnderecos = false)
        {
            return tbEnderecos.AsEnumerable().Select(row =>
            {
                int cdEndereco = row.GetValue<int>("cd_endereco");
                EnderecoModel endereco = null;
                clsEndereco clsEndereco = new clsEndereco() { Codigo = cdEndereco };
                DataSet dataSet = clsEndereco.Selecionar();

                // Selecionar must return exactly two tables, the address and then its people. With
                // any other count, the row's entry stays null in the returned list.
                if (dataSet.Tables.Count == 2)
                {

                    DataTable endTable = dataSet.Tables[0];
                    endereco = Methods.DataTableToSingleObject<EnderecoModel>(endTable, true);

                    // When apenasEnderecos is true, Pessoas is set to null rather than an empty
                    // list, and no clsPessoa queries run.
                    endereco.Pessoas = (apenasEnderecos) ?
                       null :
                       dataSet.Tables[1].AsEnumerable().Select(rowPessoa =>
                       {
                           int cdPessoa = rowPessoa.GetValue<int>("cd_pessoa");

                           var clsPessoa = new clsPessoa { CodigoPessoa = cdPessoa };
                           clsPessoa.Carregar(cdPessoa);

                           return new Pessoa
                           {
                               CdPessoa = cdPessoa,
                               Cargo = new CargoModel { CdCargo = clsPessoa.Cargo, Cargo = clsPessoa.DescricaoCargo },
                               Cpf = clsPessoa.CPF,
                               Rg = clsPessoa.RG,
                               Email = clsPessoa.email,
                               Nome = clsPessoa.Nome,
                               Contatos = clsPessoa.Telefones.Cast<clsTelefone>().Select(t => new Contato
                               {
                                   CdContato = t.CodigoTelefone,
                                   Ddd = t.DDD,
                                   Ddi = t.DDI,
                                   Telefone = t.Telefone,
                                   Tipo = new TipoTelefoneModel { CdTipoTelefone = t.TipoTelefone, TipoTelefone = t.DescricaoTipoTelefone }
                               }).ToList()
                           };
                       }).ToList();
                }

                return endereco;
            }).ToList();
        }
    }
}
