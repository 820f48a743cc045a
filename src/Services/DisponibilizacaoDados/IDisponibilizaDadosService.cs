/*
 * Contract returning sales, financial, billing, client and stock data for a company. Besides the
 * company code, each call carries a CNPJ and a token, and each data set has its own request model.
 */
using WebApi.Models.DisponibilizacaoDados;

namespace WebApi.Services.DisponibilizacaoDados
{
    public interface IDisponibilizaDadosService
    {
        object BuscarDadosVendas(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosVendas dadosRelatorio);
        object BuscarDadosFinanceiro(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFinanceiro dadosRelatorio);
        object BuscarDadosFaturamento(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosFaturamento dadosRelatorio);
        object BuscarDadosClientes(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosClientes dadosRelatorio);
        object BuscarDadosEstoque(int cdEmpresa, string CNPJ, string token, DisponibilizaDadosEstoque dadosRelatorio);
    }
}
