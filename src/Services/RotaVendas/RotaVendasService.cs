/*
 * Lists sales routes for an account executive and expands each route into its customers, their
 * addresses, the people at each address and their phones. ConsultarRotaVendas validates the
 * executive code, points the session connection string at the company's database, runs a paged
 * search and loads each returned route in full through BindRotaVendas. BindRotaVendas issues
 * further queries per customer, per address and per person, so one page of routes fans out into
 * many database calls. Success returns an anonymous object with status, message and the routes
 * projected to RotaVendasModelDto, while errors return a Response carrying the error message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Cliente;
using WebApi.Models.Endereco;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Tipos;
using egestao.Negocio;

namespace WebApi.Services.RotaVendas
{
    public class RotaVendasService : egestao.Ipadraopagina, IRotaVendasService
    {
        /// <summary>
        /// Service name used by Methods.RegistraExecption in the catch.
        /// </summary>
        private const string SERVICO = "Rotas de Vendas";

        private egestao.Paginas.Externo.eGestaoIntegracaoSystax objLog = new egestao.Paginas.Externo.eGestaoIntegracaoSystax();

        /// <summary>
        /// Returns either the anonymous success object or a Response, hence the object return type.
        /// pageCount and pageNumber pass straight to the search.
        /// </summary>
        public object ConsultarRotaVendas(int cdEmpresa, int pageCount, int pageNumber, RotaVendasModel rotas)
        {
            Response response = new Response();

            try
            {

                // A null model and a code of 0 are both rejected here, unlike the int.MinValue
                // markers used for the other filters.
                if ((rotas?.CodigoExecutivoConta ?? 0) == 0)
                {
                    response.Status = false;
                    response.Message = "Favor informar o código do executivo de contas.";
                    return response;
                }

                // Set before any query in this method is issued.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsRotaVendas rotaVendas = new clsRotaVendas();
                // An unspecified client and dates go in as int.MinValue and DateTime.MinValue, and
                // the last argument is passed as an empty string.
                var busca = rotaVendas.Pesquisar((rotas?.CodigoCliente ?? int.MinValue), (rotas?.CodigoExecutivoConta ?? int.MinValue), (rotas?.DataDe ?? DateTime.MinValue), (rotas?.DataAte ?? DateTime.MinValue), pageCount, pageNumber, string.Empty);

                // Getting no table at all is treated as an error, whereas an empty table yields a
                // "not found" response.
                if (busca.Tables.Count == 0)
                    throw new Exception("Nenhuma tabela foi retornada na seleção de Rotas de Vendas");

                List<RotaVendasModel> listaRotaVendas = new List<RotaVendasModel>();

                foreach (DataRow item in busca.Tables[0].Rows)
                {
                    // Each row contributes only its cd_rota_vendas, and the route is then loaded
                    // again in full, one load per row.
                    listaRotaVendas.Add(BindRotaVendas(int.Parse(item["cd_rota_vendas"].ToString())));
                }

                // Status reflects only whether the page had rows.
                response.Status = listaRotaVendas.Count > 0;
                response.Message = response.Status ? "Busca realizada" : "Rotas de Vendas não encontrados";

                // Select is lazy, so the DTO projection runs when the caller enumerates Rotas.
                // Clientes keeps the same list of anonymous objects.
                return new
                {
                    response.Status,
                    response.Message,
                    Rotas = listaRotaVendas.Select(x => new RotaVendasModelDto()
                    {
                        CodigoRota = x.CodigoRota,
                        CodigoExecutivoConta = x.CodigoExecutivoConta,
                        Clientes = x.Clientes,
                        Data = x.Data,
                    })
                };

            }
            catch (Exception ex)
            {
                // Status is left as it was. When the search returns no tables, the message reads
                // "Um erro ocorreu durante a consulta das Rotas de Vendas - Nenhuma tabela foi
                // retornada na seleção de Rotas de Vendas".
                string msg = "Um erro ocorreu durante a consulta das Rotas de Vendas";

                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = msg + " - " + ex.Message;
            }

            return response;
        }

        /// <summary>
        /// A null code is loaded as Int32.MinValue.
        /// </summary>
        public static RotaVendasModel BindRotaVendas(int? codigoRotaVendas)
        {
            clsRotaVendas rota = new clsRotaVendas();
            rota.Carregar((codigoRotaVendas ?? Int32.MinValue));

            // Clientes starts as an empty list, so a route without clients returns an empty list
            // rather than null.
            RotaVendasModel model = new RotaVendasModel()
            {
                CodigoRota = rota.CodigoRota,
                Data = rota.Data,
                CodigoExecutivoConta = rota.CodigoExecutivo,
                Clientes = new List<dynamic>(),
            };

            if (rota.Clientes.Rows.Count > 0)
            {

                List<dynamic> objetosRetorno = new List<dynamic>();
                rota.Clientes.Select().ToList().ForEach(x =>
                {
                    // Each client becomes an anonymous object with id, nm_cliente and Enderecos.
                    // Enderecos comes from table 2 of the client search when that search returns
                    // at least three tables, and is null otherwise. When the count passes, the
                    // same search is issued a second time to read that table.
                    objetosRetorno.Add(
                            new
                            {
                                id = int.Parse(x["cd_cliente"].ToString()),
                                nm_cliente = x["ds_razao_social"].ToString(),

                                Enderecos = new clsCliente().Pesquisar(int.Parse(x["cd_cliente"].ToString()), null, null, null, string.Empty, string.Empty, int.MinValue, false).Tables.Count >= 3 ? new clsCliente().Pesquisar(int.Parse(x["cd_cliente"].ToString()), null, null, null, string.Empty, string.Empty, int.MinValue, false).Tables[2].AsEnumerable().Select(row =>
                                {
                                    // Each address row is reselected by its code to get the full
                                    // address and its people.
                                    var cd_endereco = row.GetValue<int>("cd_endereco");
                                    EnderecoModel enderecoRetorno = null;
                                    var enderecoSelected = new clsEndereco() { Codigo = cd_endereco }.Selecionar();

                                    // Only a result of exactly two tables is used, with table 0
                                    // holding the address and table 1 its people. Any other shape
                                    // leaves a null entry in the Enderecos list.
                                    if (enderecoSelected.Tables.Count == 2)
                                    {
                                        var endereco = enderecoSelected.Tables[0];

                                        // Maps the first table to one EnderecoModel, and people
                                        // are attached only when that mapping yields an object.
                                        enderecoRetorno = Methods.DataTableToSingleObject<EnderecoModel>(endereco, true);

                                        if (enderecoRetorno != null)
                                        {
                                            enderecoRetorno.Pessoas = enderecoSelected.Tables[1].AsEnumerable().Select(rowPessoa =>
                                            {
                                                // Each person is loaded individually by cd_pessoa to
                                                // reach the cargo, documents, email and telephones.
                                                var cd_pessoa = rowPessoa.GetValue<int>("cd_pessoa");
                                                clsPessoa pessoaSelected = new clsPessoa
                                                {
                                                    CodigoPessoa = cd_pessoa,
                                                };
                                                pessoaSelected.Carregar(cd_pessoa);

                                                // Phones are read from the Telefones collection cast
                                                // to clsTelefone, and each is mapped to a Contato
                                                // with its type code and description.
                                                return new Pessoa
                                                {
                                                    CdPessoa = cd_pessoa,
                                                    Cargo = new CargoModel
                                                    {
                                                        CdCargo = pessoaSelected.Cargo,
                                                        Cargo = pessoaSelected.DescricaoCargo,
                                                    },
                                                    Cpf = pessoaSelected.CPF,
                                                    Rg = pessoaSelected.RG,
                                                    Email = pessoaSelected.email, 
                                                    Nome = pessoaSelected.Nome,
                                                    Contatos = pessoaSelected.Telefones.Cast<clsTelefone>().Select(t => new Contato
                                                        {
                                                            CdContato = t.CodigoTelefone,
                                                            Ddd = t.DDD,
                                                            Ddi = t.DDI,
                                                            Telefone = t.Telefone,
                                                            Tipo = new TipoTelefoneModel
                                                            {
                                                                CdTipoTelefone = t.TipoTelefone,
                                                                TipoTelefone = t.DescricaoTipoTelefone,
                                                            }
                                                        }).ToList()
                                                };
                                            }).ToList();
                                        }
                                    }

                                    // Null when the address could not be read in the expected
                                    // two-table shape.
                                    return enderecoRetorno;
                                }).ToList() : null,
                            }
                        );
                });

                // Replaces the initial empty list only when the route has clients.
                model.Clientes = objetosRetorno;
            }

            return model;
        }
    }
}
