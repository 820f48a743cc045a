
/*
 * Holds one product category as a plain data object: each property reads and writes its own
 * private field with no checks, so nullable values stay null until a caller sets them.
 */
namespace WebApi.Models.Produtos
{
  public class CategoriaProdutoModel
  {
    #region Atributos
    private int? cd_categoria_produto;
    private string ds_categoria_produto;
    /// <summary>
    /// Initial and minimum markup are stored independently; nothing here keeps the minimum at or
    /// below the initial value.
    /// </summary>
    private decimal? vlr_markup_inicial;
    private decimal? vlr_markup_minimo;
    private int? nr_ordem;
    private int? cd_categoria_mercado_livre;
    #endregion

    public int? CdCategoriaProduto
    {
      get { return cd_categoria_produto; }
      set { cd_categoria_produto = value; }
    }

    public string CategoriaProduto
    {
      get { return ds_categoria_produto; }
      set { ds_categoria_produto = value; }
    }

    public decimal? MarkupInicial
    {
      get { return vlr_markup_inicial; }
      set { vlr_markup_inicial = value; }
    }

    public decimal? MarkupMinimo
    {
      get { return vlr_markup_minimo; }
      set { vlr_markup_minimo = value; }
    }

    public int? NrOrdem
    {
      get { return nr_ordem; }
      set { nr_ordem = value; }
    }
    public int? CdCategoriaMercadoLivre
    {
      get { return cd_categoria_mercado_livre; }
      set { cd_categoria_mercado_livre = value; }
    }
  }
}
