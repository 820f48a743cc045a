using System.Net.Http;
using System.Web.Http;
using egestao.Negocio;
using egestao.Paginas.webcontrol;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Cliente;
using WebApi.Models.Endereco;
using WebApi.Models.Estoque;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Tipos;
using WebApi.Models.Validations;
using WebApi.Services.CentroDeCusto;
using WebApi.Services.ContaContabil;
using WebApi.Services.Endereco;
using WebApi.Services.Produto;
using WebApi.Services.RotaVendas;
using WebApi.Services.Tipos;
using WebApi.Services.Transportadora;
using WebApi.Services.Validation;

namespace WebApi.Controllers
{
    /// <summary>
    /// Controlador resposável pelas requisições de manutenção dos tipos
    /// </summary>
    [AuthFilter]
    [RoutePrefix("api/cadastro")]
    public class CadastroController : ApiController
    {
        #region Referente rotas de vendas
        /// <summary>
        /// Endpoint responsável por buscar as rotas de vendas especificas informado ou todas
        /// </summary>
        /// <param name="rotas">Objeto que representa a rota que será filtrada (opcional)</param>
        /// <returns></returns>
        [Route("consultaRotasVendas")]
        [HttpPost]
        public IHttpActionResult ConsultarRotasVendas([FromUri] int cdempresa, int pageCount, int pageNumber, [FromBody] RotaVendasModel rotas)
        {
            // cdempresa, pageCount and pageNumber are simple types bound from the query string.
            // The filter in the body is optional, and with no filter every route is returned.
            return Ok(new RotaVendasService().ConsultarRotaVendas(cdempresa, pageCount, pageNumber, rotas));
        }
        #endregion

        #region Referente Transportadoras
        /// <summary>
        /// Endpoint responsável por buscar as transportadoras de vendas especificas informado ou todas
        /// </summary>
        /// <param name="transportadora">Objeto que representa a transportadora que será filtrada (opcional)</param>
        /// <returns></returns>
        [Route("consultaTransportadoras")]
        [HttpGet]
        [HttpPost]
        public IHttpActionResult ConsultarTransportadoras([FromUri] int cdempresa, int pageCount, int pageNumber, [FromBody] TransportadoraModel transportadora)
        {
            // Paging values come from the query string in the same order as for sales routes, with
            // pageCount before pageNumber.
            return Ok(new TransportadoraService().ConsultarTransportadoras(cdempresa, pageCount, pageNumber, transportadora));
        }
        #endregion Referente Transportadoras
        #region Referente Clientes

