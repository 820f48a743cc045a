/*
 * Describes one product line of an entry order by extending ProdutoBase with quantity, unit value,
 * additional and discount amounts, expected delivery date and CFOP code. Validation requires the
 * product code, quantity, unit value and delivery date on each line, while the additional amount,
 * discount and CFOP stay optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
  public class ProdutoOrdemEntrada : ProdutoBase
  {    
    private decimal? nr_quantidade;
    private decimal? vlr_unitario;
    private decimal? vlr_adicional;
    private decimal? vlr_desconto;
    private DateTime? dt_previsao_entrega;
    private int? cd_cfop;

    /// <summary>
    /// Overrides only to add Required; the value still lives in ProdutoBase's field.
    /// </summary>
    [Required(ErrorMessage = "O campo 'CdProduto' deve ser informado para todos os produtos")]
    public override int? CdProduto
    {
      get
      {
        return base.CdProduto;
      }
      set
      {
        base.CdProduto = value;
      }
    }

    [Required(ErrorMessage = "O campo 'Quantidade' deve ser informado para todos os produtos")]
    public decimal? Quantidade
    {
      get
      {
        return nr_quantidade;
      }
      set
      {
        nr_quantidade = value;
      }
    }

    [Required(ErrorMessage = "O campo 'ValorUnitario' deve ser informado para todos os produtos")]
    public decimal? ValorUnitario
    {
      get
      {
        return vlr_unitario;
      }
      set
      {
        vlr_unitario = value;
      }
    }

    /// <summary>
    /// Additional and discount amounts are stored separately; no line total is computed here, and
    /// callers decide how a null amount is treated.
    /// </summary>
    public decimal? ValorAdicional
    {
      get
      {
        return vlr_adicional;
      }
      set
      {
        vlr_adicional = value;
      }
    }

    public decimal? ValorDesconto
    {
      get
      {
        return vlr_desconto;
      }
      set
      {
        vlr_desconto = value;
      }
    }

    [Required(ErrorMessage = "O campo 'DtPrevisaoEntrega' deve ser informado para todos os produtos")]
    public DateTime? DtPrevisaoEntrega
    {
      get
      {
        return dt_previsao_entrega;
      }
      set
      {
        dt_previsao_entrega = value;
      }
    }
    
    public int? CdCfop
    {
      get
      {
        return cd_cfop;
      }
      set
      {
        cd_cfop = value;
      }
    }
  }
}
