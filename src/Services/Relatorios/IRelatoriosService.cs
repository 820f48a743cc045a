/*
 * Contract for the defaulting-clients report, taking a CNPJ and a token besides the company code.
 */
using WebApi.Models.Relatorios;

namespace WebApi.Services.Relatorios
{
    public interface IRelatoriosService
    {
        object RelatorioClientesInadimplentes(int cdEmpresa, string CNPJ, string token, RelatorioClientesInadimplentes relatorioClientesInadimplentes);
    }
}
