/*
 * Contract to create, change, fetch and page cargo assemblies and to list their orders; each call
 * carries a CNPJ and a token.
 */
using WebApi.Models;

namespace WebApi.Services.MontagemCarga
{
    public interface IMontagemCargaServices
    {
        object IncluirMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc);
        object AlteraMontagemCarga(int cdEmpresa, string CNPJ, string token, MontagemCargaModel mc);
        /// <summary>
        /// Pages as pageNumber then pageSize, plus a sort expression, unlike BuscarMontagensCarga.
        /// </summary>
        object ConsultaPedidosMontagemCarga(int cdEmpresa, string CNPJ, string token, bool PedidoFaturado, int pageNumber, int pageSize, string strSortExpression);
        object ConsultaMontagemCarga(int cdEmpresa, string CNPJ, string token, int codigoMontagemCarga);
        object BuscarMontagensCarga(int cdEmpresa, string CNPJ, string token, int pageCount, int pageNumber, MontagemCargaPesquisa mc);
    }
}
