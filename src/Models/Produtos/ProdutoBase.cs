/*
 * Gathers the fields shared by the product models: identification, classification objects, prices
 * and costs, tax rates, units, weights, cubage, stock, images and boxes. Each property simply
 * wraps a private field. The virtual ones are the hooks that ProdutoModel and ProdutoOrdemEntrada
 * override only to attach validation attributes, so the storage stays here while each derived type
 * decides what is required. Nothing in this class validates or computes values.
 */
using System.Collections.Generic;
using WebApi.Models.Produtos;
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Tipos;

namespace WebApi.Models.Produtos
{
  /// <summary>
  /// Used directly as the product type inside TabelaPrecoModel, where it carries no validation
  /// attributes of its own.
  /// </summary>
  public class ProdutoBase
  {
    private int? cd_produto;
    private string nr_codigo_produto;
    private string ds_produto;
    private string ds_codigo_barra;
    /// <summary>
    /// Category, subcategory, type and brand are held as whole model objects rather than codes;
    /// they start null and are never created here.
    /// </summary>
    private CategoriaProdutoModel categoria;
    private SubcategoriaModel sub_categoria;
    private TipoProdutoModel tipo;
    private MarcaModel marca;
    private int? ind_tipo;
    private decimal? vlr_preco_venda;
    private decimal? vlr_custo_total;
    private decimal? vlr_custo_materia_prima;
    /// <summary>
    /// Markup percentage sits beside the sale price and costs, but no code here derives one from
    /// the others, so a caller changing one must update the rest itself.
    /// </summary>
    private decimal? nr_perc_markup;

    private decimal? nr_ipi;
    private decimal? nr_icms;
    private decimal? nr_excecao_aliquota_ipi_saida;

    private string ds_unidade_medida;
    private int? cd_unidade_medida;
    private decimal? vlr_peso_liquido;
    private decimal? vlr_peso_bruto;
    private decimal? vlr_densidade;
    private CubagemProduto cubagem;
    /// <summary>
    /// Minimum stock is the only non-nullable quantity, so an object built without it holds 0,
    /// which also satisfies the Range check in ProdutoModel.
    /// </summary>
    private decimal nr_estoque_minimo;
    private decimal? vlr_indice_perda;
    private int? cd_icms_origem_mercadoria;
    private int? cd_ncm;
    /// <summary>
    /// The images and boxes lists start null, not empty, so readers must check for null before
    /// iterating.
    /// </summary>
    private List<string> imagens;
    private List<CaixasModel> caixas;
    private bool fg_excecao_ipi;
    private bool? fg_produto_kit;
    private int? cd_usuario;
    private decimal? vlr_preco_individual;



    private bool? fg_aplicativo;

    #region Atributos
    /// <summary>
    /// Virtual so ProdutoOrdemEntrada can require the product code on each entry line while other
    /// uses leave it optional.
    /// </summary>
    public virtual int? CdProduto
    {
      get
      {
        return cd_produto;
      }
      set
      {
        cd_produto = value;
      }
    }


    /// <summary>
    /// NrCodigo, Nome and CodigoBarras are virtual so ProdutoModel can require them; overriding
    /// setters must keep writing through base so the value lands in this shared field.
    /// </summary>
    public virtual string NrCodigo
    {
      get
      {
        return nr_codigo_produto;
      }
      set
      {
        nr_codigo_produto = value;
      }
    }

    public virtual string Nome
    {
      get
      {
        return ds_produto;
      }
      set
      {
        ds_produto = value;
      }
    }

    public virtual string CodigoBarras
    {
      get
      {
        return ds_codigo_barra;
      }
      set
      {
        ds_codigo_barra = value;
      }
    }

    public CategoriaProdutoModel Categoria
    {
      get { return categoria; }
      set { categoria = value; }
    }

    public SubcategoriaModel Subcategoria
    {
      get { return sub_categoria; }
      set { sub_categoria = value; }
    }

    public MarcaModel Marca
    {
      get { return marca; }
      set { marca = value; }
    }

    public TipoProdutoModel Tipo
    {
      get { return tipo; }
      set { tipo = value; }
    }

    public int? IndTipo
    {
      get
      {
        return ind_tipo;
      }
      set
      {
        ind_tipo = value;
      }
    }

