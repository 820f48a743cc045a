using egestao.Paginas;
using egestao.Paginas.WebService;
using System;
using System.Linq;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Helpers.Extensions;
using WebApi.Models.OrdemDeEntrada;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;
using WebApi.Services.Recebimento;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Recebimento")]
    [AuthFilter]
    public class RecebimentoController : ApiController
    {
        /// <summary>
        /// Web API builds a new controller for each request, so each request also gets its own
        /// RecebimentoService.
        /// </summary>
        private readonly IRecebimentoService _service;
        public RecebimentoController()
        {
            _service = new RecebimentoService();
        }

        /// <summary>
        /// Insere nova ordem de entrada
        /// </summary>
        /// <param name="cdempresa">Código da empresa</param>
        /// <param name="o">Objeto contendo as informações da ordem de entrada
        /// 
        /// ******** EXPLICAÇÃO DE CAMPOS ***************
        /// 
        /// segundoCSTIPI [ENUM]: 
        /// 49 = 49 – Outras entradas 
        /// 02 = 02 - Devolução de venda de produção do estabelecimento 
        /// 12 = 12 - Devolução de venda de mercadoria adquirida ou recebida de terceiros  
        /// 50 = 50 - Operações com crédito presumido
        /// 51 = 51 - Crédito presumido – Outras Operações 
        /// 52 = 52 - Devolução de venda de produção do estabelecimento 
        /// 53 = 53 - Devolução de venda de mercadoria adquirida ou recebida de terceiros  
        /// 54 = 54 - Crédito presumido - Operações de saída com imunidade
        /// 55 = 55 - Crédito presumido - Operações de saída com suspensão 
        /// 56 = 56 - Crédito presumido - Operações de saída com alíquota zero  
        /// 57 = 57 - Crédito presumido - OutrasOperações isentas ou não tributadas
        /// 
        /// * Vendas (Impostos vendas)
        ///  *Crédito dos produtos:   Com imunidade[Impostos   tela produtos] 50 
        ///                           Com suspensão [Impostos   tela produtos]    51 
        ///                           Com alíquota zero [Impostos   tela produtos]  52 
        ///                           Isentos[Impostos   tela produtos]   54 
        ///                           Simples nacional[Forma de tributação]  52 
        ///                           Lucro presumido [Forma de tributação]    49 

        ///  *Despesas acessórias: Com imunidade[Impostos   tela produtos]  50 
        ///                        Com suspensão [Impostos   tela produtos]   51 
        ///                        Com alíquota zero [Impostos   tela produtos]    52 
        ///                        Isentos[Impostos   tela produtos]   54 
        ///                        Simples nacional[Forma de tributação]   52 
        ///                        Lucro presumido [Forma de tributação]  49 

        ///  *Arredondamento:  Com imunidade[Impostos   tela produtos]    50 
        ///                         Com suspensão [Impostos   tela produtos]  51 
        ///                         Com alíquota zero [Impostos   tela produtos]    52 
        ///                         Isentos[Impostos   tela produtos]  54 
        ///                         Simples nacional[Forma de tributação]     52 
        ///                         Lucro presumido [Forma de tributação]   49 

        /// *Compras    (Impostos compras)
        /// *Crédito dos produtos:     Com imunidade[Impostos   tela produtos] 50 
        ///                            Com suspensão [Impostos   tela produtos] 51 
        ///                            Com alíquota zero [Impostos   tela produtos]    02 
        ///                            Isentos[Impostos   tela produtos]   53 
        ///                            Simples nacional[Forma de tributação]   02
        ///                            Lucro presumido [Forma de tributação]   49 

        /// *Despesas acessórias: Despesas   acessórias:     Com imunidade[Impostos   tela produtos]    50 
        ///                      Com suspensão [Impostos   tela produtos]  51 
        ///                      Com alíquota zero [Impostos   tela produtos]   02 
        ///                      Isentos[Impostos   tela produtos]   53 
        ///                      Simples nacional[Forma de tributação]     02 
        ///                      Lucro presumido [Forma de tributação]     49 

        /// *Arredondamento:  Com imunidade[Impostos   tela produtos]     50       
        ///                         Com suspensão [Impostos   tela produtos]  51 
        ///                         Com alíquota zero [Impostos   tela produtos]   02 
        ///                         Isentos[Impostos   tela produtos]   54 
        ///                         Simples nacional[Forma de tributação]      02 
        ///                         Lucro presumido [Forma de tributação]      49 
        /// 
        /// 
        /// aliqPisCofins -> Alíquota PIS / COFINS (apenas para operação Lucro presumido)
        /// CSTPISCOFINS -> Código da situação tributária PIS / COFINS (em conjunto com o CFOP) [ENUM]:
        /// 70 - 09 = ZERADAS CASO O CFOP SEJA (5102 – 6401 – 5405 – 5402)
        /// 70 - 07 = ISENTA EXCETO PARA CFOP 5102 
        /// 70 - 08 = NÃO TRIBUTADAS - Demais CFOPs
        /// 
        /// 
        /// 70 - 06 = Outras operações

        /// vBCPISWST -> (ALERTAR Base de cálculo absorvida pelo substituto (Fabricante)
        /// 
        /// vBCCONSTISWST -> (ALERTAR Base de cálculo do PIS / COFINS das operações próprias aos precos anteriores(FATOR DE CONSIDERAÇÃO)
        /// *Apenas se o CFOP for 5409 - 5411 - 5415 - 5949
        /// 
        /// *Vendas(ICMS ( S R T V W X Y (saída)))
        /// CSTICMS -> observacao
        /// 20 S 
        /// 40 R - 60 T- 41 V - 00 Simples Nacional – W
        /// 51 X – 90 Y
        /// 
        /// 
        /// *Vendas(IPI(sem cst))
        /// 
        /// vBCIPI -> "BASE CÁLC."
        /// junto com o "IPI" no qual representa o CST vendas  
        /// é dividido por 2 e multiplicado pela alíquota de IPI do produto
        /// ( IPI[vendas banco] / 2) * (aliquota IPI em %)
        /// 
        /// 
        /// *Vendas(ICMS ( S R T V W X Y (saída)))
        /// CSTICMS -> observacao
        /// 20 S 
        /// 40 R - 60 T- 41 V - 00 Simples Nacional – W
        /// 51 X – 90 Y
        /// 
        /// *Vendas(IPI(sem cst))
        /// 
        /// vBCIPI -> "BASE CÁLC."
        /// junto com o "IPI" no qual representa o CST vendas  
        /// é dividido por 2 e multiplicado pela alíquota de IPI do produto
        ///  ( IPI[vendas banco] / 2) * (aliquota IPI em %)
        /// 
        /// 
        /// *Compras(ICMS ( S R T V W X Y (saída)))
        /// CSTICMS -> observacao
        /// 20 S
        /// 40 R
        /// 60 T
        /// 41 V
        /// 00 Simples Nacional – W
        /// 
        ///
        /// id -> Caso seja baseado em uma ordem de entrada já salva no eGestao, passar o id da ordem com essa informação
        /// </param>
        /// <returns>Resposta/Mensagem identificando se a requisição foi executada com sucesso, ou o motivo dela ter falhado</returns>
        [Route("EnviarRecebimento")]
        [HttpPost]
        public IHttpActionResult InserirOrdemEntrada([FromUri] int cdempresa, [FromBody] OrdemEntrada o)
        {
            var response = new Response();

            // "Cliente" is removed from ModelState before IsValid is read. If the removal came
            // after the check, errors under that key would still reject the ordem de entrada.
            ModelState.RemoveSubClass("Cliente");

            // The service result is returned directly when the model is valid. Validation failures
            // never produce an HTTP error status: they come back as 200 OK with Response.Message
            // set.
            if (ModelState.IsValid)
            {
                return Ok(this._service.InserirOrdemEntrada(cdempresa, o));
            }else{
                // Only the first invalid field's first error is reported. The exception message
                // wins over ErrorMessage, then a fixed text, so clients always get a non-null
                // message.
                var firstError = ModelState.Values.Where(v => v.Errors?.Count > 0)?.First()?.Errors?.First();
                response.Message = firstError.Exception?.Message ?? firstError.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(response);
            }


        }

        /// <summary>
        /// Unlike EnviarRecebimento, no ModelState keys are dropped here, so any invalid property
        /// of EnvioXmlModel rejects the request.
        /// </summary>
        [Route("EnviarXML")]
        [HttpPost]
        public IHttpActionResult EnviarXML([FromUri] int cdempresa, [FromBody] EnvioXmlModel m)
        {
            var response = new Response();

            if (ModelState.IsValid)
            {
                // The local Response is filled only on the invalid path. On success the service's
                // own return value is sent instead.
                return Ok(this._service.EnviarXml(cdempresa, m));
            }
            else
            {
                var firstError = ModelState.Values.Where(v => v.Errors?.Count > 0)?.First()?.Errors?.First();
                response.Message = firstError.Exception?.Message ?? firstError.ErrorMessage ?? "Erro durante a validação das informações";
                return Ok(response);
            }


        }

    }
}
