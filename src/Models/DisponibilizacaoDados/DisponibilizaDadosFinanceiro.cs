/*
 * Holds the filter input and the result row for the Financeiro data query.
 * DisponibilizaDadosFinanceiro carries Cnpj and Cpf text, four pairs of ...De/...Ate dates,
 * payment-form and account-type text, two order codes and paging numbers. Its constructor sets all
 * sixteen fields to string.Empty, DateTime.MinValue or int.MinValue.
 * DisponibilizaDadosRelatorioFinanceiro is a flat row of twenty-seven nullable fields with
 * matching properties and no constructor. Both classes pass values straight through their
 * properties, with no validation.
 */
using System;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosFinanceiro
    {
        private string nr_cnpj;
        private string nr_cpf;
        private DateTime? dt_emissao_de;
        private DateTime? dt_emissao_ate;
        private DateTime? dt_prevista_de;
        private DateTime? dt_prevista_ate;
        private DateTime? dt_realizada_de;
        private DateTime? dt_realizada_ate;
        private DateTime? dt_despesa_de;
        private DateTime? dt_despesa_ate;
        private string ds_forma_pagamento;
        private int? cd_pedido_venda;
        private int? cd_pedido_compra;
        private string tipo_conta;
        private int? page_number;
        private int? page_count;


        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        /// <summary>
        /// DataType.DateTime only marks how the value is meant to be shown or edited. It does not
        /// compare a ...De date with its ...Ate partner, so any combination is accepted.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataEmissaoDe { get => dt_emissao_de; set => dt_emissao_de = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataEmissaoAte { get => dt_emissao_ate; set => dt_emissao_ate = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataPrevistaDe { get => dt_prevista_de; set => dt_prevista_de = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataPrevistaAte { get => dt_prevista_ate; set => dt_prevista_ate = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataRealizadaDe { get => dt_realizada_de; set => dt_realizada_de = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataRealizadaAte { get => dt_realizada_ate; set => dt_realizada_ate = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataDespesaDe { get => dt_despesa_de; set => dt_despesa_de = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataDespesaAte { get => dt_despesa_ate; set => dt_despesa_ate = value; }
        public string FormaPagamento { get => ds_forma_pagamento; set => ds_forma_pagamento = value; }
        /// <summary>
        /// Separate int? filters. Both start at int.MinValue, so an order code of 0 supplied by a
        /// caller differs from the unset default.
        /// </summary>
        public int? PedidoVenda { get => cd_pedido_venda; set => cd_pedido_venda = value; }
        public int? PedidoCompra { get => cd_pedido_compra; set => cd_pedido_compra = value; }
        public string TipoConta { get => tipo_conta; set => tipo_conta = value; }
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }
        
        /// <summary>
        /// Each date starts at DateTime.MinValue, which compares earlier than any other DateTime.
        /// An unset date is therefore not null and has HasValue true, and the same holds for the
        /// int.MinValue codes and page numbers.
        /// </summary>
        public DisponibilizaDadosFinanceiro()
        {
            this.nr_cnpj = string.Empty;
            this.nr_cpf = string.Empty;
            this.dt_emissao_de = DateTime.MinValue;
            this.dt_emissao_ate = DateTime.MinValue;
            this.dt_prevista_de = DateTime.MinValue;
            this.dt_prevista_ate = DateTime.MinValue;
            this.dt_realizada_de = DateTime.MinValue;
            this.dt_realizada_ate = DateTime.MinValue;
            this.dt_despesa_de = DateTime.MinValue;
            this.dt_despesa_ate = DateTime.MinValue;
            this.ds_forma_pagamento = string.Empty;
            this.cd_pedido_venda = int.MinValue;
            this.cd_pedido_compra = int.MinValue;
            this.tipo_conta = string.Empty;
            this.page_number = int.MinValue;
            this.page_count = int.MinValue;

        }
    }

    /// <summary>
    /// Every value field is nullable and stays null when unassigned, since no constructor sets
    /// defaults. This is the opposite of the filter class above, where unset means a sentinel.
    /// </summary>
    public class DisponibilizaDadosRelatorioFinanceiro
    {
        private string empresa;
        private int? codigoempresa;
        private string empresacoligada;
        private int? codigoempresacoligada;
        private int? codigopedidovenda;
        private int? codigopedidocompra;
        private string documentofiscal;
        private string razaosocial;
        private string nomefantasia;
        private string formapagamento;
        private DateTime? datadespesa;
        private DateTime? dataemissao;
        private string centrodecusto;
        private string contacontabil;
        private string bancoefetivacao;
        /// <summary>
        /// ValorPrevisto, ValorRealizado, ValorNegociacao and ValorEncargosNegociacao are decimal?,
        /// so null stays distinct from 0 and base-10 fractions are held exactly.
        /// </summary>
        private decimal? valorprevisto;
        private decimal? valorrealizado;
        /// <summary>
        /// Liquidado, Excluido and TituloNegociado are strings rather than bool, so whatever text
        /// is assigned passes through unchanged and no true/false mapping happens here.
        /// </summary>
        private string liquidado;
        private DateTime? dataprevista;
        private DateTime? datarealizada;
        private string numerodocumento;
        private string excluido;
        private string tipo;
        private string titulonegociado;
        private DateTime? datanegociacao;
        private decimal? valornegociacao;
        private decimal? valorencargosnegociacao;

        public string Empresa { get => empresa; set => empresa = value; }
        /// <summary>
        /// Each name has its own code beside it (Empresa with CodigoEmpresa, EmpresaColigada with
        /// CodigoEmpresaColigada), giving both the text and an int? for the same row.
        /// </summary>
        public int? CodigoEmpresa { get => codigoempresa; set => codigoempresa = value; }
        public string EmpresaColigada { get => empresacoligada; set => empresacoligada = value; }
        public int? CodigoEmpresaColigada { get => codigoempresacoligada; set => codigoempresacoligada = value; }
        public int? CodigoPedidoVenda { get => codigopedidovenda; set => codigopedidovenda = value; }
        public int? CodigoPedidoCompra { get => codigopedidocompra; set => codigopedidocompra = value; }
        public string DocumentoFiscal { get => documentofiscal; set => documentofiscal = value; }
        public string RazaoSocial { get => razaosocial; set => razaosocial = value; }
        public string NomeFantasia { get => nomefantasia; set => nomefantasia = value; }
        public string FormaPagamento { get => formapagamento; set => formapagamento = value; }
        public DateTime? DataDespesa { get => datadespesa; set => datadespesa = value; }
        public DateTime? DataEmissao { get => dataemissao; set => dataemissao = value; }
        public string CentroDeCusto { get => centrodecusto; set => centrodecusto = value; }
        public string ContaContabil { get => contacontabil; set => contacontabil = value; }
        public string BancoEfetivacao { get => bancoefetivacao; set => bancoefetivacao = value; }
        public decimal? ValorPrevisto { get => valorprevisto; set => valorprevisto = value; }
        public decimal? ValorRealizado { get => valorrealizado; set => valorrealizado = value; }
        public string Liquidado { get => liquidado; set => liquidado = value; }
        public DateTime? DataPrevista { get => dataprevista; set => dataprevista = value; }
        public DateTime? DataRealizada { get => datarealizada; set => datarealizada = value; }
        public string NumeroDocumento { get => numerodocumento; set => numerodocumento = value; }
        public string Excluido { get => excluido; set => excluido = value; }
        public string Tipo { get => tipo; set => tipo = value; }
        public string TituloNegociado { get => titulonegociado; set => titulonegociado = value; }
        public DateTime? DataNegociacao { get => datanegociacao; set => datanegociacao = value; }
        public decimal? ValorNegociacao { get => valornegociacao; set => valornegociacao = value; }
        public decimal? ValorEncargosNegociacao { get => valorencargosnegociacao; set => valorencargosnegociacao = value; }
    }
}