    public virtual decimal? PrecoVenda
    {
      get
      {
        return vlr_preco_venda;
      }
      set
      {
        vlr_preco_venda = value;
      }
    }

    public decimal? CustoTotal
    {
      get
      {
        return vlr_custo_total;
      }
      set
      {
        vlr_custo_total = value;
      }
    }

    public decimal? CustoMateria
    {
      get
      {
        return vlr_custo_materia_prima;
      }
      set
      {
        vlr_custo_materia_prima = value;
      }
    }

    public decimal? NrPercMarkup
    {
      get
      {
        return nr_perc_markup;
      }
      set
      {
        nr_perc_markup = value;
      }
    }

    /// <summary>
    /// The unit is held both as a code and as a description; only the code is virtual and required
    /// by ProdutoModel, and the two are not kept in step here.
    /// </summary>
    public virtual int? CdUnidadeMedida
    {
      get
      {
        return cd_unidade_medida;
      }
      set
      {
        cd_unidade_medida = value;
      }
    }

    public string UnidadeMedida
    {
      get
      {
        return ds_unidade_medida;
      }
      set
      {
        ds_unidade_medida = value;
      }
    }

    public CubagemProduto Cubagem
    {
      get
      {
        return cubagem;
      }
      set
      {
        cubagem = value;
      }
    }

    public virtual decimal? PesoLiquido
    {
      get
      {
        return vlr_peso_liquido;
      }
      set
      {
        vlr_peso_liquido = value;
      }
    }

    public virtual decimal? PesoBruto
    {
      get
      {
        return vlr_peso_bruto;
      }
      set
      {
        vlr_peso_bruto = value;
      }
    }

    public decimal? Densidade
    {
      get
      {
        return vlr_densidade;
      }
      set
      {
        vlr_densidade = value;
      }
    }

    public decimal? IndicePerda
    {
      get
      {
        return vlr_indice_perda;
      }
      set
      {
        vlr_indice_perda = value;
      }
    }

    /// <summary>
    /// Virtual over a non-nullable decimal so ProdutoModel's override can add a lower bound of 0.
    /// </summary>
    public virtual decimal EstoqueMinimo
    {
      get
      {
        return nr_estoque_minimo;
      }
      set
      {
        nr_estoque_minimo = value;
      }
    }

    /// <summary>
    /// ProdutoModel limits this code to 0 through 8; the base accepts any integer.
    /// </summary>
    public virtual int? CdIcmsOrigem
    {
      get
      {
        return cd_icms_origem_mercadoria;
      }
      set
      {
        cd_icms_origem_mercadoria = value;
      }
    }
    public virtual int? CdNcm
    {
      get
      {
        return cd_ncm;
      }
      set
      {
        cd_ncm = value;
      }
    }

    public decimal? Icms
    {
      get { return nr_icms; }
      set { nr_icms = value; }
    }

    public decimal? Ipi
    {
      get { return nr_ipi; }
      set { nr_ipi = value; }
    }

    public decimal? ExcecaoAliquotaIpiSaida
    {
      get { return nr_excecao_aliquota_ipi_saida; }
      set { nr_excecao_aliquota_ipi_saida = value; }
    }

    public bool ExcecaoIpi
    {
      get { return fg_excecao_ipi; }
      set { fg_excecao_ipi = value; }
    }

    public bool? Kit
    {
      get { return fg_produto_kit; }
      set { fg_produto_kit = value; }
    }

    public List<string> Imagens
    {
      get { return imagens; }
      set { imagens = value; }
    }

    public List<CaixasModel> Caixas
    {
      get { return caixas; }
      set { caixas = value; }
    }
    /// <summary>
    /// Virtual so ProdutoModel can require the acting user on each request.
    /// </summary>
    public virtual int? CdUsuario
    {
      get
      {
        return cd_usuario;
      }
      set
      {
        cd_usuario = value;
      }
    }
    public decimal? ValorIndividual
    {
      get
      {
        return vlr_preco_individual;
      }
      set
      {
        vlr_preco_individual = value;
      }
    }
    public bool? Aplicativo
    {
      get
      {
        return fg_aplicativo;
      }
      set
      {
        fg_aplicativo = value;
      }
    }
    #endregion

  }
}
