/*
 * Contract for the cities of a UF, the UF list and CEP lookup.
 */
using WebApi.Models.Endereco;

namespace WebApi.Services.Endereco
{
    public interface IEnderecoService
    {
        object ConsultarCidades(int cdEmpresa, UF uf);
        object ConsultarUfs();
        object ConsultarCEP(string cep);
    }
}
