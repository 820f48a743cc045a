/*
 * Sales order contract covering insert, change, fetch and paging, price tables, executive
 * indicators, status, XML and label upload, and deletion by a user.
 */
using WebApi.Models.PedidoVenda;
using WebApi.Models.Produtos;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.PedidoVenda
{
    public interface IPedidoVendaService
    {
        object InserirPedidoVenda(int cdEmpresa, PedidoVendaModel pv);
        object AlterarPedidoVenda(int cdEmpresa, PedidoVendaModel pv);
        object BuscarIndicadorExecutivoConta(int cdEmpresa, int cdExecutivoConta);
        object BuscarPedidosVenda(int cdEmpresa, int pageCount, int pageNumber, PedidoVendaModel pv);
        object BuscarPedidoVenda(int cdEmpresa, int cdPedidoVenda);
        object BuscarTabelaPreco(int cdEmpresa, int cdTipoCliente, ProdutoModel p);
        ResponseStatusPedidoVenda ConsultarStatusPedido(int cdEmpresa, int cdPedidoVenda);
        /// <summary>
        /// EnvioXmlModel comes from the Recebimento models and is shared with
        /// IRecebimentoService.EnviarXml, which takes no order code.
        /// </summary>
        object EnviarXml(int cdEmpresa, int cdPedidoVenda, EnvioXmlModel model);
        object EnviarEtiqueta(int cdEmpresa, EnvioEtiquetaPedidoVenda model);
        /// <summary>
        /// Takes no company code.
        /// </summary>
        object ConsultarExtensoesEtiqueta();
        object ApagarPedidoVenda(int cdEmpresa, int cdPedidoVenda, int cdUsuario);
    }
}
