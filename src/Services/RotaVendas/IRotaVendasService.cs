/*
 * Contract to page a company's sales routes, filtered by RotaVendasModel.
 */
using WebApi.Models;

namespace WebApi.Services.RotaVendas
{
    public interface IRotaVendasService
    {
        object ConsultarRotaVendas(int cdEmpresa, int pageCount, int pageNumber, RotaVendasModel rotas);
    }
}
