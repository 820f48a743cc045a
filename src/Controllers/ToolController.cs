/*
 * Exposes a POST endpoint under api/Tools that encrypts the submitted values through ToolsService,
 * with the class-level logging and auth filters applied. A null or invalid body still answers 200,
 * carrying a message instead of a result.
 */
using System;
using System.Linq;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models.ResponseAPI;
using WebApi.Models.ToolServices;
using WebApi.Services.Tools;


namespace WebApi.Controllers
{
    [RoutePrefix("api/Tools")]
    [LoggingFilter]
    [AuthFilter]
    public class ToolController: ApiController
    {

        [HttpPost]
        [Route("encrypt")]
        public IHttpActionResult Encrypt(EncryptToolModel model)
        {
            // Preset message covers the null-body case.
            Response response = new Response() { Message = "O corpo da requisição é inválido" };
            if (model == null)
                return Ok(response);
            if (ModelState.IsValid)
            {
                ToolsService service = new ToolsService();

                return Ok(service.Encrypt(model.Values));
            }

            // Only the first model-state entry's first error is reported, preferring its exception
            // message, then its error message, then generic text.
            var modelStateError = ModelState.Values.First()?.Errors.First();

            response.Message = modelStateError?.Exception?.Message ?? modelStateError?.ErrorMessage ?? "Erro durante a validação das informações";

            return Ok(response);
         

        }



    }
}
