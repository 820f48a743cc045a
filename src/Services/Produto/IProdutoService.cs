/*
 * Product contract: page, fetch by code, list categories and subcategories, insert and change.
 */
using WebApi.Models.Produtos;

namespace WebApi.Services.Produto
{
    public interface IProdutoService
    {
        /// <summary>
        /// The order is pageNumber then pageCount, the reverse of the client and supplier paged
        /// methods.
        /// </summary>
        object BuscarProdutosPaginado(int cdEmpresa, int pageNumber, int pageCount, int cdCliente, bool? BuscaApp, ProdutoModel p);
        object BuscarProduto(int cdEmpresa, string nrCdProduto);
        object ConsultarCategorias(int cdEmpresa);
        object ConsultarSubcategorias(int cdEmpresa);
        object InserirProduto(int cdEmpresa, ProdutoModel p);
        object AlterarProduto(int cdEmpresa, ProdutoModel p);
    }
}
