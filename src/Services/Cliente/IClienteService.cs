/*
 * Client contract for a company: insert or change a ClienteM, fetch one by code or document, page
 * filtered lists, and query Sintegra by CNPJ and UF.
 */
using WebApi.Models.Cliente;

namespace WebApi.Services.Cliente
{
    public interface IClienteService
    {
        object InserirCliente(int cdEmpresa, ClienteM cliente);
        object AlterarCliente(int cdEmpresa, ClienteM cliente);
        object BuscaSintegra(int cdempresa, string CNPJ, string UF);
        object BuscarCliente(int cdEmpresa, int? cdCliente, string documento);
        object BuscarClientes(int cdEmpresa, int pageCount, int pageNumber, ClienteM cliente);
    }
}
