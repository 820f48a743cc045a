using System;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using WebApi.Helpers;
using WebApi.Models.Cliente;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Cliente;
using WebApi.Services.Validation;

namespace WebApi.Controllers
{
    /// <summary>
    /// Controlador responsável pelas requisições dos clientes
    /// </summary>
    [RoutePrefix("Api/Cliente")]
    [AuthFilter]
    public class ClientesController : ApiController
    {
        #region Consulta clientes

        /// <summary>
        /// Endpoint que busca um cliente específico
        /// </summary>
        /// <param name="cdempresa">Empresa que o cliente é relacionado</param>
        /// <param name="cdCliente">Opcional - Código do Cliente</param>
        /// <param name="Documento">Opcional - CPF ou CNPJ do Cliente</param>
        /// <returns></returns>
        [Route("SelecionarCliente")]
        [HttpGet]
        public IHttpActionResult SelecionarClienteUnico([FromUri] int cdempresa, [FromUri] int? cdCliente, [FromUri] string Documento)
        {
            // cdCliente and Documento are both optional query values; the service decides which
            // one identifies the customer.
            return Ok(new ClienteService().BuscarCliente(cdempresa, cdCliente, Documento));
        }


        /// <summary>
        /// Endpoint responsável por consultar as informações do cliente.
        /// </summary>
        /// <param name="cdempresa">Empresa relaciona com cliente</param>
        /// <param name="CNPJ">CNPJ do cliente</param>
        /// <param name="UF">UF para consulta</param>
        /// <returns></returns>
        [Route("ConsultaSintegra")]
        [HttpGet]
        public IHttpActionResult ConsultaSintegra([FromUri] int cdempresa, [FromUri] string CNPJ, [FromUri] string UF)
        {
            // CNPJ and UF are forwarded as plain strings exactly as received.
            return Ok(new ClienteService().BuscaSintegra(cdempresa,CNPJ,UF));
        }

        /// <summary>
        /// Endpoint que busca os clientes da empresa informada paginado
        /// </summary>
        /// <param name="cdempresa">Empresa que o cliente é relacionado</param>
        /// <param name="pageNumber">Número da página</param>
        /// <param name="pageCount">Número de registros na página</param>
        /// <param name="cliente">Objeto cliente com alguns paramêtros específicos</param>
        /// <returns></returns>
        [Route("SelecionarClientesPaginado")]
        [HttpPost]
        public IHttpActionResult SelecionarClientesPaginado([FromUri] int cdempresa, [FromUri]int pageNumber, [FromUri]int pageCount, [FromBody] ClienteM cliente)
        {
            // The URI lists pageNumber before pageCount, but the service takes pageCount first.
            // Keep this argument order when editing.
            return Ok(new ClienteService().BuscarClientes(cdempresa, pageCount, pageNumber, cliente));
        }
        #endregion


        #region Manutenção clientes

        /// <summary>
        /// Endpoint responsável por inserir um cliente na base de dados
        /// </summary>
        /// <param name="cdempresa">Empresa que o cliente é relacionado</param>
        /// <param name="m">O Objeto de cliente</param>
        /// <returns></returns>

        [Route("inserir")]
        [HttpPost]
        public IHttpActionResult InserirCliente([FromUri] int cdempresa, [FromBody] ClienteM m)
        {
            var response = new Response();

            if (ModelState.IsValid)
            {
                // On valid input the service result is returned directly, and the local response
                // is not used.
                return Ok(new ClienteService().InserirCliente(cdempresa, m));
            }
            else
            {
                // The first entry that actually has errors is chosen, because model state can also
                // hold entries without any.
                var item = ModelState.Values.FirstOrDefault(v => v.Errors?.Count > 0);
                ModelError erro = item?.Errors.FirstOrDefault();

                // An exception message is preferred, then ErrorMessage, then the generic text.
                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";

            }

            // The answer is still HTTP 200 when validation fails; failure shows only in the body.
            return Ok(response);
        }

        /// <summary>
        /// Endpoint responsável por alterar um cliente na base de dados
        /// </summary>
        /// <param name="cdempresa">Empresa que o cliente é relacionado</param>
        /// <param name="m">O Objeto de cliente</param>
        /// <returns></returns>

        [Route("alterar")]
        [HttpPut]
        public IHttpActionResult AlterarCliente([FromUri] int cdempresa, [FromBody] ClienteM m)
        {
            var response = new Response();

            if (ModelState.IsValid)
            {
                // This follows the same flow as insertion, but over PUT, and delegates the whole
                // update to the service.
                return Ok(new ClienteService().AlterarCliente(cdempresa, m));
            }
            else
            {
                // Skipping entries without errors keeps the message from falling back to the
                // generic text too early.
                var item = ModelState.Values.FirstOrDefault(v => v.Errors?.Count > 0);
                ModelError erro = item?.Errors.FirstOrDefault();

                response.Message = erro?.Exception?.Message ?? erro?.ErrorMessage ?? "Erro durante a validação das informações";

            }

            // Validation failures return 200 with the error message in the body.
            return Ok(response);
        }





        #endregion

    }
}
