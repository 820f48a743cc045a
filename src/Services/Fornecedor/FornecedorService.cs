/*
 * Registers, changes and looks up suppliers in a company's database through the egestao
 * clsFornecedor business class. Every public method first puts the company's connection string in
 * the session and then works on clsFornecedor. Writes go through BindclsFornecedor, which turns
 * the API model into a clsFornecedor with empty strings, int.MinValue, DateTime.MinValue or false
 * in place of null values. Inserting then calls SelecionarFornecedor to read back the new
 * supplier's code by CNPJ or CPF. Failures are logged under Fornecedor with the company code and
 * returned as a Response carrying the error text.
 */
using egestao.Negocio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.Fornecedor;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Fornecedor
{
    public class FornecedorService : egestao.Ipadraopagina, IFornecedorService
    {
        private const string SERVICO = "Fornecedor";

        public object AlterarFornecedor(int cdEmpresa, Models.Fornecedor.Fornecedor fornecedor)
        {
            Response response = new Response();

            try
            {
                // The code names the supplier to change, so it is required; a null fornecedor
                // throws here as well and ends in the catch.
                if (!fornecedor.CdFornecedor.HasValue)
                {
                    throw new ArgumentException("O código do fornecedor não pode ser nulo");
                }

                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsFornecedor f = BindclsFornecedor(fornecedor);

                // CdUsuario.Value throws when the user code is null, and that is reported through
                // the catch like any other failure.
                f.Alterar(fornecedor.CdUsuario.Value);

                response.Status = true;
                response.Message = response.Status ? "Fornecedor alterado!" : "Não foi possível alterar o fornecedor";

                if (response.Status)
                {
                    return new { Status = response.Status, Message = response.Message };
                }

            }
            catch (Exception ex)
            {
                string strMessageDefault = "Um erro ocorreu durante a alteração do fornecedor";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }

        public object InserirFornecedor(int cdEmpresa, Models.Fornecedor.Fornecedor fornecedor)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Any code sent by the caller is cleared, so the binding gives Codigo the value
                // int.MinValue.
                fornecedor.CdFornecedor = null;

                clsFornecedor f = BindclsFornecedor(fornecedor);

                // A billing condition or country not given in the request is filled from the
                // company's defaults before the insert.
                if (f.CodigoCondicaoFaturamento == int.MinValue)
                {
                    f.CodigoCondicaoFaturamento = Methods.BuscarCondicaoFaturamentoPadrao(cdEmpresa).CdCondicaoFaturamento.Value;
                }

                if (f.CodigoPais == int.MinValue)
                {
                    f.CodigoPais = Methods.BuscarPaisPadrao(cdEmpresa).CdPais.Value;
                }

                f.Inserir(fornecedor.CdUsuario.Value);

                // The new code is read back by looking the supplier up by document. If the lookup
                // finds no supplier, the insert still succeeded and the code comes back null.
                ResponseFornecedor responseBusca = SelecionarFornecedor(cdEmpresa, null, fornecedor.Cnpj ?? fornecedor.Cpf);

                response.Status = true;
                response.Message = response.Status ? "Fornecedor cadastrado!" : "Não foi possível cadastrar o fornecedor";

                if (response.Status)
                {
                    // When Cnpj is an empty string, Cnpj ?? Cpf passes that empty string, the
                    // lookup rejects it for not having 11 or 14 digits, and CodigoFornecedor comes
                    // back null.
                    return new { Status = response.Status, Message = response.Message, CodigoFornecedor = responseBusca.Fornecedor?.CdFornecedor };
                }

            }
            catch (Exception ex)
            {
                string strMessageDefault = "Um erro ocorreu durante o cadastro do fornecedor";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }


        public ResponseFornecedor SelecionarFornecedor(int cdEmpresa, int? cdFornecedor, string documento, bool checkExist = false)
        {
            ResponseFornecedor response = new ResponseFornecedor();

            try
            {
                // At least one key is needed; an empty string still counts as a document and then
                // fails the digit count below.
                if (!cdFornecedor.HasValue && documento == null)
                {
                    throw new ArgumentException("O código do fornecedor ou documento - CPF ou CNPJ, devem ser informados");
                }

                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                string cpf = string.Empty;
                string cnpj = string.Empty;

                if (documento != null)
                {
                    // Only the digits are searched, so spaces and a CPF or CNPJ mask are dropped.
                    documento = new string(documento.Where(char.IsDigit).ToArray());
                    // After filtering, the digit count picks the field: 14 digits search as CNPJ
                    // and 11 as CPF; for example 123.456.789-09 becomes 12345678909 and is
                    // searched as a CPF.
                    if (documento?.Trim().Length == 14)
                    {
                        cnpj = documento;
                    }
                    else if (documento?.Trim().Length == 11)
                    {
                        cpf = documento;
                    }
                    else
                    {
                        throw new ArgumentException("CPF ou CNPJ informados não contém 11 ou 14 dígitos.");
                    }
                }
                
                Models.Fornecedor.Fornecedor fornecedor = null;

                if (cdFornecedor.HasValue)
                {

                    // With a code, one page of size one is read, since the 1, 1 arguments sit
                    // where SelecionarFornecedores passes pageCount and pageNumber; any CPF or
                    // CNPJ from the document is passed as a filter too.
                    var ds = new clsFornecedor().Pesquisar(cdFornecedor.Value, string.Empty, string.Empty, cnpj, cpf, 1, 1, string.Empty, int.MinValue);
                    var dt = ds.Tables[0];

                    fornecedor = Methods.DataTableToSingleObject<Models.Fornecedor.Fornecedor>(dt, true);

                    // The found supplier's CNPJ replaces the one from the document, or empty when
                    // nothing was found, so a supplier without CNPJ skips the second search unless
                    // a CPF was given.
                    cnpj = fornecedor?.Cnpj ?? string.Empty;
                }

                if (cnpj != string.Empty || cpf != string.Empty)
                {
                    // When checkExist is true the document search is skipped: a call with only a
                    // document then always reports not found, and a call with a code keeps the
                    // result of the code search.
                    if (!checkExist)
                    {
                        // Without checkExist, the search by document replaces any result of the
                        // code search.
                        DataTable dt = new clsFornecedor().Pesquisar(string.Empty, string.Empty, string.Empty, cnpj, cpf);
                        fornecedor = Methods.DataTableToSingleObject<Models.Fornecedor.Fornecedor>(dt, true);
                    }
                }

                // Not found is not an exception: the default response is returned with Status
                // false and no supplier.
                response.Status = fornecedor != null;
                response.Message = response.Status ? "Fornecedor encontrado" : "Fornecedor não encontrado";

                if(response.Status)
                {
                    return new ResponseFornecedor { 
                        Status = response.Status,
                        Message = response.Message,
                        Fornecedor = fornecedor
                    };
                }
            }
            catch (Exception ex)
            {
                string strMessageDefault = "Um erro ocorreu durante a busca do fornecedor";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }

        public object SelecionarFornecedores(int cdEmpresa, int pageCount, int pageNumber, Models.Fornecedor.Fornecedor fornecedor)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Filters left null become empty strings and the code is sent as int.MinValue; CPF
                // is never a filter here, only razão social, nome fantasia and CNPJ.
                var ds = new clsFornecedor().Pesquisar(int.MinValue, fornecedor?.RazaoSocial ?? string.Empty, fornecedor?.NomeFantasia ?? string.Empty, fornecedor?.Cnpj ?? string.Empty, string.Empty, pageCount, pageNumber, string.Empty, int.MinValue);
                var dt = ds.Tables[0];

                var fornecedores = Methods.DataTableToList<Models.Fornecedor.Fornecedor>(dt, true);

                // An empty list still gives Status true; only a null list gives false.
                response.Status = fornecedores != null;
                response.Message = response.Status ? "Fornecedores retornados" : "Não foi possível buscar os fornecedores";

                return new
                {
                    Status = response.Status,
                    Message = response.Message,
                    Fornecedores = fornecedores
                };

            }
            catch (Exception ex)
            {
                string strMessageDefault = "Um erro ocorreu durante a busca de fornecedores";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }

        private clsFornecedor BindclsFornecedor(Models.Fornecedor.Fornecedor f)
        {
            ArrayList lstEndereco = new ArrayList();
            // Each address is converted by its own BindClsEndereco; a null Enderecos makes Select
            // throw ArgumentNullException, which the calling method catches.
            lstEndereco.AddRange(f.Enderecos.Select(e => e.BindClsEndereco()).ToList());

            // InserirFornecedor looks for int.MinValue in CodigoCondicaoFaturamento and CodigoPais
            // to fill in defaults, and PercentualDolar is always set to 100.
            clsFornecedor clsFornecedor = new clsFornecedor
            {
                Codigo = f.CdFornecedor ?? int.MinValue,
                RazaoSocial = f.RazaoSocial ?? string.Empty,
                NomeFantasia = f.NomeFantasia ?? string.Empty,
                IE = f.InscricaoEstadual ?? string.Empty,
                CPF = f.Cpf ?? string.Empty,
                CNPJ = f.Cnpj ?? string.Empty,
                ContaContabil = f.ContaContabil?.CdContaContabil ?? int.MinValue,
                CodigoCondicaoFaturamento = f.CondicaoFaturamento?.CdCondicaoFaturamento ?? int.MinValue,
                DataInicioContrato = f.InicioContrato ?? DateTime.MinValue,
                DataTermino = f.TerminoContrato ?? DateTime.MinValue,
                AceitaPix = f.AceitaPix ?? false,
                CodigoPais = f.Pais?.CdPais ?? int.MinValue,
                Endereco = lstEndereco,
                PercentualDolar = 100
            };

            return clsFornecedor;
        }
    }
}
