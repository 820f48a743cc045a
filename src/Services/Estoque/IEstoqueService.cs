/*
 * Contract for a company's net stock report, filtered by EstoqueLiquidoProduto.
 */
using WebApi.Models.Estoque;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Estoque
{
    public interface IEstoqueService
    {
        ResponseEstoque RelatorioEstoqueLiquido(int cdEmpresa, EstoqueLiquidoProduto m);
    }
}
