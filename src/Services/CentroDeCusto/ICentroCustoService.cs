/*
 * Contract to query a company's cost centers, optionally under one parent.
 */
namespace WebApi.Services.CentroDeCusto
{
    public interface ICentroCustoService
    {
        object ConsultarCentroDeCusto(int cdEmpresa, int? idPai);
    }
}