        /// <summary>
        /// Endpoint responsável por consultar tipos de cliente específicos ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaTiposCliente")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoCliente([FromUri] int cdempresa)
        {
            // Most lookups here share TypeService.ConsultarTipo. The Tipodominio value picks the
            // registry to read, and the generic type picks the shape of each returned item. Both
            // must match, or items map to the wrong model.
            return Ok(new TypeService().ConsultarTipo<TipoClienteModel>(clsDominioBase.Tipodominio.TipoCliente, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar as regiões específicas ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaRegioes")]
        [HttpGet]
        public IHttpActionResult ConsultaRegiao([FromUri] int cdempresa)
        {
            // Regions use the same generic lookup, keyed only by company.
            return Ok(new TypeService().ConsultarTipo<RegiaoModel>(clsDominioBase.Tipodominio.Regiao, cdempresa));
        }
        #endregion
        #region Referente aos produtos

        /// <summary>
        /// Endpoint responsável por consultar todas as especies relacionadas a empresa informada
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaEspecies")]
        [HttpGet]
        public IHttpActionResult ConsultaEspecies([FromUri] int cdempresa)
        {
            // Species are returned as UnidadeMedidaModel items, so this route yields
            // unit-of-measure shaped data.
            return Ok(new TypeService().ConsultarTipo<UnidadeMedidaModel>(clsDominioBase.Tipodominio.Especies, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar os tipos de endereço específicos ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaTiposEndereco")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoEndereco([FromUri] int cdempresa)
        {
            // The address type lookup is keyed only by company code, with no further filter.
            return Ok(new TypeService().ConsultarTipo<TipoEnderecoModel>(clsDominioBase.Tipodominio.TipoEndereco, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar os tipos de telefone específicos ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaTiposTelefone")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoTelefone([FromUri] int cdempresa)
        {
            // The phone type lookup is also keyed only by company code.
            return Ok(new TypeService().ConsultarTipo<TipoTelefoneModel>(clsDominioBase.Tipodominio.TipoTelefone, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar os tipos de documentos específicos ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaTiposDocumento")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoDocumento([FromUri] int cdempresa)
        {
            // Document types follow the same pattern; changing the domain value changes the table
            // read.
            return Ok(new TypeService().ConsultarTipo<TipoDocumentoModel>(clsDominioBase.Tipodominio.TipoDocumento, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar as condições de pagamento específicos ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaCondicoesFaturamento")]
        [HttpGet]
        public IHttpActionResult ConsultaCondicaoFaturamento([FromUri] int cdempresa)
        {
            // The CondicaoFaturamento domain feeds the payment conditions list.
            return Ok(new TypeService().ConsultarTipo<CondicaoFaturamentoModel>(clsDominioBase.Tipodominio.CondicaoFaturamento, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar os tipos de produto específicos ou todos
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaTiposProduto")]
        [HttpGet]
        public IHttpActionResult ConsultaTiposProduto([FromUri] int cdempresa)
        {
            // Product types use the generic lookup with TipoProduto.
            return Ok(new TypeService().ConsultarTipo<TipoProdutoModel>(clsDominioBase.Tipodominio.TipoProduto, cdempresa));
        }
        #endregion
        #region Referente à Cargo

        /// <summary>
        /// Endpoint responsável por consultar os cargos específicos ou todos.
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaCargos")]
        [HttpGet]
        public IHttpActionResult ConsultaTiposCargo([FromUri] int cdempresa)
        {
            // Positions are read from the Empresa_Papel domain rather than a domain of their own
            // name, so both must change together.
            return Ok(new TypeService().ConsultarTipo<CargoModel>(clsDominioBase.Tipodominio.Empresa_Papel, cdempresa));
        }
        #endregion

        #region Referente a um centro de custo.

        /// <summary>
        /// Endpoint responsável por consultar todos os tipos de centro de custo
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        /// <param name="cdCentroCustoPai">Código do Centro de Custo pai (Opcional)</param>
        [Route("consultaCentrosDeCusto")]
        [HttpGet]
        public IHttpActionResult ConsultaCentrosDeCusto([FromUri] int cdempresa, int? cdCentroCustoPai = null)
        {
            // A null parent is passed through unchanged, and the service decides what an absent
            // parent means.
            return Ok(new CentroCustoService().ConsultarCentroDeCusto(cdempresa, cdCentroCustoPai));
        }
        #endregion

        #region Referente a uma conta contábil.
        /// <summary>
        /// Endpoint responsável por consultar todos os tipos de contas contábeis
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaTiposContaContabil")]
        [HttpGet]
        public IHttpActionResult ConsultaTipoContasContabeis([FromUri] int cdempresa)
        {
            // This returns account types only. Use consultaContasContabeis for the accounts
            // themselves.
            return Ok(new ContaContabilService().ConsultarTipoContaContabil(cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar todos os tipos de contas contábeis
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        /// <param name="cdTipoContaContabil">Código do tipo de conta contaabil que será filtrada as contas (Opcional)</param>
        /// <param name="cdContaContabilPai">Código da conta contabil pai (Opcional)</param>
        [Route("consultaContasContabeis")]
        [HttpGet]
        public IHttpActionResult ConsultaContasContabeis([FromUri] int cdempresa, int? cdTipoContaContabil = null, int? cdContaContabilPai = null)
        {
            // Both filters are optional and independent; either, both or neither may be null.
            return Ok(new ContaContabilService().ConsultarContasContabeis(cdempresa, cdTipoContaContabil, cdContaContabilPai));
        }
        #endregion

        #region Referente as categorias de produto

        /// <summary>
        /// Endpoint responsável por consultar todas as categorias de produto especificas informado ou todas
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaCategoriasProduto")]
        [HttpGet]
        public IHttpActionResult ConsultaCategoriasProduto([FromUri] int cdempresa)
        {
            // Categories are filtered only by company.
            return Ok(new ProdutoService().ConsultarCategorias(cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar todas as subcategorias de produto especificas informado ou todas
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaSubcategoriasProduto")]
        [HttpGet]
        public IHttpActionResult ConsultaSubcategoriasProduto([FromUri] int cdempresa)
        {
            // Subcategories are returned for the whole company, not for a given category.
            return Ok(new ProdutoService().ConsultarSubcategorias(cdempresa));
        }
        #endregion

        #region Referente ao endereço do cliente

        /// <summary>
        /// Endpoint responsável por consultar todos os paises
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaPaises")]
        [HttpGet]
        public IHttpActionResult ConsultaPaises([FromUri] int cdempresa)
        {
            // Countries come from the generic lookup with the tbPais domain, although they are
            // still requested per company.
            return Ok(new TypeService().ConsultarTipo<PaisModel>(clsDominioBase.Tipodominio.tbPais, cdempresa));
        }

        /// <summary>
        /// Endpoint responsável por consultar todos os estados do Brasil
        /// </summary>
        [Route("consultaUfs")]
        [HttpGet]
        public IHttpActionResult ConsultarUnidadesFederativas()
        {
            // This is the only address lookup with no company parameter.
            return Ok(new EnderecoService().ConsultarUfs());
        }

        /// <summary>
        /// Endpoint responsável por consultar a cidade referente ao estado brasileiro
        /// </summary>
        /// <param name="cdempresa">Código da Empresa</param>
        /// <param name="uf">Unidade Federativa</param>
        /// <returns></returns>
        [Route("consultaCidades")]
        [HttpGet]
        public IHttpActionResult ConsultarCidades(int cdempresa, UF uf)
        {
            // uf is bound from the query string as the UF enum, so Web API accepts either its name
            // or its numeric value.
            return Ok(new EnderecoService().ConsultarCidades(cdempresa, uf));
        }
        #endregion
        #region Referente ao estoque

        /// <summary>
        /// Endpoint responsável por buscar todos os inventarios
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaIventarios")]
        [HttpGet]
        public IHttpActionResult ConsultaIventarios([FromUri] int cdempresa)
        {
            // Inventories are read through the generic lookup with the Inventarios domain.
            return Ok(new TypeService().ConsultarTipo<InventarioModel>(clsDominioBase.Tipodominio.Inventarios, cdempresa));
        }


        /// <summary>
        /// This shares the method name ConsultarCidades with the city lookup but differs in
        /// parameters. Routing uses the route attribute, so renaming either method does not change
        /// its URL.
        /// </summary>
        [Route("consultaCEP")]
        [HttpGet]
        public IHttpActionResult ConsultarCidades(string cep)
        {
            // The postal code string is handed to the service as received.
            return Ok(new EnderecoService().ConsultarCEP(cep));
        }

        #endregion

        #region Referente a Origem Mercadoria (Cst para o ICMS)


        /// <summary>
        /// Endpoint responsável por consultar todos os tipos de origem de mercadoria 
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaOrigemMercadoriaIcms")]
        [HttpGet]
        public IHttpActionResult ConsultaOrigemMercadoria([FromUri] int cdempresa)
        {
            // The merchandise origin is the tax origin used with the ICMS CST.
            return Ok(new TypeService().ConsultarTipo<OrigemMercadoriaModel>(clsDominioBase.Tipodominio.Origem_Tributaria, cdempresa));
        }
        #endregion

        #region Referente a Marca

        /// <summary>
        /// Endpoint responsável por consultar todos os tipos de marcas
        /// </summary>
        /// <param name="cdempresa">Código da Empresa responsável pelo tipo de cliente (Obrigatório)</param>
        [Route("consultaMarcas")]
        [HttpGet]
        public IHttpActionResult ConsultaMarcas([FromUri]int cdempresa)
        {
            // Brands are read from the Marca domain, keyed only by company.
            return Ok(new TypeService().ConsultarTipo<MarcaModel>(clsDominioBase.Tipodominio.Marca, cdempresa));
        }


        #endregion
    }
}
