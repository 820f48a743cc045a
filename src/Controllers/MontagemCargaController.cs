using System.Web.Http;
using System.Web.UI.WebControls;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Services.MontagemCarga;

namespace WebApi.Controllers
{
    /// <summary>
    /// Every action here passes cdEmpresa, CNPJ and token to MontagemCargaServices unchanged. The
    /// controller does no checks of its own, so empty or invalid values are handled by AuthFilter
    /// or by the service.
    /// </summary>
    [RoutePrefix("Api/MontagemCarga")]
    [AuthFilter]
    public class MontagemCargaController : ApiController
    {
        /// <summary>
        /// Método utilizado para buscar montagem de carga pelo código
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="CNPJ">CNPJ da transportadora</param>
        /// <param name="token">Token gerado para o CNPJ da transportadora</param>
        /// <param name="codigoMontagemCarga">Código da montagem de carga que deseja consultar</param>
        [Route("consultaMontagemCarga")]
        [HttpGet]
        public IHttpActionResult MontagemCarga(int cdEmpresa, string CNPJ, string token, int codigoMontagemCarga)
        {
            // A new service instance is created for each call, so no state is shared between
            // requests.
            var montagemCargaServices = new MontagemCargaServices();

            return Ok(montagemCargaServices.ConsultaMontagemCarga(cdEmpresa, CNPJ, token, codigoMontagemCarga));
        }

        /// <summary>
        /// Método utilizado para buscar os pedidos voltados para montagem de carga
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="CNPJ">CNPJ da transportadora</param>
        /// <param name="token">Token gerado para o CNPJ da transportadora</param>
        /// <param name="pedidoFaturado">Define se é pra buscar os faturados ou não faturados</param>
        /// <param name="pageNumber">Número da página atual</param>
        /// <param name="pageSize">Quantidade total de registros por página</param>
        [HttpGet]
        [Route("consultaPedidosAguardandoTransporte")]
        public IHttpActionResult PedidoMontagemCarga
            (
                int cdEmpresa,
                string CNPJ,
                string token,
                bool pedidoFaturado,
                int pageNumber,
                int pageSize,
                string strSortExpression = null
            )
        {
            var montagemCargaServices = new MontagemCargaServices();
            // pageNumber and pageSize go to the service without range checks. strSortExpression is
            // optional and arrives as null when the query string leaves it out.
            return Ok(montagemCargaServices.ConsultaPedidosMontagemCarga
                (
                    cdEmpresa,
                    CNPJ,
                    token,
                    pedidoFaturado,
                    pageNumber,
                    pageSize,
                    strSortExpression
                ));
        }

        /// <summary>
        /// Método utilizado para inserir montagem de carga
        /// </summary>
        /// <param name="montagemCarga">Informações da montagem de carga a ser inserida</param>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="CNPJ">CNPJ da transportadora</param>
        /// <param name="token">Token gerado para o CNPJ da transportadora</param>
        [HttpPost]
        [Route("inserirMontagemCarga")]
        public IHttpActionResult InclusaoMontagemCarga([FromBody] MontagemCargaModel montagemCarga, [FromUri] int cdempresa, [FromUri] string CNPJ, [FromUri] string token)
        {
            // The model is bound from the JSON body and is passed on as it arrives, with no
            // ModelState check in this action.
            var montagemCargaServices = new MontagemCargaServices();

            return Ok(montagemCargaServices.IncluirMontagemCarga(cdempresa, CNPJ, token, montagemCarga));
        }

        /// <summary>
        /// Método utilizado para alterar a montagem de carga
        /// </summary>
        /// <param name="montagemCarga">Informações da montagem de carga a ser alteradas</param>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="CNPJ">CNPJ da transportadora</param>
        /// <param name="token">Token gerado para o CNPJ da transportadora</param>
        [HttpPut]
        [Route("alterarMontagemCarga")]
        public IHttpActionResult AlteracaoMontagemCarga([FromBody] MontagemCargaModel montagemCarga, [FromUri] int cdempresa, [FromUri] string CNPJ, [FromUri] string token)
        {
            // This mirrors the insert action: the body model and the URI values are forwarded as
            // they are, and the service result is returned with 200 OK.
            var montagemCargaServices = new MontagemCargaServices();

            return Ok(montagemCargaServices.AlteraMontagemCarga(cdempresa, CNPJ, token, montagemCarga));
        }


        /// <summary>
        /// Retorna lista de montagens de carga
        /// </summary>
        /// <param name="cdempresa">Código da empresa</param>
        /// <param name="CNPJ">CNPJ da transportadora</param>
        /// <param name="token">Token de autenticação</param>
        /// <param name="mc">objeto contendo os dados do filtro</param>
        /// <returns>Lista de montagens de carga se existir montagens para os respectivos filtros</returns>
        [AuthFilter]
        [HttpPost]
        [Route("consultarMontagensCarga")]
        public IHttpActionResult consultarMontagensCarga([FromUri] int cdempresa, [FromUri] string CNPJ, [FromUri] string token, [FromUri] int pageCount, [FromUri] int pageNumber, [FromBody] MontagemCargaPesquisa mc)
        {
            // This query is a POST because its filter, MontagemCargaPesquisa, is read from the
            // body. Paging comes from the URI and is passed to the service as pageCount first,
            // then pageNumber.
            return Ok(new MontagemCargaServices().BuscarMontagensCarga(cdempresa, CNPJ, token, pageCount, pageNumber, mc));
        }

    }
}
