/*
 * Exposes product lookups, category and subcategory lists, and product insert and update as
 * service calls that each take a company code. Every public method first stores that company's
 * connection string in the web session under "v_connectionstring", then creates the business
 * objects (clsProduto and others) and maps their DataSet or property results into models. Success
 * returns an anonymous object with Status, Message and Data, or a Response. Any exception is
 * logged through Methods.RegistraExecption with SERVICO and the method name, and its message is
 * appended to the returned Response's Message.
 */
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.Produtos;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Produto
{
    public class ProdutoService : IProdutoService
    {
        /// <summary>
        /// Service name passed to every exception log call in this class.
        /// </summary>
        private const string SERVICO = "Produto";
        public object BuscarProdutosPaginado(int cdEmpresa, int pageNumber, int pageCount, int cdCliente, bool? BuscaApp, ProdutoModel p)
        {
            Response retorno = new Response();
            try
            {
                // The session entry is written before clsProduto is created, so the search runs
                // with the connection string of the company given by cdEmpresa.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                
                clsProduto negocio = new clsProduto();

                // Each filter missing from p (or p itself null) is sent as int.MinValue or null;
                // for example, p.Categoria null gives int.MinValue as the category. BuscaApp null
                // becomes false, and pageCount and pageNumber are passed through unchanged.
                var dados = negocio.Pesquisar(p?.NrCodigo, BuscaApp ?? false, p?.Nome, decimal.MinValue, p?.Categoria?.CdCategoriaProduto ?? int.MinValue, p?.Subcategoria?.CdSubcategoria ?? int.MinValue
                    , p?.Tipo?.CdTipoProduto ?? int.MinValue, cdCliente, true, int.MinValue, false, p?.Marca?.CdMarca ?? int.MinValue, pageCount, pageNumber, null,
                    p?.CdProduto ?? int.MinValue);

                // Only the first table of the DataSet is read; a DataSet with no tables ends with
                // the "not found" Response and no Data.
                if (dados.Tables.Count > 0)
                {
                    var lista = Methods.DataTableToList<ProdutoBase>(dados.Tables[0], true);

                    foreach (var item in lista)
                    {
                        // Each product in the page triggers its own image query keyed by NrCodigo,
                        // so a page of 20 products makes 20 image queries.
                        var imagens = new clsAtributoEcommerce().SelecionaImagemProdutoApp(item.NrCodigo);

                        // Only the first row of the image result is used, and each of its columns
                        // is treated as one file name. A row of ["a.jpg", DBNull, "b.jpg"] yields
                        // ["a.jpg", "b.jpg"]; an empty result leaves Imagens null.
                        item.Imagens = imagens.AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i =>
                         (i is DBNull) ? null : Convert.ToString(i))?.Where(arquivo => arquivo != null)?.ToList();
                    }

                    return new
                    {
                        Status = lista != null,
                        Message = lista == null ? "Nenhum produto encontrado!" : "Produtos retornados!",
                        Data = lista
                    };
                }
                else
                {
                    retorno.Message = "Produtos não encontrados!";
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                string mensagem = "Erro durante a busca de produtos";
                // The exception is logged under SERVICO with this method's name before its message
                // is appended to the returned text.
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = mensagem + " - " + ex.Message;
            }
            return retorno;
        }

        public object BuscarProduto(int cdEmpresa, string nrCdProduto)
        {
            Response retorno = new Response();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsProduto negocio = new clsProduto();
                // The external product number is turned into the internal code; a result of 0 is
                // what this method treats as "not found".
                int code = negocio.PesquisarCodigoProduto(nrCdProduto);
                // Carregar and the image query below still run when code is 0; only the Status and
                // returned shape depend on code.
                negocio.Carregar(code);

                var dado = new clsAtributoEcommerce().SelecionaImagemProduto(negocio.NumeroCodigoProduto);
                var clsWms = new clsWmsLancamento();

                var prdModel = new ProdutoModel
                {
                    CdProduto = negocio.CodigoProduto,
                    NrCodigo = negocio.NumeroCodigoProduto,
                    CodigoBarras = negocio.CodigoBarras,
                    Nome = negocio.NomeProduto,
                    PrecoVenda = negocio.ValorPrecoVenda,
                    Icms = negocio.ValorIcms == decimal.MinValue ? ((decimal?)null) : negocio.ValorIcms,
                    Ipi = negocio.Ipi == decimal.MinValue ? ((decimal?)null) : negocio.Ipi,
                    ExcecaoIpi = negocio.ExcecaoIPI,
                    CustoTotal = negocio.ValorCustoTotal,
                    CustoMateria = negocio.ValorCustoMateriaPrima,
                    UnidadeMedida = negocio.DescricaoUnidadeMedida,
                    CdNcm = negocio.CodigoNcm,
                    IndTipo = negocio.Ind_Tipo,
                    NrPercMarkup = negocio.PordentagemMarkup,
                    Categoria = null,
                    Imagens = dado.AsEnumerable().FirstOrDefault()?.ItemArray?.Select(i =>
                         (i is DBNull) ? null : Convert.ToString(i))?.Where(arquivo => arquivo != null)?.ToList()
                };

                retorno.Status = code != 0;
                retorno.Message = retorno.Status ? "Busca realizada" : "Produto não encontrado";

                // When code is 0 the method falls through and returns the plain Response, whose
                // Status is false and whose Message is "Produto não encontrado", without Data.
                if (code != 0)
                {
                    return new
                    {
                        retorno.Status,
                        retorno.Message,
                        Data = prdModel
                    };
                }

            }
            catch (Exception ex)
            {
                string mensagem = "Erro durante a busca de produtos";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = mensagem + " - " + ex.Message;
            }
            return retorno;
        }

        public object ConsultarCategorias(int cdEmpresa)
        {
            Response retorno = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                clsCategoriaProduto negocio = new clsCategoriaProduto();

                var dados = negocio.Pesquisar();
                // Unlike the product search, which accepts any table count above zero, exactly one
                // table is required here; zero or several tables give the "not found" message.
                if (dados.Tables.Count == 1)
                {
                    var lista = Methods.DataTableToList<CategoriaProdutoModel>(dados.Tables[0], false);

                    return new
                    {
                        Status = lista != null,
                        Message = lista == null ? "Nenhuma categoria encontrada!" : "Categorias retornadas!",
                        Data = lista
                    };
                }
                else
                {
                    retorno.Message = "Categorias não encontradas!";
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                string mensagem = "Erro durante a consutla das categorias dos produtos";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = mensagem + " - " + ex.Message;
            }
            return retorno;
        }

        public object ConsultarSubcategorias(int cdEmpresa)
        {
            Response retorno = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Subcategories are read through clsDominioBenchmark, with the same one-table rule
                // as the category list.
                clsDominioBenchmark negocio = new clsDominioBenchmark();

                var dados = negocio.Pesquisar();
                if (dados.Tables.Count == 1)
                {
                    var lista = Methods.DataTableToList<SubcategoriaModel>(dados.Tables[0], false);

                    return new
                    {
                        Status = lista != null,
                        Message = lista == null ? "Subcategorias não encontradas!" : "Subcategorias retornadas!",
                        Data = lista
                    };
                }
                else
                {
                    retorno.Message = "Subcategorias não encontradas!";
                    return retorno;
                }
            }
            catch (Exception ex)
            {
                string mensagem = "Erro durante a consulta de subcategorias dos produtos ";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = mensagem + " - " + ex.Message;
            }
            return retorno;
        }

        public object InserirProduto(int cdEmpresa, ProdutoModel p)
        {
            Response retorno = new Response();
            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // A null p fails inside BindclsProduto with a NullReferenceException, which the
                // catch turns into an error message.
                var produto = BindclsProduto(p);

                // CdUsuario must have a value; if it is null, .Value throws
                // InvalidOperationException, which is caught and reported as a registration error.
                produto.Inserir(p.CdUsuario.Value);

                retorno.Status = true;
                retorno.Message = "Produto cadastrado";
            }
            catch (Exception ex)
            {
                string mensagem = "Erro durante o cadastro do produto";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = mensagem + " - " + ex.Message;
            }
            return retorno;
        }

        public object AlterarProduto(int cdEmpresa, ProdutoModel p)
        {
            Response retorno = new Response();
            try
            {
                // CdProduto is checked before the session connection is set, so a missing code
                // fails without touching the database. CdUsuario is not checked here and fails at
                // .Value as in InserirProduto.
                if (!p.CdProduto.HasValue)
                    throw new Exception("O código do produto não pode ser nulo");

                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                var produto = BindclsProduto(p);

                produto.Alterar(p.CdUsuario.Value);

                retorno.Status = true;
                retorno.Message = "Produto alterado";
            }
            catch (Exception ex)
            {
                string mensagem = "Erro durante a alteração do produto";
                Methods.RegistraExecption(SERVICO, mensagem, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                retorno.Message = mensagem + " - " + ex.Message;
            }
            return retorno;
        }

        /// <summary>
        /// Copies a ProdutoModel into a new clsProduto for insert or update. Missing numbers become
        /// int.MinValue or decimal.MinValue, and missing strings become empty. Densidade defaults
        /// to 1, and CdIcmsOrigem defaults to 0. IndicePerda, MarkupMinimo, PordentagemMarkup and
        /// Ind_Tipo are set to 1 whatever the model holds. Quantidade receives the same value as
        /// PesoLiquido, and both ValorVenda and ValorPrecoVenda receive PrecoVenda. A model with
        /// only Nome set yields CodigoProduto int.MinValue and empty NumeroCodigoProduto and
        /// CodigoBarras.
        /// </summary>
        private clsProduto BindclsProduto(ProdutoModel p)
        {
            var produto = new clsProduto
            {
                CodigoProduto = p.CdProduto ?? int.MinValue,
                NumeroCodigoProduto = p.NrCodigo ?? String.Empty,
                NomeProduto = p.Nome ?? String.Empty,
                CodigoBarras = p.CodigoBarras ?? String.Empty,
                CodigoUnidadeMedida = p.CdUnidadeMedida ?? int.MinValue,
                PesoLiquido = p.PesoLiquido ?? decimal.MinValue,
                Quantidade = p.PesoLiquido ?? decimal.MinValue,
                PesoEmbalagem = p.PesoBruto ?? decimal.MinValue,
                PesoEspecifico = p.Densidade ?? 1M,
                IndicePerda = 1M,
                ValorVenda = p.PrecoVenda ?? decimal.MinValue,
                ValorPrecoVenda = p.PrecoVenda ?? decimal.MinValue,
                CodigoNcm = p.CdNcm ?? int.MinValue,
                CodigoIcmsOrigemMercadoria = p.CdIcmsOrigem ?? 0,
                NumeroCubagemAltura = p?.Cubagem?.Altura ?? decimal.MinValue,
                NumeroCubagemLargura = p?.Cubagem?.Largura ?? decimal.MinValue,
                NumeroCubagemComprimento = p.Cubagem?.Comprimento ?? decimal.MinValue,
                MarkupMinimo = 1M,
                PordentagemMarkup = 1M,
                Ind_Tipo = 1,
                EstoqueMinimo = p.EstoqueMinimo
            };

            return produto;
        }
    }
}
