/*
 * Handles accounts payable for one company: paged and unpaged installment (parcela) searches,
 * loading one account with its installments, inserting and altering an account, and deleting an
 * installment. Each public method first stores the company's connection string in the session,
 * then works through clsContaPagar. Missing search and header values are passed to clsContaPagar
 * as int.MinValue, DateTime.MinValue, decimal.MinValue or an empty string. Insert and alter check
 * the request, confirm the supplier through FornecedorService, and require the installments to add
 * up to the total. They then map the request with BindclsContaPagar. Errors are logged with
 * RegistraExecption and returned in a Response message.
 */
using WebApi.Helpers;
using WebApi.Models.ContasPagar;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Fornecedor;
using egestao.Negocio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;

namespace WebApi.Services.ContasAPagar
{
    public class ContaPagarService : egestao.Ipadraopagina, IContaPagarService
    {
        #region CONSTANTS
        /// <summary>
        /// Service label passed to Methods.RegistraExecption from every catch block in this class.
        /// </summary>
        private const string SERVICO = "Conta a pagar";
        #endregion

        /// <summary>
        /// Buscar parcelas paginado
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="pageNumber">Página atual</param>
        /// <param name="pageCount">Número de páginas</param>
        /// <param name="filtros">Filtros na busca de parcelas</param>
        /// <returns>Parcelas das contas</returns>
        public object BuscarParcelasPaginado(int cdEmpresa, int pageNumber, int pageCount, ParcelaFiltro filtros)
        {
            var responseAPI = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cp = new clsContaPagar();
                // Arguments are positional. Each null filter becomes its MinValue or empty-string
                // form, and pageCount and pageNumber go in the fifteenth and sixteenth places.
                // Convert.ToString turns a missing bank code into an empty string. filtros itself
                // must not be null, or the first member access throws and the catch returns the
                // error response.
                var ds = cp.Pesquisar(

                    int.MinValue,
                    filtros.Fornecedor?.CdFornecedor ?? int.MinValue,
                    filtros.ContaContabil?.CdContaContabil ?? int.MinValue,
                    filtros.DataPagamentoDe ?? DateTime.MinValue,
                    filtros.DataPagamentoAte ?? DateTime.MinValue,
                    filtros.DataVencimentoDe ?? DateTime.MinValue,
                    filtros.DataVencimentoAte ?? DateTime.MinValue,
                    filtros.ContasPagas,
                    filtros.NrDocumento ?? string.Empty,
                    decimal.MinValue,
                    int.MinValue,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    pageCount,
                    pageNumber,
                    string.Empty,
                    false,
                    Convert.ToString(filtros.Banco?.CdBanco),
                    string.Empty,
                    filtros.Observacao ?? string.Empty,
                    filtros.TipoDocumento?.CdTipoDocumento ?? int.MinValue,
                    filtros.ContasAntecipadas, false, int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, string.Empty);

                // Only the first table of the returned DataSet is used.
                var dt = ds.Tables[0];
                if (dt != null)
                {
                    // The columns are renamed before conversion, so the converter sees nr_numero
                    // and dt_vencimento instead of the names the search returns.
                    dt.Columns["nr_documento"].ColumnName = "nr_numero";
                    dt.Columns["dt_parcela"].ColumnName = "dt_vencimento";
                }

                var parcelas = dt.DataTableToList<ParcelaContaPagar>(true);
                // Newest account codes come first. The ordering is deferred and runs when the
                // result is enumerated, and a null list stays null.
                var parcelasOrdenadas = parcelas?.OrderByDescending(p => p.CdContaPagar);

                responseAPI.Status = true;
                // Status was just set to true, so this always yields "Busca realizada!".
                responseAPI.Message = responseAPI.Status ? "Busca realizada!" : "Não foi possível realizar a busca";
                return new
                {
                    responseAPI.Status,
                    responseAPI.Message,
                    Parcelas = parcelasOrdenadas
                };
            }
            catch (Exception ex)
            {
                var error = "Um erro ocorreu durante a busca de contas a pagar";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                // The text is appended with a leading space to whatever Message already held,
                // unlike the other methods, which overwrite it.
                responseAPI.Message += " " + error + " - " + ex.Message;

            }

            return responseAPI;
        }

