/*
 * Holds one flat record for a delinquent-clients report, mixing fields that look like query
 * criteria, such as a reference date range and an ordering type, with per-invoice fields such as
 * invoice date, installment number and value, total, bank and client names. Every property passes
 * straight through to its own field, and every field is nullable or a reference, so unset values
 * stay null.
 */
using System;

namespace WebApi.Models.Relatorios
{
  public class RelatorioClientesInadimplentes
  {
    private int? cd_cliente;
    /// <summary>
    /// The start and end dates are independent; nothing here ensures the start is not after the
    /// end.
    /// </summary>
    private DateTime? dt_referencia_inicio;
    private DateTime? dt_referencia_fim;
    private int? cd_executivo_conta;
    /// <summary>
    /// The occurrence code is a string while most other codes are nullable ints.
    /// </summary>
    private string cd_ocorrencia;
    private int? tipo_ordenacao;
    private int? cd_tipo_documento;
    private int? cd_banco;
    private DateTime? dt_fatura;
    private string ds_nome_fantasia;
    private string ds_banco;
    private string nr_banco;
    private string nr_conta;
    private string fatura;
    private string nr_numero;
    private decimal? vlr_fatura;
    private decimal? vlr_total;
    private string ds_executivo_conta;
    private string ds_ocorrencia;
    private string ds_razao_social;
    public int? CodigoCliente
    {
      get { return cd_cliente; }
      set { cd_cliente = value; }
    }
    public DateTime? DataReferenciaInicio
    {
      get { return dt_referencia_inicio; }
      set { dt_referencia_inicio = value; }
    }
    public DateTime? DataReferenciaFim
    {
      get { return dt_referencia_fim; }
      set { dt_referencia_fim = value; }
    }
    public int? CodigoExecutivoConta
    {
      get { return cd_executivo_conta; }
      set { cd_executivo_conta = value; }
    }
    public string CodigoOcorrencia
    {
      get { return cd_ocorrencia; }
      set { cd_ocorrencia = value; }
    }
    /// <summary>
    /// Nullable&lt;int&gt; is the same type as the int? used elsewhere.
    /// </summary>
    public Nullable<int> TipoOrdenacao
    {
      get { return tipo_ordenacao; }
      set { tipo_ordenacao = value; }
    }
    public int? CodigoTipoDocumento
    {
      get { return cd_tipo_documento; }
      set { cd_tipo_documento = value; }
    }
    public int? CodigoBanco
    {
      get { return cd_banco; }
      set { cd_banco = value; }
    }
    public DateTime? DataFatura
    {
      get { return dt_fatura; }
      set { dt_fatura = value; }
    }
    public string NomeFantasia
    {
      get { return ds_nome_fantasia; }
      set { ds_nome_fantasia = value; }
    }
    public string Banco
    {
      get { return ds_banco; }
      set { ds_banco = value; }
    }
    public string NumeroBanco
    {
      get { return nr_banco; }
      set { nr_banco = value; }
    }
    public string NumeroConta
    {
      get { return nr_conta; }
      set { nr_conta = value; }
    }
    public string Fatura
    {
      get { return fatura; }
      set { fatura = value; }
    }
    /// <summary>
    /// Public names differ from field names here: NumeroParcela reads nr_numero and ValorParcela
    /// reads vlr_fatura, so a search by field name must follow these mappings.
    /// </summary>
    public string NumeroParcela
    {
      get { return nr_numero; }
      set { nr_numero = value; }
    }
    public decimal? ValorParcela
    {
      get { return vlr_fatura; }
      set { vlr_fatura = value; }
    }
    public decimal? ValorTotal
    {
      get { return vlr_total; }
      set { vlr_total = value; }
    }
    public string ExecutivoConta
    {
      get { return ds_executivo_conta; }
      set { ds_executivo_conta = value; }
    }
    public string Ocorrencia
    {
      get { return ds_ocorrencia; }
      set { ds_ocorrencia = value; }
    }
    public string RazaoSocial
    {
      get { return ds_razao_social; }
      set { ds_razao_social = value; }
    }
  }
}
