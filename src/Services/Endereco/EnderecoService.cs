/*
 * Answers address lookups: the cities of a state from the company database, the list of states
 * built from the UF enum, and a postal code (CEP) from the ViaCEP web service. Each method builds
 * a Response and, on success, returns an anonymous object with Status, Message and the data. On
 * any exception it logs under the service name Endereço and returns the plain Response with the
 * error text after a default message. Only the city query uses a company database, so only it sets
 * the session connection string and passes the company code to the logger.
 */
using egestao.Negocio;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.Endereco;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Endereco
{
    public class EnderecoService : IEnderecoService
    {
        private const string SERVICO = "Endereço";

        public object ConsultarCidades(int cdEmpresa, UF uf)
        {
            Response response = new Response();

            try
            {
                // A cast from any int yields a UF, so a value such as (UF)999 is rejected here
                // before any database work.
                if (!Enum.IsDefined(typeof(UF), uf))
                {
                    throw new ArgumentException("O código de UF é inválido");
                }

                // The company's connection string is put in the session before the business object
                // is created and queried.
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                var model = new clsEndereco();

                // The municipality search receives the numeric value of the UF, not its name.
                var cidades = Methods.DataTableToList<CidadeModel>(model.PesquisarMunicipios((int)uf), false);

                response.Status = true;
                response.Message = "Cidades retornados";

                return new
                {
                    Status = response.Status,
                    Message = response.Message,
                    Cidades = cidades
                };
            }
            catch (Exception ex)
            {
                string strMessageDefault = "Erro ao consultar Cidades";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);

                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }

        public object ConsultarUfs()
        {
            Response response = new Response();

            try
            {
                // OrderBy on the bool puts false before true, so every state other than EX comes
                // first in name order and EX is last; for example values named SP, AC and EX come
                // out as AC, SP, EX.
                var ufs = Enum.GetValues(typeof(UF))
                .Cast<UF>()
                .Select(uf => new UFModel()
                {
                    NomeUF = uf.ToString(),
                    ValorUF = uf
                }).OrderBy(uf => uf.ValorUF == UF.EX).ThenBy(uf => uf.NomeUF).ToList();

                response.Status = true;
                response.Message = "UF's retornados";

                return new
                {
                    Status = response.Status,
                    Message = response.Message,
                    Ufs = ufs
                };

            }
            catch (Exception ex)
            {
                string strMessageDefault = "Erro ao consultar UF's";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }

        public object ConsultarCEP(string cep)
        {
            Response response = new Response();

            try
            {
                // Only the length is checked: a null CEP fails because null != 8, and a masked
                // value such as 01001-000 has nine characters and is rejected, so callers send
                // exactly eight characters.
                if (cep?.Length != 8)
                {
                    throw new ArgumentException("O CEP é inválido");                   
                }

                // The base address comes from the url.viacep app setting, and the CEP goes into
                // the /ws/{cep}/json/ path.
                var result = Methods.SendHttpRequest<ViaCEPModel>($"{System.Configuration.ConfigurationManager.AppSettings["url.viacep"]}/ws/{cep}/json/", "GET");

                var responseViaCEP = result.DeserializedClass;

                // Any status other than OK returns a failure with that status in the message. A CEP
                // in a valid format that does not exist comes back with OK and Erro set.
                if (result.ResponseCode == HttpStatusCode.OK)
                {
                    response.Status = !responseViaCEP.Erro;
                    response.Message = $"CEP {(responseViaCEP.Erro ? "não encontrado" : "consultado")}";

                    return new
                    {
                        Status = response.Status,
                        Message = response.Message,
                        CEP = responseViaCEP
                    };
                }

                response.Message = $"Erro ao consultar informações sobre o CEP - {(int)result.ResponseCode} {result.ResponseCode}";

            }
            catch (Exception ex)
            {
                string strMessageDefault = "Erro ao consultar informações sobre o CEP";
                // The method takes no company, so this log call omits the company code.
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex);
                response.Message = $"{strMessageDefault} - {ex.Message}";
            }
           
            return response;
        }

    }
}
