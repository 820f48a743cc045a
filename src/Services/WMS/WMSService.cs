/*
 * Backs the warehouse-address endpoints of a web API: address lookup, available stock per address,
 * movement history, per-address balances, transfers between addresses, and the picking steps of a
 * sales order. Each public method first stores the company's connection string in the session key
 * "v_connectionstring", then builds the clsWMSEndereco, clsWmsLancamento, clsPedidoVenda or
 * clsEstoque objects that do the work. TransferenciaEndereco, ExecutaPicking and EncerraPicking
 * resolve both addresses through BuscarEndereco, check them with ValidaEnderecosLancamento, and
 * rebuild "Rua.Predio.Andar" strings for the movement. Exceptions are caught inside each method
 * and come back as a Response message instead of propagating.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.ResponseAPI;
using WebApi.Models.WMS;
using clsEstoque = egestao.Negocio.Segmento.Terceirista.clsEstoque;
using clsPedidoVenda = egestao.Negocio.Segmento.Terceirista.clsPedidoVenda;

namespace WebApi.Services.WMS
{
    /// <summary>
    /// Service without fields, so every call carries its own company code and rewrites the session
    /// connection string before touching data.
    /// </summary>
    public class WMSService : IWMSService
    {
        /// <summary>
        /// Service name passed to every Methods.RegistraExecption call in this class, so logged
        /// errors can be traced to this service.
        /// </summary>
        private const string SERVICO = "WMS";

        /// <summary>
        /// Resolves one address by name or by dotted number, with an optional
        /// Movel/Transitorio/Fixo filter, and maps the result to a single EnderecoWMS. Status
        /// becomes true only when that mapping returns an object. The transfer and picking methods
        /// call it and rely on it catching its own errors: a failure here reaches them as Status
        /// false, not as an exception.
        /// </summary>
        public ResponseEnderecoWMS BuscarEndereco(int cdEmpresa, int pageNumber, int pageCount, EnderecoWMS en)
        {
            var response = new ResponseEnderecoWMS();
            try
            {
                // Must run before clsWMSEndereco is built, because the connection string depends
                // on cdEmpresa and the session entry is shared by every method here.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cls = new clsWMSEndereco();
                // The nested ifs throw only when both the name and the number are blank. A null en
                // also throws here, and the catch below turns it into a message.
                if (string.IsNullOrWhiteSpace(en?.Endereco))
                    if (string.IsNullOrWhiteSpace(en?.NrEndereco))
                        throw new ArgumentException("O nome ou número do endereço deve ser informado");
                // Splits the number into its parts, e.g. "1.2.3" gives "1", "2", "3". With "1.2",
                // ElementAtOrDefault(2) yields null. A null NrEndereco makes all three parts null.
                var nrEndereco = en?.NrEndereco?.Split('.');
                // Precedence is Movel, then Transitorio, then Fixo, giving 3, 2 or 1. With none
                // set tipo is null and int.MinValue is passed instead, the value these methods use
                // wherever an integer filter is absent.
                int? tipo = en?.Movel == true ? 3 : en?.Transitorio == true ? 2 : en?.Fixo == true ? 1 : new int?();
                var ds = cls.Pesquisar(en?.Endereco, nrEndereco?.ElementAtOrDefault(0), nrEndereco?.ElementAtOrDefault(1), nrEndereco?.ElementAtOrDefault(2), tipo ?? int.MinValue, int.MinValue, pageNumber, 50);
                // A DataSet without tables is turned into an exception so the caller gets the
                // error message and Status false.
                if (ds.Tables.Count == 0)
                    throw new Exception("Falha na seleção dos endereços");
                var enderecos = Methods.DataTableToSingleObject<EnderecoWMS>(ds.Tables[0], false);
                if (enderecos != null) response.Status = true;
                response.Message = response.Status ? "Endereço encontrado!" : "Endereço não encontrado!";
                response.Endereco = enderecos;
            }
            catch (Exception ex)
            {
                // Logs the full exception under SERVICO and the method name, then returns the text
                // joined with ex.Message.
                var msg = $"Um erro ocorreu durante a busca de endereço";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Lists addresses with the products they hold, optionally filtered by address number,
        /// product code and address type, ordered by ds_produto. On success it returns an anonymous
        /// object with both a flat list (Enderecos) and a per-address grouping (Grupos). With no
        /// rows or on error it returns the plain Response. The parameter order here is pageCount,
        /// pageNumber, the reverse of BuscarEndereco.
        /// </summary>
        public object BuscarEnderecosDisponiveis(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cls = new clsWmsLancamento();
                var endereco = model?.Endereco;
                int? tipo = endereco?.Movel == true ? 3 : endereco?.Transitorio == true ? 2 : endereco?.Fixo == true ? 1 : new int?();
                // Missing filters become string.Empty for the text arguments and int.MinValue for
                // the type. The tipo mapping matches BuscarEndereco.
                var ds = cls.ConsultaPaginada(endereco?.NrEndereco ?? string.Empty, model?.Produto?.NrCodigo ?? string.Empty, 2, tipo ?? int.MinValue, pageNumber, pageCount, " ds_produto");
                var dt = ds.Tables[0];
                // Renames columns so DataTableToList sees the names expected for
                // EnderecoProdutoWMS. If a column is missing, Columns[name] returns null, the
                // rename throws, and the catch reports it.
                dt.Columns["ds_endereco_atual"].ColumnName = "ds_endereco_codigo";
                dt.Columns["cd_endereco"].ColumnName = "cd_wms_endereco";
                dt.Columns["nr_codigo_barra"].ColumnName = "ds_codigo_barra";
                var enderecos = Methods.DataTableToList<EnderecoProdutoWMS>(dt, true);
                // The anonymous-type key compares by value, so rows sharing the same address
                // fields fall into one group. Example: three rows, two at one address and one at
                // another, give two groups, the first with two Produtos.
                var grupos = enderecos.GroupBy(local => new
                {
                    local.Endereco.NrEndereco,
                    local.Endereco.CdEnderecoWMS,
                    local.Endereco.Movel,
                    local.Endereco.Transitorio,
                    local.Endereco.Fixo
                })
                .Select(group => new {
                    group.Key.CdEnderecoWMS, 
                    group.Key.NrEndereco,
                    group.Key.Movel,
                    group.Key.Transitorio,
                    group.Key.Fixo,
                    Produtos = group.Select(i => new {
                        i.CdProduto, 
                        i.NrCodigo,
                        i.CodigoBarras,
                        i.Nome,
                        i.Quantidade,
                        i.Lote
                    }).ToList()
                })
                .ToList();
                // Status comes from the flat list count. With no rows the method falls through and
                // returns the bare Response with the "Sem endereços" message.
                response.Status = enderecos.Count > 0;
                response.Message = response.Status ? "Endereços disponíveis retornados" : "Sem endereços disponíveis";
                // Returns an anonymous object so the extra lists are serialized next to Status and
                // Message. The return type is object for this reason.
                if (response.Status)
                    return new 
                    { 
                        response.Status, 
                        response.Message, 
                        Enderecos = enderecos,
                        Grupos = grupos.Count > 0 ? grupos : null 
                    };
            }
            catch (Exception ex)
            {
                // The exception text is appended to the message for the caller.
                response.Message = $"Erro durante a consulta de endereços disponíveis  - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Returns movement entries filtered by product id, address id and movement date, newest
        /// first by dt_inclusao. Absent filters are sent as int.MinValue or DateTime.MinValue, and
        /// the end date is always DateTime.MinValue. Status is true only when at least one entry is
        /// mapped.
        /// </summary>
        public object ConsultaMovimentacoes(int cdEmpresa, int pageCount, int pageNumber, LancamentoWMS model)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cls = new clsWmsLancamento();
                var endereco = model?.Endereco;
                var ds = cls.ConsultaMovimentacoes(model?.Produto?.CdProduto ?? int.MinValue, int.MinValue, 1, endereco?.CdEnderecoWMS ?? int.MinValue, DataMovimentacao: model?.DataMovimentacao ?? DateTime.MinValue, DataMovimentacaoFim: DateTime.MinValue, PageNumber: pageNumber, PageCount: pageCount, Ordenacao: " dt_inclusao desc");
                // Maps the first table to LancamentoWMS, so the procedure's columns must match
                // that mapping.
                var registros = Methods.DataTableToList<LancamentoWMS>(ds.Tables[0], true);
                response.Status = registros.Count > 0;
                response.Message = response.Status ? "Movimentações retornadas" : "Movimentações indisponíveis";
                if (response.Status)
                    return new 
                    { 
                        response.Status, 
                        response.Message, 
                        Lancamentos = registros 
                    };
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a consulta de movimentações";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Returns product balances for one address id, optionally narrowed to a product. The
        /// address id is mandatory: (model?.Endereco?.CdEnderecoWMS).Value throws
        /// InvalidOperationException when model, Endereco or the id is null, and the catch reports
        /// it.
        /// </summary>
        public object ConsultaSaldoEndereco(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cls = new clsWMSEndereco();
                var dt = cls.ConsultaSaldoEndereco(model?.Produto?.CdProduto ?? int.MinValue, int.MinValue, 1, (model?.Endereco?.CdEnderecoWMS).Value);
                // Renames the column so the mapping finds nr_quantidade. A missing column fails
                // the same way as the renames in BuscarEnderecosDisponiveis.
                dt.Columns["nr_quantidade_atual"].ColumnName = "nr_quantidade";
                var rets = Methods.DataTableToList<EnderecoProdutoWMS>(dt, true);
                // Status tests only for a non-null list, so an address with no balances still
                // returns Status true with an empty Enderecos.
                response.Status = rets != null;
                response.Message = response.Status ? "Consulta realizada" : "Não foi possível realizar a consulta";
                if (response.Status)
                    return new { response.Status, response.Message, Enderecos = rets };
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a consulta de saldo";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Moves a quantity of a product and lot from one address to another. Both addresses must
        /// resolve through BuscarEndereco and pass ValidaEnderecosLancamento before
        /// clsWmsLancamento.Transferencia runs. Quantidade, CdProduto and Usuario are nullable and
        /// read with .Value, so a missing one throws and is reported as an error.
        /// </summary>
        public object TransferenciaEndereco(int cdEmpresa, TransferenciaWMS t)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                // A null t throws here and is caught below. An address that fails to resolve only
                // sets Status false, and BuscarEndereco's own message is replaced by the text
                // built in the else branch.
                var retOrigem = BuscarEndereco(cdEmpresa, pageNumber: 1, pageCount: 1, en: t.EnderecoOrigem);
                var retDestino = BuscarEndereco(cdEmpresa, pageNumber: 1, pageCount: 1, en: t.EnderecoDestino);
                if (retOrigem.Status && retDestino.Status)
                {
                    var eOrigem = retOrigem.Endereco;
                    var eDestino = retDestino.Endereco;

                    // The check uses the NrEndereco of the resolved records, not the values sent
                    // in the request.
                    var val = new clsWMSEndereco().ValidaEnderecosLancamento(eOrigem.NrEndereco, eDestino.NrEndereco);
                    if (!val)
                        throw new ArgumentException("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!");

                    // The movement takes "Rua.Predio.Andar" strings from the resolved records,
                    // e.g. Rua "A", Predio "01", Andar "2" give "A.01.2".
                    var cls = new clsWmsLancamento
                    {
                        EnderecoAtual = eOrigem.Rua + "." + eOrigem.Predio + "." + eOrigem.Andar,
                        EnderecoDestino = eDestino.Rua + "." + eDestino.Predio + "." + eDestino.Andar,
                        Quantidade = t.Quantidade.Value,
                        CodigoProduto = t.CdProduto.Value,
                        NrCodigoProduto = t.NrProduto,
                        Lote = t.Lote
                    };

                    // Status is set to true only after Transferencia returns without throwing.
                    cls.Transferencia(t.Usuario.Value, true);
                    response.Status = true;
                    response.Message = "Transferência realizada com sucesso";
                }
                else
                {
                    // Reports each side separately, e.g. a found origin and a missing destination
                    // give "Endereço de origem existente - Endereço de destino não existe".
                    response.Message =
                        (retOrigem.Status ? "Endereço de origem existente" : "Endereço de origem não existe") +
                        " - " +
                        (retDestino.Status ? "Endereço de destino existente" : "Endereço de destino não existe");
                }
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a transferência";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Same resolution, validation and transfer as TransferenciaEndereco, followed by the
        /// sales-order steps. The loaded order gets its status set, a picking reservation is
        /// recorded against the destination address id and the kit product, and
        /// clsWmsLancamento.AtualizaStatusPicking runs with true as its last argument. The steps
        /// run in this order and stop at the first exception.
        /// </summary>
        public object ExecutaPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var retOrigem = BuscarEndereco(cdEmpresa, pageNumber: 1, pageCount: 1, en: t.EnderecoOrigem);
                var retDestino = BuscarEndereco(cdEmpresa, pageNumber: 1, pageCount: 1, en: t.EnderecoDestino);
                if (retOrigem.Status && retDestino.Status)
                {
                    var eOrigem = retOrigem.Endereco;
                    var eDestino = retDestino.Endereco;

                    var val = new clsWMSEndereco().ValidaEnderecosLancamento(eOrigem.NrEndereco, eDestino.NrEndereco);
                    if (!val)
                        throw new ArgumentException("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!");

                    var cls = new clsPedidoVenda();
                    // The order is loaded before the transfer, so an unknown order id fails before
                    // any stock is moved.
                    cls.Carregar(codigoPedidoVenda);
                    
                    var ct = new clsWmsLancamento()
                    {
                        EnderecoAtual = eOrigem.Rua + "." + eOrigem.Predio + "." + eOrigem.Andar,
                        EnderecoDestino = eDestino.Rua + "." + eDestino.Predio + "." + eDestino.Andar,
                        Quantidade = t.Quantidade.Value,
                        CodigoProduto = t.CdProduto.Value,
                        NrCodigoProduto = t.NrProduto,
                        Lote = t.Lote
                    };

                    ct.Transferencia(t.Usuario.Value, true);
                    
                    // Assigns the status cast from the integer 16 on the loaded order object
                    // before the reservation call.
                    cls.StatusPedidoVenda = (clsPedidoVenda.eStatusPedidoVenda)16;
                    // The reservation uses the destination's CdEnderecoWMS, which must be present,
                    // because .Value throws otherwise.
                    cls.IncluiReservaPickingWMS(codigoPedidoVenda, t.CdProduto.Value, t.Quantidade.Value, t.Lote, retDestino.Endereco.CdEnderecoWMS.Value, t.Usuario.Value, codigoProdutoKit);
                    
                    // A new clsWmsLancamento is used here, separate from the one that made the
                    // transfer.
                    var wmsCls = new clsWmsLancamento();
                    wmsCls.AtualizaStatusPicking(codigoPedidoVenda, codigoProdutoKit, t.Usuario.Value, true);

                    response.Status = true;
                    response.Message = "Picking realizado com sucesso";
                }
                else
                {
                    response.Message =
                        (retOrigem.Status ? "Endereço de origem existente" : "Endereço de origem não existe") +
                        " - " +
                        (retDestino.Status ? "Endereço de destino existente" : "Endereço de destino não existe");
                }
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a transferência";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Saves packing data for an order picked without addresses. A non-empty Responsavel is
        /// required. The order is loaded, its volume, species and gross-weight fields are
        /// overwritten, it is saved with Alterar, and the responsible person is then recorded with
        /// IncluirResponsavelPickingApp.
        /// </summary>
        public object AtualizaDadosPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado)
        {
            var response = new Response();
            try
            {
                if (!string.IsNullOrEmpty(t?.Responsavel))
                {
                    HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                                
                    var cls = new clsWmsLancamento();
                    var pedidoVenda = new clsPedidoVenda();
                    pedidoVenda.Carregar(codigoPedidoVenda);
                    // For the seven company codes listed, an inventory id is mandatory, and the
                    // order also gets that inventory and the status cast from 5.
                    if (cdEmpresa == 619 || cdEmpresa == 620 || cdEmpresa == 621 || cdEmpresa == 622 || cdEmpresa == 623 || cdEmpresa == 624 || cdEmpresa == 625)
                    {
                        // A null Inventario and a CdInventario of 0 both count as missing. The
                        // early return comes before Alterar, so nothing is saved.
                        if ((t?.Inventario?.CdInventario ?? 0) == 0)
                        {
                            response.Status = false;
                            response.Message = "Favor informar o Inventário para continuar.";
                            return response;
                        }    
                        pedidoVenda.CodigoInventario = t?.Inventario?.CdInventario ?? int.MinValue;
                        pedidoVenda.StatusPedidoVenda = (clsPedidoVenda.eStatusPedidoVenda)5;
                    }
                    pedidoVenda.Laudo = clsPedidoVenda.ePedidoVendaLaudo.Regular;
                    // QuantidadeEmbalagens fills both the volume count and the invoice quantity,
                    // and Especie.Codigo fills both the packaging and the invoice species. Absent
                    // values become int.MinValue, or -1 for the gross weight.
                    pedidoVenda.QtdeVolumes = t?.QuantidadeEmbalagens ?? int.MinValue;
                    pedidoVenda.QuantidadeNotaFiscal = t?.QuantidadeEmbalagens ?? int.MinValue;
                    pedidoVenda.CodigoEmbalagem = t?.Especie?.Codigo ?? int.MinValue;
                    pedidoVenda.CodigoEspecieNotaFiscal = t?.Especie?.Codigo ?? int.MinValue;
                    pedidoVenda.PesoBrutoNotaFiscal = t?.PesoBruto ?? -1;
                    // The logged-in user id is passed to both Alterar and
                    // IncluirResponsavelPickingApp, and Alterar runs first.
                    pedidoVenda.Alterar(CodigoUsuarioLogado);
                    
                    pedidoVenda.IncluirResponsavelPickingApp(t?.Responsavel, codigoPedidoVenda, CodigoUsuarioLogado);

                    response.Status = true;
                    response.Message = "Dados do Picking atualizados com sucesso";
                }
                else
                {
                    response.Status = false;
                    response.Message = "Favor informar o responsável para continuar.";
                }
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a atualização dos dados do Picking";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Records a picking reservation for an order without moving stock between addresses. It
        /// then updates the picking status with false as the last argument, where ExecutaPicking
        /// passes true. Lote and Quantidade must be non-null, and CdProduto and Usuario are read
        /// with .Value. A null t throws at the Lote check and is caught below.
        /// </summary>
        public object ExecutaPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                if (t.Lote != null)
                {
                    if (t.Quantidade != null)
                    {
                        var cls = new clsPedidoVenda();
                        cls.Carregar(codigoPedidoVenda);
                        
                        var ct = new clsWmsLancamento()
                        {
                            Quantidade = (int)t.Quantidade.Value,
                            CodigoProduto = t.CdProduto.Value,
                            NrCodigoProduto = t.NrProduto,
                            Lote = t.Lote
                        };

                        cls.StatusPedidoVenda = (clsPedidoVenda.eStatusPedidoVenda)16;
                        // The reservation receives the quantity as stored in t, with no integer
                        // conversion.
                        cls.IncluiReservaPickingWMSSemEndereco(codigoPedidoVenda, t.CdProduto.Value, t.Quantidade.Value, t.Lote,
                            t.Usuario.Value, codigoProdutoKit);

                        var wmsCls = new clsWmsLancamento();
                        wmsCls.AtualizaStatusPicking(codigoPedidoVenda, codigoProdutoKit, t.Usuario.Value, false);

                        response.Status = true;
                        response.Message = "Picking realizado com sucesso";
                    }
                    else
                    {
                        // Both missing-field branches give the same message and leave Status
                        // unset.
                        response.Message = "Falha na realização do Picking. Informe o Lote e a Quantidade.";
                    }
                }
                else
                {
                    response.Message = "Falha na realização do Picking. Informe o Lote e a Quantidade.";
                }
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a transferência";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Checks that a lot exists in stock for the kit product and sums its quantity released by
        /// quality. The result is returned as a prefilled DadosPicking for the no-address picking
        /// flow.
        /// </summary>
        public ResponsePicking VerificaLotePickingSemEndereco(int cdEmpresa, string Lote, int codigoProdutoKit)
        {
            var response = new ResponsePicking();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                
                if (!string.IsNullOrEmpty(Lote))
                {
                    var cls = new clsEstoque();
                    // The result is filtered below with Select and AsEnumerable, so it is used as
                    // a DataTable of stock rows for codigoProdutoKit.
                    var ds = cls.Pesquisar(string.Empty, codigoProdutoKit, int.MinValue, int.MinValue, false, int.MinValue, false, int.MinValue, true, int.MinValue);

                    // Doubling single quotes keeps the lot a literal inside the filter expression,
                    // e.g. O'1 becomes 'O''1'.
                    if (ds.Select("nr_lote = '" + Lote.Replace("'", "''") +"'").Any())
                    {
                        // The second pass uses exact string equality and skips rows whose released
                        // quantity is DBNull. A lot whose matching rows have no released quantity
                        // still returns Status true with Quantidade 0.
                        var filteredRows =
                            ds.AsEnumerable().Where(row => row.Field<string>("nr_lote") == Lote && row["nr_quantidade_liberada_qualidade"] != DBNull.Value);
                        // Field<decimal> expects the column to be decimal, e.g. rows with 10 and
                        // 5.5 give 15.5.
                        var quantidadeLiberada = filteredRows.Sum(row => row.Field<decimal>("nr_quantidade_liberada_qualidade"));

                        response.Status = true;
                        response.Message = "Lote encontrado com sucesso.";
                        response.Picking = new DadosPicking()
                        {
                            Quantidade = quantidadeLiberada,
                            Lote = Lote,
                            CdProduto = codigoProdutoKit,
                        };
                    }
                    else
                    {
                        response.Status = false;
                        response.Message = "Este lote não foi encontrado no estoque. Favor verificar.";
                        response.Picking = new DadosPicking();
                    }
                }
                else
                {
                    // An empty lot only sets the message, so Picking is not assigned in this
                    // branch.
                    response.Message = "Falha na realização busca do Lote. Informe o Lote e o Produto.";
                }
            }
            catch (Exception ex)
            {
                string msg = $"Erro durante a busca";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Closes picking for an order by moving it from the origin address to the destination with
        /// TransferiEnderecoCompletoPicking. The addresses are resolved and validated as in
        /// TransferenciaEndereco. No product, lot or quantity is taken from t, only the two
        /// addresses and Usuario.
        /// </summary>
        public object EncerraPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda)
        {
            var response = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var retOrigem = BuscarEndereco(cdEmpresa, pageNumber: 1, pageCount: 1, en: t.EnderecoOrigem);
                var retDestino = BuscarEndereco(cdEmpresa, pageNumber: 1, pageCount: 1, en: t.EnderecoDestino);
                if (retOrigem.Status && retDestino.Status)
                {
                    var eOrigem = retOrigem.Endereco;
                    var eDestino = retDestino.Endereco;

                    var val = new clsWMSEndereco().ValidaEnderecosLancamento(eOrigem.NrEndereco, eDestino.NrEndereco);
                    if (!val)
                        throw new ArgumentException("A transferência não é permitida entre os endereços informados, verifique as regras de movimentações!");

                    var cls = new clsWmsLancamento();
                    cls.TransferiEnderecoCompletoPicking(eOrigem.Rua + "." + eOrigem.Predio + "." + eOrigem.Andar,
                        eDestino.Rua + "." + eDestino.Predio + "." + eDestino.Andar, codigoPedidoVenda, t.Usuario.Value);
                    
                    response.Status = true;
                    response.Message = "Finalização do picking realizada com sucesso";
                }
                else
                {
                    response.Message =
                        (retOrigem.Status ? "Endereço de origem existente" : "Endereço de origem não existe") +
                        " - " +
                        (retDestino.Status ? "Endereço de destino existente" : "Endereço de destino não existe");
                }
            }
            catch (Exception ex)
            {
                string msg = $"Falha durante o encerramento do picking.";
                Methods.RegistraExecption(SERVICO, msg, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{msg} - {ex.Message}";
            }
            return response;
        }
    }
}