        /// <summary>
        /// Buscar parcelas das contas a pagar
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="nrDocumento">Buscar pelo número do documento</param>
        /// <param name="contaPaga">Conta paga, true/false</param>
        /// <returns>Parcelas das contas</returns>
        public object BuscarParcelas(int cdEmpresa, string nrDocumento, bool contaPaga)
        {
            var responseAPI = new Response();
            try
            {
                // A null or empty document number throws; the catch below turns it into the
                // returned error Response.
                if (string.IsNullOrEmpty(nrDocumento))
                    throw new ArgumentException("O número de documento deve ser informado");

                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cp = new clsContaPagar();
                // This overload returns a DataTable directly, and contaPaga and nrDocumento are
                // the only filters supplied.
                var data = cp.Pesquisar(int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, contaPaga, int.MinValue, nrDocumento, int.MinValue);

                if (data != null)
                    data.Columns["dt_parcela"].ColumnName = "dt_vencimento";

                var parcelas = data.DataTableToList<ParcelaContaPagar>(true);
                // Status reflects only whether a table came back, not whether it has rows.
                responseAPI.Status = data != null;
                responseAPI.Message = responseAPI.Status ? "Busca realizada" : "Algo deu errado ao buscar as parcelas";

                return new
                {
                    responseAPI.Status,
                    responseAPI.Message,
                    Parcelas = parcelas
                };
            }
            catch (Exception ex)
            {
                var error = "Um erro ocorreu durante a busca das parcelas";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                responseAPI.Message = error + " - " + ex.Message;
            }

            return responseAPI;
        }

        /// <summary>
        /// Buscar o cabeçalho da conta a pagar e suas parcelas
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdContaPagar">Código da conta a pagar, se não informado retornará a primeira conta encontrada</param>
        /// <param name="contaPaga">Conta paga, true/false</param>
        /// <returns>Cabeçalho da conta a pagar e suas parcelas</returns>
        public object BuscarContaAPagar(int cdEmpresa, int? cdContaPagar, bool contaPaga)
        {
            var responseAPI = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cp = new clsContaPagar();
                // A missing cdContaPagar becomes int.MinValue, so the search is not limited to one
                // account and the table may hold rows of several accounts.
                var data = cp.Pesquisar(int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, contaPaga, cdContaPagar ?? int.MinValue, string.Empty, int.MinValue);
                // The header is converted before the rename below, so only the installment
                // conversion sees dt_vencimento.
                var conta = data.DataTableToSingleObject<ContaPagar>(true);

                if (data != null)
                    data.Columns["dt_parcela"].ColumnName = "dt_vencimento";

                if (conta != null)
                    conta.Parcelas = data.DataTableToList<ParcelaContaPagar>(true).Where(p => p.CdContaPagar == conta.CdContaPagar).ToList();

                // The supplier's document is read from the cnpjcpf column of the first row only.
                var auxFornecedor = data.AsEnumerable().FirstOrDefault()?.GetValue<string>("cnpjcpf");
                if (auxFornecedor != null)
                {
                    // A 14-character value is stored as CNPJ and an 11-character value as CPF; any
                    // other length leaves both unset. conta and its Fornecedor must be non-null
                    // here, or the exception goes to the catch below.
                    if (auxFornecedor.Length == 14)
                        conta.Fornecedor.Cnpj = auxFornecedor;

                    if (auxFornecedor.Length == 11)
                        conta.Fornecedor.Cpf = auxFornecedor;
                }

                responseAPI.Status = data != null;
                responseAPI.Message = responseAPI.Status ? "Busca realizada" : "Algo deu errado ao buscar a conta a pagar";

                return new
                {
                    responseAPI.Status,
                    responseAPI.Message,
                    Conta = conta
                };
            }
            catch (Exception ex)
            {
                var error = "Um erro ocorreu durante a busca da conta a pagar";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                responseAPI.Message = error + " - " + ex.Message;
            }

