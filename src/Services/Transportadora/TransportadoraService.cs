/*
 * Searches carriers for a company and returns each match as a fully loaded TransportadoraModel.
 * ConsultarTransportadoras stores the company's connection string in the session and runs a paged
 * search with the filter's fields. It then calls BindTransportadora once per result row; that
 * method reloads the carrier by code and copies its data, cubage, plates and drivers into the
 * model. Errors are logged with the company code and returned as a message with Status false.
 */
using lormero.Negocio;
using lormero.Paginas;
using lormero.Paginas.Externo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.ResponseAPI;

using static System.Web.HttpContext;

namespace WebApi.Services.Transportadora
{
    public class TransportadoraService : lormero.Ipadraopagina, ITransportadoraService
    {
        #region Propriedades

        private const string SERVICO = "Transportadora";
        lormeRoIntegracaoSystax objLog = new lormeRoIntegracaoSystax();

        #endregion
        
        #region Consultar
        public object ConsultarTransportadoras(int cdEmpresa, int pageCount, int pageNumber, TransportadoraModel transportadora)
        {
            Response response = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                lormero.Negocio.clsTransportadora clsTransportadora = new lormero.Negocio.clsTransportadora();
                // When the filter itself is null, every text criterion becomes an empty string;
                // page size and page number are passed through unchanged.
                DataSet ds = clsTransportadora.Pesquisar(
                                                        transportadora?.RazaoSocial ?? string.Empty,
                                                        transportadora?.NomeFantasia ?? string.Empty,
                                                        transportadora?.CNPJ ?? string.Empty,
                                                        transportadora?.CPF ?? string.Empty,
                                                        pageCount,
                                                        pageNumber,
                                                        string.Empty,
                                                        transportadora?.CodigoTransportadora.ToString() ?? string.Empty
		                                                );

                // A result with no tables is raised as an error so that it reaches the catch and
                // is logged; an empty first table only yields Status false.
                if (ds.Tables.Count == 0)
                    throw new Exception("Nenhuma tabela foi retornada na seleção de Transportadora");

                List<TransportadoraModel> Transportadora = new List<TransportadoraModel>();

                // Each row triggers a separate load of the carrier by its cd_transportadora, so a
                // page of N rows costs N extra loads. A non-numeric code makes int.Parse throw and
                // fails the whole request.
                foreach (DataRow item in ds.Tables[0].Rows)
                {
                    Transportadora.Add(BindTransportadora(int.Parse(item["cd_transportadora"].ToString()))); 
                }

                response.Status = Transportadora.Count > 0;
                response.Message = response.Status ? "Busca realizada" : "Transportadoras não encontrados";

                return new
                {
                    response.Status,
                    response.Message,
                   Transportadora
                };
            }
            catch (Exception ex)
            {
                var message = $"Um erro ocorreu durante a consulta dos pedidos de venda";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
    
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Loads one carrier and maps it into a model, and a null code is passed to Carregar as
        /// int.MinValue. Placas and Motoristas start as empty lists, so the model never carries
        /// null collections. The mapped lists replace them only when the plate or driver tables
        /// have rows.
        /// </summary>
        public static TransportadoraModel BindTransportadora(int? codigoTransportadora)
        {
            lormero.Negocio.clsTransportadora Transportadora = new lormero.Negocio.clsTransportadora();
            Transportadora.Carregar(codigoTransportadora ?? int.MinValue);

            TransportadoraModel model = new TransportadoraModel
            {
                CNPJ = Transportadora.CNPJ,
                CPF = Transportadora.CPF,
                CodigoTransportadora = Transportadora.Codigo,
                RazaoSocial = Transportadora.RazaoSocial,
                NomeFantasia = Transportadora.NomeFantasia,
                Telefone = Transportadora.Telefone1,
                Contato = Transportadora.Contato,
                Cubagem = new CubagemModel()
                {
                    Altura = Transportadora.NumeroCubagemAltura,
                    Largura = Transportadora.NumeroCubagemLargura,
                    Comprimento = Transportadora.NumeroCubagemComprimento,
                    CargaMaxima = Transportadora.CargaMaxima
                },
                Placas = new List<PlacaModel>(),
                Motoristas = new List<MotoristaModel>(),
                Caminhao = Transportadora.Caminhao
            };

            if (Transportadora.dtPlaca.Rows.Count > 0)
            {
                model.Placas = Methods.DataTableToList<PlacaModel>(Transportadora.dtPlaca, true);
            }

            if (Transportadora.Motoristas.Rows.Count > 0)
            {
                model.Motoristas = Methods.DataTableToList<MotoristaModel>(Transportadora.Motoristas, true);
            }

            return model;
        }
        #endregion
        
    }
}
