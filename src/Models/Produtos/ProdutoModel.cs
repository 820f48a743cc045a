/*
 * Turns ProdutoBase into the validated product form: each override changes no behavior, reading
 * and writing through base, and exists only to carry a Required or Range attribute. Validating a
 * ProdutoModel therefore demands code, name, barcode, sale price, unit code, net and gross weight,
 * NCM and acting user, and bounds minimum stock and ICMS origin.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
  /// <summary>
  /// Because the properties are overridden rather than hidden, code holding a ProdutoBase reference
  /// reads the same stored values.
  /// </summary>
  public class ProdutoModel : ProdutoBase
  {
    /// <summary>
    /// Required on a string rejects null, empty and whitespace-only values by default.
    /// </summary>
    [Required(ErrorMessage = "O campo 'NrCodigo' deve ser informado")]
    public override string NrCodigo
    {
      get
      {
        return base.NrCodigo;
      }
      set
      {
        base.NrCodigo = value;
      }
    }

    [Required(ErrorMessage = "O campo 'Nome' deve ser informado")]
    public override string Nome
    {
      get
      {
        return base.Nome;
      }
      set
      {
        base.Nome = value;
      }
    }

    [Required(ErrorMessage = "O campo 'CodigoBarras' deve ser informado")]
    public override string CodigoBarras
    {
      get
      {
        return base.CodigoBarras;
      }
      set
      {
        base.CodigoBarras = value;
      }
    }

    [Required(ErrorMessage = "O campo 'PrecoVenda' deve ser informado")]
    public override decimal? PrecoVenda
    {
      get
      {
        return base.PrecoVenda;
      }
      set
      {
        base.PrecoVenda = value;
      }
    }

    [Required(ErrorMessage = "O campo 'CdUnidadeMedida' deve ser informado")]
    public override int? CdUnidadeMedida
    {
      get
      {
        return base.CdUnidadeMedida;
      }
      set
      {
        base.CdUnidadeMedida = value;
      }
    }

    [Required(ErrorMessage = "O campo 'PesoLiquido' deve ser informado")]
    public override decimal? PesoLiquido
    {
      get
      {
        return base.PesoLiquido;
      }
      set
      {
        base.PesoLiquido = value;
      }
    }

    [Required(ErrorMessage = "O campo 'PesoBruto' deve ser informado")]
    public override decimal? PesoBruto
    {
      get
      {
        return base.PesoBruto;
      }
      set
      {
        base.PesoBruto = value;
      }
    }

    /// <summary>
    /// With 0 as minimum and Double.MaxValue as maximum only negatives fail, so -1 is rejected and
    /// 0 passes.
    /// </summary>
    [Range(0, Double.MaxValue, ErrorMessage = "O campo 'EstoqueMinimo' deve possuir um valor maior ou igual a 0")]
    public override decimal EstoqueMinimo
    {
      get
      {
        return base.EstoqueMinimo;
      }
      set
      {
        base.EstoqueMinimo = value;
      }
    }

    /// <summary>
    /// Range treats null as valid, so an omitted origin passes, while a value such as 9 fails with
    /// the 0-to-8 message.
    /// </summary>
    [Range(0, 8, ErrorMessage = "O campo 'CdIcmsOrigem' deve possuir um valor de 0 até 8")]
    public override int? CdIcmsOrigem
    {
      get
      {
        return base.CdIcmsOrigem;
      }
      set
      {
        base.CdIcmsOrigem = value;
      }
    }

    [Required(ErrorMessage = "O campo 'CdNcm' deve ser informado")]
    public override int? CdNcm
    {
      get
      {
        return base.CdNcm;
      }
      set
      {
        base.CdNcm = value;
      }
    }
    [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
    public override int? CdUsuario
    {
      get
      {
        return base.CdUsuario;
      }
      set
      {
        base.CdUsuario = value;
      }
    }

  }
}
