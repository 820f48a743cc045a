/*
 * Receiving contract: upload an XML and insert an OrdemEntrada for a company.
 */
using WebApi.Models.OrdemDeEntrada;
using WebApi.Models.Recebimento;

namespace WebApi.Services.Recebimento
{
    public interface IRecebimentoService
    {
        object EnviarXml(int cdEmpresa, EnvioXmlModel model);
        object InserirOrdemEntrada(int cdEmpresa, OrdemEntrada o);
    }
}
