/*
 * Warehouse address contract: search addresses and free slots, query movements and balances,
 * transfer stock between addresses, and run an order's picking, with or without addresses, from
 * lot check to closing.
 */
using WebApi.Models.ResponseAPI;
using WebApi.Models.WMS;

namespace WebApi.Services.WMS
{
    public interface IWMSService
    {
        /// <summary>
        /// Only this method takes pageNumber before pageCount; the other paged methods here take
        /// pageCount first.
        /// </summary>
        ResponseEnderecoWMS BuscarEndereco(int cdEmpresa, int pageNumber, int pageCount, EnderecoWMS en);
        object BuscarEnderecosDisponiveis(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model);
        object ConsultaMovimentacoes(int cdEmpresa, int pageCount, int pageNumber, LancamentoWMS model);
        object ConsultaSaldoEndereco(int cdEmpresa, int pageCount, int pageNumber, EnderecoProdutoWMS model);
        object TransferenciaEndereco(int cdEmpresa, TransferenciaWMS t);
        object ExecutaPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit);
        /// <summary>
        /// The addressless variants take DadosPicking instead of TransferenciaWMS.
        /// </summary>
        object AtualizaDadosPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado);
        object ExecutaPickingSemEndereco(int cdEmpresa, DadosPicking t, int codigoPedidoVenda, int CodigoUsuarioLogado, int codigoProdutoKit);
        ResponsePicking VerificaLotePickingSemEndereco(int cdEmpresa, string Lote, int codigoProdutoKit);
        object EncerraPicking(int cdEmpresa, TransferenciaWMS t, int codigoPedidoVenda);
    }
}
