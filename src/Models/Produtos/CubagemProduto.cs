/*
 * Carries a product's three cubage dimensions as nullable decimals, and their Required attributes
 * let data-annotation validation reject a missing height, width or length with the message each
 * one declares.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
  public class CubagemProduto
  {
    private decimal? vlr_cubagem_altura;
    private decimal? vlr_cubagem_largura;
    private decimal? vlr_cubagem_comprimento;

    /// <summary>
    /// Required only catches null here, so zero or negative dimensions pass because no Range is
    /// declared.
    /// </summary>
    [Required(ErrorMessage = "O campo 'Altura' deve ser informado")]
    public decimal? Altura
    {
      get
      {
        return vlr_cubagem_altura;
      }
      set
      {
        vlr_cubagem_altura = value;
      }
    }

    [Required(ErrorMessage = "O campo 'Largura' deve ser informado")]
    public decimal? Largura
    {
      get
      {
        return vlr_cubagem_largura;
      }
      set
      {
        vlr_cubagem_largura = value;
      }
    }

    [Required(ErrorMessage = "O campo 'Comprimento' deve ser informado")]
    public decimal? Comprimento
    {
      get
      {
        return vlr_cubagem_comprimento;
      }
      set
      {
        vlr_cubagem_comprimento = value;
      }
    }
  }
}