            return responseAPI;
        }

        /// <summary>
        /// Inserir conta a pagar
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="c">Cabeçalho e parcelas da conta a pagar</param>
        /// <returns>Status da inserção e a mensagem</returns>
        public object InserirContaAPagar(int cdEmpresa, ContaPagar c)
        {
            var responseAPI = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // The four required codes are checked in this order, and the first one missing
                // throws. The null-conditional also catches a missing parent object.
                if (c.Fornecedor?.CdFornecedor == null)
                    throw new ArgumentException("O código do fornecedor deve ser informado");

                if (c.ContaContabil?.CdContaContabil == null)
                    throw new ArgumentException("O código da conta contábil deve ser informado");

                if (c.TipoDocumento?.CdTipoDocumento == null)
                    throw new ArgumentException("O código do tipo de documento deve ser informado");

                if (c.CentroCusto?.CdCentroCusto == null)
                    throw new ArgumentException("O código do centro de custo deve ser informado");

                var fornecedorService = new FornecedorService();
                // The supplier counts as existing when the Status of the SelecionarFornecedor
                // response is true.
                var isValid = fornecedorService.SelecionarFornecedor(cdEmpresa, c.Fornecedor.CdFornecedor, null, true).Status;
                if (!isValid)
                    throw new ArgumentException($"O fornecedor informado não existe (código {c.Fornecedor.CdFornecedor})");

                // Sum skips null installment values and compares the result with the nullable
                // total. With installments 100 and 50.50, a total of 150.50 passes and a total of
                // 150 throws with both figures. A null ValorTotal never equals the sum, so it
                // always throws.
                var parcelasSum = c.Parcelas.Sum(p => p.ValorParcela);
                if (parcelasSum != c.ValorTotal)
                    throw new ArgumentException($"A soma das parcelas não condiz com o valor total da conta - Total Parcelas: {parcelasSum} | Total conta: {c.ValorTotal}");

                // Binding also checks each installment's document type and throws for the first
                // one missing.
                var cp = BindclsContaPagar(c);

                // CdUsuario must have a value, or .Value throws and the catch handles it.
                cp.Inserir(c.CdUsuario.Value);

                responseAPI.Status = true;
                // Status is always true at this point, so the success text is always used.
                responseAPI.Message = responseAPI.Status ? "Conta a pagar cadastrada!" : "Não foi possível cadastrar a conta a pagar";

                // The new account's code is recovered by searching unpaid rows with the same
                // document number and taking the highest cd_conta_pagar. The result is null when
                // nothing matches.
                var row = cp.Pesquisar(int.MinValue, int.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, false, int.MinValue, c.NrDocumento, int.MinValue).AsEnumerable().OrderByDescending(r => r.GetValue<int>("cd_conta_pagar")).FirstOrDefault();
                var cdContaPagar = row?.GetValue<int>("cd_conta_pagar");

                return new
                {
                    responseAPI.Status,
                    responseAPI.Message,
                    CdContaPagar = cdContaPagar
                };
            }
            catch (Exception ex)
            {
                var error = "Um erro ocorreu durante o cadastro da conta a pagar";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                // Appends to the existing Message with a leading space, as in
                // BuscarParcelasPaginado.
                responseAPI.Message += " " + error + " - " + ex.Message;

            }

            return responseAPI;
        }

        /// <summary>
        /// Alterar a conta a pagar
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="c">Cabeçalho e parcelas da conta a pagar</param>
        /// <returns>Status da alteração e a mensagem</returns>
        public object AlterarContaAPagar(int cdEmpresa, ContaPagar c)
        {
            var responseAPI = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // An update needs the account code; the other header codes are optional here and
                // become int.MinValue in BindclsContaPagar.
                if (!c.CdContaPagar.HasValue)
                    throw new ArgumentException("O código da conta a pagar deve ser informado");

                // The supplier is checked only when one is sent.
                if (c.Fornecedor?.CdFornecedor != null)
                {
                    var fornecedorService = new FornecedorService();
                    var isValid = fornecedorService.SelecionarFornecedor(cdEmpresa, c.Fornecedor.CdFornecedor, null, true).Status;
                    if (!isValid)
                        throw new ArgumentException($"O fornecedor informado não existe (código {c.Fornecedor.CdFornecedor})");
                }

                // Uses the same sum rule as insertion, so a null total also fails here.
                var parcelasSum = c.Parcelas.Sum(p => p.ValorParcela);
                if (parcelasSum != c.ValorTotal)
                    throw new ArgumentException($"A soma das parcelas não condiz com o valor total da conta - Total Parcelas: {parcelasSum} | Total conta: {c.ValorTotal}");

                var cp = BindclsContaPagar(c);

                // As in insertion, CdUsuario must have a value.
                cp.Alterar(c.CdUsuario.Value);

                responseAPI.Status = true;
                responseAPI.Message = responseAPI.Status ? "Conta a pagar alterada!" : "Não foi possível alterar a conta a pagar";

                return new
                {
                    responseAPI.Status,
                    responseAPI.Message
                };
            }
            catch (Exception ex)
            {
                var error = "Um erro ocorreu durante a alteração da conta a pagar";
                Methods.RegistraExecption(SERVICO, error, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                responseAPI.Message = error + " - " + ex.Message;
            }

            return responseAPI;
        }

        /// <summary>
        /// Apagar uma parcela da conta a pagar
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdContaPagar">Código da conta a pagar</param>
        /// <param name="cdParcela">Código da parcela</param>
        /// <param name="cdUsuario">Código do usuário solicitante</param>
        /// <returns>Status da operação de apagar</returns>
        public Response ApagarParcela(int cdEmpresa, int cdContaPagar, int cdParcela, int cdUsuario)
        {
            var responseAPI = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var cp = new clsContaPagar();
                // Deletes by account code and installment code, passing the requesting user along.
                cp.Excluir(cdContaPagar, cdParcela, cdUsuario);

                responseAPI.Status = true;
                responseAPI.Message = "Parcela apagada!";
            }
            catch (Exception ex)
            {
                var errorMessage = "Um erro ocorreu ao tentar apagar a parcela";
                Methods.RegistraExecption(SERVICO, errorMessage, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                responseAPI.Message = errorMessage + " - " + ex.Message;
            }

            return responseAPI;
        }

        /// <summary>
        /// Popular a classe clsContaPagar da negocio.dll
        /// </summary>
        /// <param name="c">Dados do cabeçalho e parcelas a bindar</param>
        /// <returns>Classe clsContaPagar da negocio.dll populada</returns>
        private clsContaPagar BindclsContaPagar(ContaPagar c)
        {
            // The installments go into a non-generic ArrayList because that is what
            // ContaPagarVencimento is assigned below.
            var cpv = new ArrayList();
            var parcelas = c.Parcelas
                .Select((parcela, index) =>
                {
                    // The 1-based position is used both in the error text and in NumeroParcela.
                    var indexAux = index + 1;

                    // Because of the ToList below, this check runs for every installment before
                    // the header object is built.
                    if (parcela.TipoDocumento?.CdTipoDocumento == null)
                        throw new ArgumentNullException($"O código do tipo de documento deve ser informado na {indexAux}° parcela ");

                    var item = new clsContaPagarVencimento();
                    // A new installment without CdParcela gets int.MinValue, and so does the
                    // account code on insertion.
                    item.CodigoContaPagarParcela = parcela.CdParcela ?? int.MinValue;
                    item.CodigoContaPagar = c.CdContaPagar ?? int.MinValue;
                    // The number follows list order, so the third of four installments becomes
                    // "3/4".
                    item.NumeroParcela = $"{indexAux}/{c.Parcelas.Count}";
                    item.CodigoTipoDocumento = parcela.TipoDocumento.CdTipoDocumento.Value;
                    item.CodigoBanco = parcela.Banco?.CdBanco ?? int.MinValue;
                    // ValorParcela and Vencimento must be non-null, or .Value throws
                    // InvalidOperationException.
                    item.ValorParcela = parcela.ValorParcela.Value;
                    item.DataParcela = parcela.Vencimento.Value;

                    return item;
                })
                .ToList();

            cpv.AddRange(parcelas);

            var cp = new clsContaPagar();
            // Missing optional header values become MinValue sentinels or empty strings, the same
            // convention used in the searches.
            cp.CodigoContaPagar = c.CdContaPagar ?? int.MinValue;
            cp.CodigoFornecedor = c.Fornecedor?.CdFornecedor ?? int.MinValue;
            cp.CodigoContaContabil = c.ContaContabil?.CdContaContabil ?? int.MinValue;
            cp.CodigoTipoDocumento = c.TipoDocumento?.CdTipoDocumento ?? int.MinValue;
            cp.NumeroDocumento = c.NrDocumento ?? string.Empty;
            cp.CentroCusto = c.CentroCusto?.CdCentroCusto ?? int.MinValue;
            cp.DataEmissao = c.DataEmissao ?? DateTime.MinValue;
            cp.DataDespesa = c.DataDespesa ?? DateTime.MinValue;
            cp.ValorTotal = c.ValorTotal ?? decimal.MinValue;
            cp.Observacao = c.Observacao ?? string.Empty;
            cp.ContaPagarVencimento = cpv;

            return cp;
        }
    }
}
