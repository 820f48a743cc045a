/*
 * Handles sales orders for the web API: inserting, updating, deleting, searching and loading them,
 * plus the executive indicators, the price table, the order status, submitting the signed invoice
 * XML and saving order labels. Each public method that touches company data first stores that
 * company's connection string in the HTTP session entry "v_connectionstring", then works through
 * the business-layer classes. On success a method returns an anonymous object with Status, Message
 * and its payload. On any exception it logs through Methods.RegistraExecption and returns a
 * Response whose Message joins a fixed text with the exception text. Insert and update share
 * BindClsPedidoVenda, which turns the API model into a clsPedidoVenda, working out each item's
 * discount, the commission and the order total.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using egestao.Paginas;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Models;
using WebApi.Models.Cliente;
using WebApi.Models.Endereco;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.PedidoVenda;
using WebApi.Models.Produtos;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;
using WebApi.Models.TabelaPreco;
using WebApi.Models.Tipos;
using WebApi.Helpers;
using clsPedidoVenda = egestao.Negocio.Segmento.Terceirista.clsPedidoVenda;
using clsPedidoVendaProduto = egestao.Negocio.Segmento.Terceirista.clsPedidoVendaProduto;
using clsProduto = egestao.Negocio.Segmento.Terceirista.clsProduto;

namespace WebApi.Services.PedidoVenda
{
    /// <summary>
    /// Service de pedido de venda.
    /// </summary>
    public class PedidoVendaService : IPedidoVendaService
    {
        /// <summary>
        /// Service name passed as the first argument to every exception log call in this class, so
        /// all of its log entries are grouped under one label.
        /// </summary>
        private const string servico = "Pedido de venda";

        /// <summary>
        /// Registra um pedido de venda
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="pv">Modelo</param>
        /// <returns></returns>
        public object InserirPedidoVenda(int cdEmpresa, PedidoVendaModel pv)
        {
            // This instance is returned only on the failure path, carrying the error message set
            // in the catch block; the success path returns a new anonymous object instead.
            Response response = new Response();
            try
            {
                // The session entry is set before any business object is built, so the objects
                // below work against the company given in the route and not against a value left
                // from an earlier request.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                bool liberado = clsStaticConfiguracaoSistema.objConfig.UtilizaLiberacaoAutomaticaPedidoVenda;

                // A missing client code throws ArgumentException, which the catch below turns into
                // "Erro durante a inserção do pedido de venda - É necessário informar o código do
                // cliente"; a null Cliente fails the same way with a NullReferenceException.
                if (!pv.Cliente.CdCliente.HasValue)
                    throw new ArgumentException("É necessário informar o código do cliente");

                // Informa a empresa para o modelo:
                pv.CdEmpresaAdmin = cdEmpresa;

                // CdEmpresaAdmin must be set before this call, because BindClsPedidoVenda picks
                // the discount formula from it.
                clsPedidoVenda pedidoVendaCls = BindClsPedidoVenda(pv);

                // Usuario.Value throws InvalidOperationException when no user is given; the catch
                // below reports it like any other error.
                int? cdPedido = pedidoVendaCls.Inserir(pv.Usuario.Value);

                response.Status = true;
                response.Message = "Pedido inserido com sucesso";

                // Success is reported whenever Inserir returns without throwing, even if the code
                // it returns is null.
                return new { response.Status, response.Message, cdPedido };
            }
            catch (Exception e)
            {
                string errorMsg = "Erro durante a inserção do pedido de venda";
                // MethodBase.GetCurrentMethod().Name is evaluated in this method, so the log
                // records "InserirPedidoVenda" as the origin.
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Altera um pedido de venda já existente
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="pv"></param>
        /// <returns></returns>
        public object AlterarPedidoVenda(int cdEmpresa, PedidoVendaModel pv)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // The order code is checked first because BindClsPedidoVenda would otherwise fill
                // CodigoPedidoVenda with int.MinValue and Alterar would get no real order.
                if (!pv.CdPedidoVenda.HasValue)
                    throw new ArgumentException("É necessário informar o código do pedido de venda");

                if (!pv.Cliente.CdCliente.HasValue)
                    throw new ArgumentException("É necessário informar o código do cliente");

                // Informa a empresa para o modelo:
                pv.CdEmpresaAdmin = cdEmpresa;

                clsPedidoVenda pedidoVendaCls = BindClsPedidoVenda(pv);
                // Alterar signals success with 0; any other code is placed in the message, so a
                // return of 3 gives "Não foi possível alterar o pedido de venda - (3)" with Status
                // left unset.
                int codigoRetorno = pedidoVendaCls.Alterar(pv.Usuario.Value);
                if (codigoRetorno == 0)
                {
                    response.Status = true;
                    response.Message = "Pedido alterado com sucesso";
                }
                else
                {
                    response.Message = $"Não foi possível alterar o pedido de venda - ({codigoRetorno})";
                }
            }
            catch (Exception e)
            {
                string errorMsg = "Erro durante a alteração do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Retorna indicadores de um executivo de conta
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="cdExecutivoConta"></param>
        /// <returns></returns>
        public object BuscarIndicadorExecutivoConta(int cdEmpresa, int cdExecutivoConta)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsExecutivoConta exec = new clsExecutivoConta();
                // Consolidado is set before Indicador is called, so the query runs with that
                // option on.
                exec.Consolidado = true;

                DataTable data = exec.Indicador(cdExecutivoConta);
                List<Indicador> indicadoresExecutivoConta = Methods.DataTableToList<Indicador>(data, true);

                // Status is false only when the conversion returns null; an empty list still
                // reports "Busca realizada".
                response.Status = indicadoresExecutivoConta != null;
                response.Message = response.Status
                    ? "Busca realizada"
                    : "Informações não encontradas";

                return new { response.Status, response.Message, indicadoresExecutivoConta };
            }
            catch (Exception e)
            {
                string errorMsg = $"Erro durante a busca dos indicadores para o Executivo";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Retorna os pedidos de venda de acordo com as opções informadas no modelo de filtro
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="pageCount">Quantidade de registros por página</param>
        /// <param name="pageNumber">Número da página</param>
        /// <returns></returns>
        public object BuscarPedidosVenda(int cdEmpresa, int pageCount, int pageNumber, PedidoVendaModel pv)
        {
            Response response = new Response();
            try
            {
                // A null filter model gives false here, and the value is passed below as
                // selecionaClienteSemFinanceiro.
                bool consolidado = pv?.Consolidado ?? false;
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsPedidoVenda cls = new clsPedidoVenda();
                bool atendidoParcial = false;

                // Because ?? binds tighter than ?:, this reads (Faturado ?? false) ? Faturado :
                // IndStatus; a request with Faturado = true overrides whatever status it carried.
                if (pv != null) pv.IndStatus = pv.Faturado ?? false ? clsPedidoVenda.eStatusPedidoVenda.Faturado : pv.IndStatus;

                DataSet ds = cls.Pesquisar(pv?.Cliente?.CdCliente ?? int.MinValue, codigoPessoa: default,  razaoSocial: default ,pv?.ExecutivoConta?.CdExecutivoConta ?? int.MinValue, pv == null || pv.IndStatus == clsPedidoVenda.eStatusPedidoVenda.Todos
                    ? clsPedidoVenda.eStatusPedidoVenda.SemConsulta
                    : pv.IndStatus, 
                    codigoCondicao: int.MinValue, pv?.CdPedidoVenda ?? int.MinValue, codigoPropostaFornecedor: default, dataInicio: DateTime.MinValue, 
                    dataFim: DateTime.MinValue, codigoCondFaturamento: int.MinValue, pv?.Liberado ?? true, clsPedidoVenda.eEcommerce.Todos, enviadoEmail: atendidoParcial, 
                    cdGrupoClientes: int.MinValue, cdSegmento: int.MinValue, cdEstado: int.MinValue, cdPais: int.MinValue, cidade: int.MinValue, indOrigem: int.MinValue, ordenacao: -1, 
                    registros: pageCount, paginaAtual: pageNumber, cdRepresentante: default, cdGruposEC: int.MinValue, vendaAssistida: false, cdGrupoEmpresa: int.MinValue, 
                    cdTipoDocumento: int.MinValue, dataInclusaoDe: pv?.DataInclusaoDe ?? DateTime.MinValue, dataInclusaoAte: pv?.DataInclusaoAte ?? DateTime.MinValue, cdCategoria: int.MinValue,
                    cdSubCategoria: int.MinValue, selecionaClienteSemFinanceiro: consolidado, cdFornecedor: int.MinValue, indicaFiltroFornecedor: false, nomeFornecedor: string.Empty, 
                     cdProduto: pv?.codigoProduto ?? int.MinValue);

                // Guards Tables[0] below, so an empty DataSet gives a readable message instead of
                // an IndexOutOfRangeException.
                if (ds.Tables.Count == 0) throw new Exception("Nenhuma tabela foi retornada na seleção de pedidos de venda");

                DataTable table = ds.Tables[0];
                // The two client-name columns are renamed before conversion. The
                // DataColumnCollection indexer returns null for an unknown name, so if either
                // column is missing the rename throws NullReferenceException and the search fails
                // through the catch.
                table.Columns["ds_nome_fantasia_cliente"].ColumnName = "ds_nome_fantasia";
                table.Columns["ds_razao_social_cliente"].ColumnName = "ds_razao_social";

                List<PedidoVendaModel> pedidosVenda = Methods.DataTableToList<PedidoVendaModel>(table, true);

                response.Status = pedidosVenda != null;
                response.Message = response.Status 
                    ? "Busca realizada" 
                    : "Pedidos não encontrados";

                return new { response.Status, response.Message, pedidosVenda };
            }
            catch (Exception e)
            {
                string errorMsg = "Um erro ocorreu durante a consulta dos pedidos de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Retorna um pedido de venda de acordo com o código informado
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="cdPedidoVenda"></param>
        /// <returns></returns>
        public object BuscarPedidoVenda(int cdEmpresa, int cdPedidoVenda)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Carregar fills cls with the order header and its product list; every field read
                // below comes from this one load.
                clsPedidoVenda cls = new clsPedidoVenda();
                cls.Carregar(cdPedidoVenda);

                clsRelatorios relPedidoVenda = new clsRelatorios();
                // The order code is an int, so the interpolated command text holds only digits for
                // it. The table it returns is read later for kit components and suggested lots.
                var procedure = $"pr_segmento_terceirista_relatorio_expedicao {cdPedidoVenda}, 1, null, 1";
                DataTable dtProdutosGeral = relPedidoVenda.ExecutarComandoString(procedure);

                EnderecoModel endereco = null;
                // The address is looked up by the order's own client address code, not by any
                // address on the client record.
                clsEndereco clsEndereco = new clsEndereco() { Codigo = cls.CodigoEnderecoCliente };
                DataSet dsEndereco = clsEndereco.Selecionar();
                // The data is used only when exactly two tables come back: the address, then its
                // people. In any other case endereco stays null and the client's Enderecos list
                // holds a single null entry.
                if (dsEndereco.Tables.Count == 2)
                {
                    endereco = Methods.DataTableToSingleObject<EnderecoModel>(dsEndereco.Tables[0], true);
                    // Only rows whose cd_pessoa equals the order's CodigoPessoa are kept, so at
                    // most the order's contact person is returned. Each kept row triggers its own
                    // clsPessoa.Carregar.
                    endereco.Pessoas = dsEndereco.Tables[1].AsEnumerable().Where(row => row.GetValue<int>("cd_pessoa") == cls.CodigoPessoa).Select(rowPessoa =>
                    {
                        var cdPessoa = rowPessoa.GetValue<int>("cd_pessoa");
                        clsPessoa pessoa = new clsPessoa() { CodigoPessoa = cdPessoa };
                        pessoa.Carregar(cdPessoa);

                        // Contatos keeps only the phone whose code equals the order's
                        // CodigoTelefone, so a person returns either that one number or an empty
                        // list.
                        return new Pessoa()
                        {
                            CdPessoa = cdPessoa,
                            Cargo = new CargoModel() { CdCargo = pessoa.Cargo, Cargo = pessoa.DescricaoCargo },
                            Cpf = pessoa.CPF,
                            Rg = pessoa.RG,
                            Email = pessoa.email,
                            Nome = pessoa.Nome,
                            Contatos = pessoa.Telefones.Cast<clsTelefone>()
                                .Where(telefone => telefone.CodigoTelefone == cls.CodigoTelefone)
                                .Select(t => new Contato()
                                {
                                    CdContato = t.CodigoTelefone,
                                    Ddd = t.DDD,
                                    Ddi = t.DDI,
                                    Telefone = t.Telefone,
                                    Tipo = new TipoTelefoneModel() { CdTipoTelefone = t.TipoTelefone, TipoTelefone = t.DescricaoTipoTelefone }
                                }).ToList()
                        };
                    }).ToList();
                }

                // DescontoCliente is read from the first product's PercentualDescontoCliente, or
                // -1 when the order has no products. BindClsPedidoVenda writes the same client
                // discount onto every item, so the first item stands for the whole order.
                PedidoVendaModel pedido = new PedidoVendaModel()
                {
                    CdPedidoVenda = cls.CodigoPedidoVenda,
                    Cliente = new ClienteM()
                    {
                        CdCliente = cls.CodigoCliente,
                        RazaoSocial = cls.RazaoSocialCliente,
                        NomeFantasia = cls.NomeFantasiaCliente,
                        Cpf = cls.CpfPv,
                        Cnpj = cls.CnpjPv,
                        Enderecos = new List<EnderecoModel>() { endereco }
                    },
                    CodigoProposta = cls.CodigoPropostaFornecedor,
                    OrdemCompra = cls.OrdemCompra,
                    CondicaoFaturamento = new CondicaoFaturamentoModel()
                    {
                        CdCondicaoFaturamento = cls.CodigoCondicaoFaturamento,
                        CondicaoFaturamento = cls.DescCondicaoFaturamento
                    },
                    FormaPagamento = new TipoDocumentoModel()
                    {
                        CdTipoDocumento = cls.CodigoTipoDocumento,
                        TipoDocumento = cls.DescricaoTipoDocumento
                    },
                    ExecutivoConta = new ExecutivoContaModel()
                    {
                        CdExecutivoConta = cls.CodigoExecutivoConta,
                        Nome = cls.NomeExecutivoConta
                    },
                    DataEntrega = cls.DataEntrega,
                    DataInclusao = cls.DataInclusao,
                    Impresso = cls.Impresso,
                    Liberado = cls.Liberado,
                    LiberadoComercial = cls.LiberadoComercial,
                    IndStatus = cls.StatusPedidoVenda,
                    ValorTotal = cls.ValorTotal,
                    Observacao = cls.ObservacaoComercial,
                    StatusPedidoWMS = cls.StatusPickingWMS,
                    DescontoCliente = cls.PedidoVendaProduto.Count > 0 ? ((clsPedidoVendaProduto)cls.PedidoVendaProduto[0]).PercentualDescontoCliente : -1,
                    Produtos = cls.PedidoVendaProduto.Cast<clsPedidoVendaProduto>().Select(prodVenda =>
                    {
                        // The cast assumes every item's Produto is the Terceirista clsProduto; any
                        // other type throws InvalidCastException and the whole lookup fails.
                        clsProduto produtoBase = (clsProduto)prodVenda.Produto;
                        // Quantidade prefers QuantidadePrePicking unless it is -1. For a kit with
                        // code 15, KitItems holds the rows of the expedition table whose
                        // cd_produto_kit is 15. Lote holds lotes_sugeridos from the first row with
                        // cd_produto = 15, or an empty string when no such row or column exists.
                        var pvp = new ProdutoPedidoVenda()
                        {
                            CdProduto = produtoBase.CodigoProduto,
                            Quantidade = prodVenda.QuantidadePrePicking != -1 ? prodVenda.QuantidadePrePicking : prodVenda.Quantidade,
                            ValorUnitario = prodVenda.ValorUnitario,
                            ValorTotalComDesconto = prodVenda.ValorProduto,
                            Desconto = prodVenda.PercentualDesconto,
                            DescontoPedido = prodVenda.PercentualDescontoPedido,
                            CdIcmsOrigem = produtoBase.CodigoIcmsOrigemMercadoria,
                            CdNcm = produtoBase.CodigoNcm,
                            CodigoBarras = produtoBase.CodigoBarras,
                            NrCodigo = produtoBase.NumeroCodigoProduto,
                            CustoMateria = produtoBase.ValorCustoMateriaPrima,
                            CustoTotal = produtoBase.ValorCustoTotal,
                            PrecoVenda = produtoBase.ValorPrecoVenda,
                            Ipi = produtoBase.Ipi,
                            ExcecaoIpi = produtoBase.ExcecaoIPI,
                            Nome = produtoBase.NomeProduto,
                            IndTipo = produtoBase.Ind_Tipo,
                            NrPercMarkup = produtoBase.PordentagemMarkup,
                            UnidadeMedida = produtoBase.DescricaoUnidadeMedida,
                            StatusPickingWMS = prodVenda.StatusPickingWMS,
                            QuantidadeAtendidaPicking = prodVenda.QuantidadeReservadaPickingWMS,
                            ProdutoBonificado = prodVenda.Brinde,
                            Tipo = new TipoProdutoModel() { CdTipoProduto = produtoBase.CodigoTipoProduto, TipoProduto = produtoBase.DescricaoTipoProduto, TipoServico = produtoBase.FgTipoServico },
                            Categoria = new CategoriaProdutoModel() { CdCategoriaProduto = produtoBase.CodigoCategoriaProduto, CategoriaProduto = produtoBase.DescricaoCategoriaProduto },
                            Subcategoria = new SubcategoriaModel() { CdSubcategoria = produtoBase.CodigoSubCategoria, Subcategoria = produtoBase.DescricaoSubCategoria },
                            Kit = produtoBase.ProdutoKit,
                            KitItems = produtoBase.ProdutoKit ?
                                dtProdutosGeral.AsEnumerable().Where(row => row.GetValue<int>("cd_produto_kit") == produtoBase.CodigoProduto).Select(item =>
                                    new ProdutoPedidoVenda()
                                    {
                                        CdProduto = item.GetValue<int>("cd_produto"),
                                        NrCodigo = item.GetValue<string>("nr_codigo_produto"),
                                        Quantidade = item.GetValue<decimal>("nr_quantidade"),
                                        ValorUnitario = item.GetValue<decimal>("vlr_unitario"),
                                        CodigoBarras = item.GetValue<string>("ds_codigo_barra"),
                                        Nome = item.GetValue<string>("ds_produto"),
                                        StatusPickingWMS = item.GetValue<int>("ind_picking_wms"),
                                        QuantidadeAtendidaPicking = item.GetValue<decimal>("nr_quantidade_reserva_wms"),
                                    }).ToList()
                                : null,
                            Lote = dtProdutosGeral.Select($"cd_produto = {produtoBase.CodigoProduto}").Length != 0 && dtProdutosGeral.Columns.Contains("lotes_sugeridos") ? dtProdutosGeral.Select($"cd_produto = {produtoBase.CodigoProduto}")[0]["lotes_sugeridos"].ToString() : string.Empty
                        };

                        // Boxes are queried once for each product, so an order with n items runs n
                        // box queries plus n image queries below.
                        clsRelatorios relatorios = new clsRelatorios();
                        pvp.Caixas = relatorios.RetornaCaixasProduto(produtoBase.CodigoProduto).AsEnumerable()
                        .Select(row =>
                        {
                            var caixa = new CaixasModel();
                            // Each DBNull column maps to a marker instead of throwing:
                            // int.MinValue for codes, -1 for capacity, null for text. Numeric
                            // values go through ToString and Parse.
                            caixa.CodigoEmbalagem = row["cd_embalagem"] is DBNull ? int.MinValue : int.Parse(row["cd_embalagem"].ToString());
                            caixa.DescricaoEmbalagem = row["ds_embalagem"] is DBNull ? null : row["ds_embalagem"].ToString();
                            caixa.CapacidadeCaixa = row["nr_capacidade"] is DBNull ? -1 : decimal.Parse(row["nr_capacidade"].ToString());
                            caixa.CodigoProduto = row["cd_produto"] is DBNull ? int.MinValue : int.Parse(row["cd_produto"].ToString());
                            caixa.CodigoBarrasCaixa = row["ds_codigo_barra_caixa"] is DBNull ? null : row["ds_codigo_barra_caixa"].ToString();

                            return caixa;
                        }).Where(caixa => caixa != null)
                        .ToList() ?? new List<CaixasModel>();

                        clsAtributoEcommerce atrEcomerce = new clsAtributoEcommerce();

                        // The image lookup is keyed by the product's NumeroCodigoProduto (its
                        // external number), not by CodigoProduto.
                        var imagensProduto = atrEcomerce.SelecionaImagemProduto(produtoBase.NumeroCodigoProduto);
                        // Only the first row is used, and each of its columns is one file name. A
                        // row of "a.jpg", DBNull, "b.jpg" yields ["a.jpg", "b.jpg"]; no row at all
                        // leaves Imagens null.
                        pvp.Imagens = imagensProduto.AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i => i is DBNull ? null : Convert.ToString(i))?.Where(arquivo => arquivo != null)?.ToList() ?? null;

                        return pvp;
                    }).ToList()
                };

                // Reaching this point means every load and mapping above succeeded, so Status is
                // simply true; any failure along the way goes to the catch.
                response.Status = true;
                response.Message = "Busca realizada";

                return new { response.Status, response.Message, pedido };
            }
            catch (Exception e)
            {
                string errorMsg = "Erro durante a busca do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Retorna itens de uma tabela de preços de acordo com o tipo de cliente informado
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdTipoCliente">Código do tipo de cliente</param>
        /// <returns></returns>
        public object BuscarTabelaPreco(int cdEmpresa, int cdTipoCliente, ProdutoModel p)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // The table code, the item number and cdConfigEc are sent as int.MinValue, so only
                // the client type, the name and the optional category, subcategory, type and brand
                // narrow the result.
                clsTabelaPreco table = new clsTabelaPreco();
                int codigoTabelaPreco = int.MinValue, numeroCodigo = int.MinValue, codigoTipoCliente = cdTipoCliente, cdConfigEc = int.MinValue;
                // p is read without a null check, so a request with no body fails here with
                // NullReferenceException and is reported through the catch.
                string nome = p.Nome;

                DataTable dt = table.Carregar(codigoTabelaPreco, numeroCodigo, codigoTipoCliente, cdConfigEc, nome, cdCategoria: p.Categoria?.CdCategoriaProduto ?? int.MinValue,
                    cdSubCategoria: p.Subcategoria?.CdSubcategoria ?? int.MinValue, cdTipo: p.Tipo?.CdTipoProduto ?? int.MinValue, codigoMarca: p.Marca?.CdMarca ?? int.MinValue);
                List<TabelaPrecoModel> tabelaPreco = Methods.DataTableToListRecursive<TabelaPrecoModel>(dt, true);

                // One image query is run for each price-table row; a row whose Produto is null
                // makes the whole search fail.
                foreach(var item in tabelaPreco)
                {
                    clsAtributoEcommerce atrEcomerce = new clsAtributoEcommerce();

                    var imagensProduto = atrEcomerce.SelecionaImagemProduto(item.Produto.NrCodigo);
                    // Same rule as in BuscarPedidoVenda: the first result row's non-null columns
                    // become the image list, and no row leaves it null.
                    item.Produto.Imagens = imagensProduto.AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i => i is DBNull ? null : Convert.ToString(i))?.Where(arquivo => arquivo != null)?.ToList() ?? null;
                }

                // As in the other searches, Status is false only when the conversion returns null.
                response.Status = tabelaPreco != null;
                response.Message = response.Status
                    ? "Busca realizada!"
                    : "Não foi possível realizar a busca";

                return new { response.Status, response.Message, tabelaPreco };
            }
            catch (Exception e)
            {
                string errorMsg = "Erro durante a consulta da tabela de preços";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Consulta os status do pedido de venda
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="cdPedidoVenda"></param>
        /// <returns></returns>
        public ResponseStatusPedidoVenda ConsultarStatusPedido(int cdEmpresa, int cdPedidoVenda)
        {
            ResponseStatusPedidoVenda status = new ResponseStatusPedidoVenda();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsPedidoVenda cls = new clsPedidoVenda();
                cls.Carregar(cdPedidoVenda);
                var indStatus = cls.StatusPedidoVenda;

                // IsDefined accepts only values that are declared members of eStatusPedidoVenda.
                // An undefined number stored for the order gives Status false and a null
                // StatusPedido.
                status.Status = Enum.IsDefined(typeof(clsPedidoVenda.eStatusPedidoVenda), indStatus);
                status.Message = status.Status ? "Consulta realizada" : "Não foi possível consultar o pedido de venda";
                // DescricaoStatus is the enum member's name from ToString, not a localized text.
                status.StatusPedido = status.Status ? new StatusPedidoVendaModel() { CdStatus = indStatus, DescricaoStatus = indStatus.ToString() } : null;

                return status;
            }
            catch (IndexOutOfRangeException e)
            {
                // This catch treats an IndexOutOfRangeException from loading as a missing order.
                // HandleException's return value is discarded, so the message stays "Pedido de
                // venda não encontrado" without the exception text.
                status.Message = "Pedido de venda não encontrado";
                HandleException(e, status.Message, cdEmpresa);
            }
            catch (Exception e)
            {
                string errorMsg = "Um erro ocorreu durante a consulta do status do pedido de venda";
                // Here the returned text is kept, so the message becomes "Um erro ocorreu durante
                // a consulta do status do pedido de venda - " followed by the exception message.
                status.Message = HandleException(e, errorMsg, cdEmpresa);
            }

            return status;
        }

        /// <summary>
        /// Enviar o xml da nota fiscal
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public object EnviarXml(int cdEmpresa, int cdPedidoVenda, EnvioXmlModel model)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // The signed XML is stored with ShowNFeXML false. A null result means no invoice
                // was created and leads to the failure message below.
                int? cdNota = NfeManager.IncluirNotaFiscalEletronicaAssinada(cdEmpresa, model.NfXML, ShowNFeXML: false);

                response.Status = cdNota.HasValue;
                response.Message = response.Status ? "Nota fiscal enviada" : "Algo deu errado ao enviar a nota fiscal";

                // The order is marked Faturado only after the invoice exists. When cdNota is null
                // the code falls through and returns response with the failure message and a false
                // Status.
                if (cdNota.HasValue)
                {
                    // This uses the general egestao.Negocio.clsPedidoVenda, not the Terceirista
                    // alias used elsewhere, while the status value assigned next comes from the
                    // alias's enum.
                    egestao.Negocio.clsPedidoVenda cls = new egestao.Negocio.clsPedidoVenda();
                    cls.Carregar(cdPedidoVenda);
                    cls.StatusPedidoVenda = clsPedidoVenda.eStatusPedidoVenda.Faturado;
                    // Saves with the literal argument 1 and not a user from the request. Its
                    // return value is not checked, so the invoice code is returned even if this
                    // save does not apply the change.
                    cls.Alterar(1);

                    return new
                    {
                        response.Status,
                        response.Message,
                        cdNota
                    };
                }
            }
            catch (Exception e)
            {
                string errorMsg = "Um erro ocorreu durante o envio da nota fiscal do pedido de venda";
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Enviar etiqueta de pedido de venda
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public object EnviarEtiqueta(int cdEmpresa, EnvioEtiquetaPedidoVenda model)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsPedidoVenda cls = new clsPedidoVenda();
                // CdPedidoVenda.Value throws when the code is absent. cls is not read again, so
                // the load only serves to stop the label from being saved when loading the order
                // fails.
                cls.Carregar(model.CdPedidoVenda.Value);

                clsConfiguracaoSistema config = new clsConfiguracaoSistema();
                // The system configuration is loaded to get PastaEmpresa, the company folder that
                // FileManager.SalvarEtiquetaPedidoVenda receives together with the model.
                config.Carregar();

                var pastaEmpresa = config.PastaEmpresa;

                // Arquivo e caminho
                return FileManager.SalvarEtiquetaPedidoVenda(model, pastaEmpresa);
            }
            catch (IndexOutOfRangeException e)
            {
                response.Message = "Pedido de venda não encontrado";
                // As in ConsultarStatusPedido, the handler's return value is ignored, so only the
                // not-found text goes back.
                HandleException(e, response.Message, cdEmpresa);
            }
            catch (Exception e)
            {
                string errorMsg = "Um erro ocorreu cadastrando a etiqueta no sistema";
                response.Message = HandleException(e, errorMsg, cdEmpresa);
            }

            return response;
        }

        /// <summary>
        /// Consulta as extensões disponíveis para cadastro de etiqueta
        /// </summary>
        /// <returns></returns>
        public object ConsultarExtensoesEtiqueta()
        {
            Response response = new Response();
            try
            {
                // Lists each ExtensoesEtiqueta member as its name and its enum value, sorted by
                // the underlying numeric value, not by the name.
                var extensoes = Enum.GetValues(typeof(ExtensoesEtiqueta)).Cast<ExtensoesEtiqueta>().Select(extension => new { Extensao = extension.ToString(), NumeroExtensao = extension }).OrderBy(x => x.NumeroExtensao).ToList();
                return new
                {
                    Status = true,
                    Message = "Extensões disponíveis para cadastro de etiqueta retornadas",
                    Extensoes = extensoes
                };
            }
            catch (Exception e)
            {
                string errorMsg = "Um erro ocorreu durante o envio da nota fiscal do pedido de venda";
                // No company code is logged here, since this method reads only an enum and never
                // sets the session connection string.
                Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e);
                response.Message = $"{errorMsg} - {e.Message}";
            }

            return response;
        }

        /// <summary>
        /// Realiza o tratamento de erro e retorna a mensagem de erro para a resposta da api
        /// </summary>
        private string HandleException(Exception e, string errorMsg = null, int? cdEmpresa = null)
        {
            // GetCurrentMethod runs inside this helper, so every exception logged through it
            // records "HandleException" as the method, not the public method that caught it.
            Methods.RegistraExecption(servico, errorMsg, MethodBase.GetCurrentMethod().Name, e, cdEmpresa);
            return $"{errorMsg} - {e.Message}";
        }

        /// <summary>
        /// Faz o bind de um objeto do tipo PedidoVendaModel para um objeto do tipo clsPedidoVenda
        /// </summary>
        /// <param name="pv">Objeto PedidoVendaModel</param>
        /// <returns></returns>
        private clsPedidoVenda BindClsPedidoVenda(PedidoVendaModel pv)
        {
            // The auto-release setting decides all three release flags on the order and the
            // default status when the model gives none.
            bool liberado = clsStaticConfiguracaoSistema.objConfig.UtilizaLiberacaoAutomaticaPedidoVenda;
            // Only the first address is used and it must carry CdEndereco; its first person, if
            // any, gives the order's contact and phone.
            EnderecoModel endereco = pv.Cliente.Enderecos?.FirstOrDefault();
            if (endereco?.CdEndereco == null) throw new ArgumentException("É necessário que um endereço seja informado");

            Pessoa pessoa = endereco.Pessoas?.FirstOrDefault();

            // -1 is kept when there is no executive code above zero, when the executive has no
            // client rows, or when an exception is raised before the assignment, because the catch
            // below discards it.
            decimal percComissao = -1;
            if ((pv?.ExecutivoConta?.CdExecutivoConta ?? 0) > 0)
            {
                var executivoConta = new clsExecutivoConta();

                try
                {
                    var cdExecutivo = pv?.ExecutivoConta?.CdExecutivoConta ?? 0;
                    executivoConta.Carregar(cdExecutivo);

                    if (executivoConta.Clientes.Rows.Count > 0)
                    {
                        // The client's own row supplies nr_perc_comissao. When the client has no
                        // row or the value is null, the executive's general Comissao is used
                        // instead.
                        var configuracaoCliente = executivoConta.Clientes.AsEnumerable().FirstOrDefault(c => Convert.ToInt32(c["cd_cliente"]) == pv?.Cliente.CdCliente);

                        if (configuracaoCliente != null && configuracaoCliente["nr_perc_comissao"] != DBNull.Value)
                            percComissao = Convert.ToDecimal(configuracaoCliente["nr_perc_comissao"]);
                        else
                            percComissao = Convert.ToDecimal(executivoConta.Comissao);
                    }
                }
                catch { }
            }

            ArrayList produtosPedido = new ArrayList();
            // Each API item becomes one clsPedidoVendaProduto in the order of pv.Produtos. A null
            // Produtos list throws and aborts the insert or update.
            produtosPedido.AddRange(pv.Produtos.Select((ProdutoPedidoVenda p) =>
            {
                int maxPercentualDesconto = 100;
                decimal valorTotalDesconto;

                // CORREÇÃO ECOMMERCE
                // Quando houver um desconto em reais
                // o desconto em porcentagem do modelo deve ser ajustado
                if (p.DescontoValor > 0)
                {
                    // A null or negative percentage is set to 0 first, so the amount discount
                    // below is added to a real number.
                    if (p.Desconto < 0 || p.Desconto == null)
                        p.Desconto = 0;

                    // Turns an amount discount into a percentage of the unit price. With unit 50
                    // and DescontoValor 5, Desconto goes from 0 to 10. The request model itself is
                    // changed.
                    p.Desconto = p.Desconto + (p.DescontoValor * maxPercentualDesconto) / p.ValorUnitario.Value;
                }

                // For these two company codes the discounts stack: the client discount is taken
                // from the unit price, the item discount from what remains, and the order discount
                // from what remains after that. With unit 100 and 10%, 5% and 2%, the parts are
                // 10, 4.5 and 1.71, giving -16.21.
                if (pv.CdEmpresaAdmin == 628 || pv.CdEmpresaAdmin == 629)
                {
                    decimal descontoCliente = pv.DescontoCliente > 0 ? p.ValorUnitario.Value * ((pv.DescontoCliente ?? 0) / 100) : 0;
                    decimal preco = p.ValorUnitario.Value - descontoCliente;
                    decimal totalDesconto = p.Desconto > 0 ? preco * ((p.Desconto ?? 0) / 100) : 0;

                    valorTotalDesconto = descontoCliente + totalDesconto;
                    preco -= totalDesconto;
                    valorTotalDesconto += p.DescontoPedido > 0 ? preco * ((p.DescontoPedido ?? 0) / 100) : 0;
                    valorTotalDesconto *= -1;
                }
                else
                {
                    // Every other company applies only the item percentage to the unit price: 10%
                    // on 100 gives -10. The client and order discounts are still stored on the
                    // item but do not change its value.
                    valorTotalDesconto = -((p.Desconto ?? 0) / 100) * p.ValorUnitario.Value;
                }
                
                // ValorProduto is (unit + negative discount) × quantity, for example (100 - 16.21)
                // × 3 = 251.37. Quantidade is cast to int, which drops any fraction. Missing
                // percentages are stored as -1, and every item gets the same commission.
                clsPedidoVendaProduto prod = new clsPedidoVendaProduto()
                {
                    Produto = new clsProduto()
                    {
                        CodigoProduto = p.CdProduto.Value,
                        NumeroCodigoProduto = p.NrCodigo,
                        NomeProduto = p.Nome,
                        Ativo = true,
                        PordentagemMarkup = p.NrPercMarkup ?? -1
                    },
                    Quantidade = (int)p.Quantidade.Value,
                    CodigoProdutoKit = p.CdProduto.Value,
                    ValorUnitario = p.ValorUnitario.Value,
                    ValorProduto = (p.ValorUnitario + valorTotalDesconto) * p.Quantidade ?? 0,
                    AliquotaIcms = -1,
                    PercentualDesconto = p.Desconto ?? -1,
                    PercentualDescontoCliente = pv.DescontoCliente ?? -1,
                    PercentualDescontoPedido = p.DescontoPedido ?? -1,
                    ValorAdicional = valorTotalDesconto,
                    Brinde = p.ProdutoBonificado,
                    PercentualComissao = percComissao
                };

                return prod;
            }).ToList()
            );

            // The status in the model is kept unless its numeric value is int.MinValue. In that
            // case it becomes Aprovado when auto-release is on, otherwise AguardandoAprovacao.
            clsPedidoVenda cls = new clsPedidoVenda()
            {
                CodigoPedidoVenda = pv.CdPedidoVenda ?? int.MinValue,
                Liberado = liberado,
                LiberadoComercial = liberado,
                LiberadoFinanceiro = liberado,
                StatusPedidoVenda = (int)pv.IndStatus != int.MinValue
                          ? pv.IndStatus : clsStaticConfiguracaoSistema.objConfig.UtilizaLiberacaoAutomaticaPedidoVenda
                          ? clsPedidoVenda.eStatusPedidoVenda.Aprovado : clsPedidoVenda.eStatusPedidoVenda.AguardandoAprovacao,

                // Dados básicos
                CodigoCondicaoFaturamento = pv.CondicaoFaturamento.CdCondicaoFaturamento.Value,
                CodigoTipoDocumento = pv.FormaPagamento?.CdTipoDocumento ?? int.MinValue,
                CodigoCliente = pv.Cliente.CdCliente.Value,
                DataEntrega = pv.DataEntrega.Value,
                CodigoExecutivoConta = pv.ExecutivoConta.CdExecutivoConta.Value,
                CodigoEnderecoCliente = endereco.CdEndereco.Value,
                CodigoPessoa = pessoa?.CdPessoa ?? int.MinValue,
                CodigoTelefone = pessoa?.Contatos?.FirstOrDefault()?.CdContato ?? int.MinValue,

                // Pega a lista de produtos
                PedidoVendaProduto = produtosPedido,

                // Adiciona um observação e ordem de compra, caso informado
                ObservacaoComercial = pv.Observacao,
                OrdemCompra = pv.OrdemCompra
            };

            // The order total is the sum of the item ValorProduto values: items of 251.37 and 90
            // give 341.37, and an order with no items totals 0.
            cls.ValorTotal = cls.PedidoVendaProduto.Cast<clsPedidoVendaProduto>()
                .Aggregate(0m,
                (atual, proximo) => atual += proximo.ValorProduto);

            return cls;
        }

        /// <summary>
        /// Exclui um pedido de venda
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdPedidoVenda">Código do pedido de venda</param>
        /// <param name="cdUsuario">Código do usuário</param>
        /// <returns></returns>
        public object ApagarPedidoVenda(int cdEmpresa, int cdPedidoVenda, int cdUsuario)
        {
            Response response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                // The order is loaded first so its current status can be checked before anything
                // is deleted.
                clsPedidoVenda cls = new clsPedidoVenda();
                cls.Carregar(cdPedidoVenda);
                var indStatus = cls.StatusPedidoVenda;

                // Only orders waiting for approval or returned may be deleted. For any other
                // status Excluir is not called and Status is not set here.
                if (indStatus == clsPedidoVenda.eStatusPedidoVenda.AguardandoAprovacao || indStatus == clsPedidoVenda.eStatusPedidoVenda.Retornado)
                {
                    cls.Excluir(cdPedidoVenda, cdUsuario);
                    response.Status = true;
                }

                // The refusal text names the two statuses allowed for deletion, so the client sees
                // why nothing was removed.
                response.Message = response.Status ? "Pedido excluido!" : "Apenas pedidos com o status 'Aguardando análise' ou 'Retornado' podem ser excluídos!";

                return response;
            }
            catch (IndexOutOfRangeException e)
            {
                response.Message = "Pedido de venda não encontrado";
                // As in the other not-found handlers, only the fixed text is returned and the
                // exception detail is only logged.
                HandleException(e, response.Message, cdEmpresa);
            }
            catch (Exception e)
            {
                string errorMsg = "Um erro ocorreu cadastrando a etiqueta no sistema";
                response.Message = HandleException(e, errorMsg, cdEmpresa);
            }

            return response;
        }
    }
}
