/*
 * Contract to page a company's carriers, filtered by TransportadoraModel.
 */
using WebApi.Models;

namespace WebApi.Services.Transportadora
{
    public interface ITransportadoraService
    {
        object ConsultarTransportadoras(int cdEmpresa, int pageCount, int pageNumber, TransportadoraModel transportadora);
    }
}
