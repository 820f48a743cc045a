/*
 * Looks up cost centers for a company, optionally under a parent id. On success it returns an
 * anonymous object holding the rows of the first result table as CentroCustoModel items; otherwise
 * it returns a Response. The company's connection string goes into the HTTP session before the
 * business object is created and runs its search.
 */
using egestao.Negocio;
using System;
using System.ComponentModel.Design;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.CentroCusto;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.CentroDeCusto
{
    public class CentroCustoService : ICentroCustoService
    {
        const string SERVICO = "Centro de custo";
        public object ConsultarCentroDeCusto(int cdEmpresa, int? idPai)
        {
            Response _response = new Response();
            try
            {
                // This needs a current HttpContext with session state; without one this line
                // throws, and the catch logs the error.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                egestao.Negocio.clsCentroCusto _clsCentroCusto = new egestao.Negocio.clsCentroCusto();
                // A null idPai keeps the object's own default IDCentroCustoPai, while idPai 7 sets
                // it to 7.
                _clsCentroCusto.IDCentroCustoPai = idPai ?? _clsCentroCusto.IDCentroCustoPai;
                var result = _clsCentroCusto.PesquisarCentroCusto();

                // If the DataSet has no tables, control falls through and returns a Response with
                // no message set.
                if (result.Tables.Count > 0)
                {
                    var centroDetalhesInfo = Methods.DataTableToList<CentroCustoModel>(result.Tables[0], false);
                    return new
                    {
                        CodigoRetorno = true,
                        MensagemRetorno = "Centros de custo retornados!",
                        Centros = centroDetalhesInfo
                    };
                }

            }
            catch (System.Exception ex)
            {
                string mensagem = "Erro ao consultar os centros de custo";
                Methods.RegistraExecption(SERVICO, mensagem, System.Reflection.MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                // The fixed text is followed directly by the exception message, with no separator
                // between them.
                _response.Message = mensagem + ex.Message;
            }
            return _response;
        }
    }
}
