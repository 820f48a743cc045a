/*
 * Payables contract: query installments and accounts, insert or change a ContaPagar, and delete
 * one installment as a given user.
 */
using WebApi.Models.ContasPagar;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.ContasAPagar
{
    public interface IContaPagarService
    {
        /// <summary>
        /// pageNumber comes before pageCount here, the reverse of most other paged methods.
        /// </summary>
        object BuscarParcelasPaginado(int cdEmpresa, int pageNumber, int pageCount, ParcelaFiltro filtros);
        object BuscarParcelas(int cdEmpresa, string nrDocumento, bool contaPaga);
        object BuscarContaAPagar(int cdEmpresa, int? cdContaPagar, bool contaPaga);
        object InserirContaAPagar(int cdEmpresa, ContaPagar c);
        object AlterarContaAPagar(int cdEmpresa, ContaPagar c);
        Response ApagarParcela(int cdEmpresa, int cdContaPagar, int cdParcela, int cdUsuario);
    }
}
