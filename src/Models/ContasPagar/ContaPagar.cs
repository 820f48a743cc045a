/*
 * Defines the bound shape of an account payable: ContaPagar holds the header data and a list of
 * ParcelaContaPagar installments, and every property is a plain get/set over a private field with
 * no conversion. The only rules are attributes, so they are checked when data-annotation
 * validation runs over a bound instance, not when a property is set. [Required] on a nullable
 * value type rejects only null, so a DataEmissao of DateTime.MinValue or a CdUsuario of 0 passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Banco;
using WebApi.Models.CentroCusto;
using WebApi.Models.ContaContabil;
using WebApi.Models.Fornecedor;
using WebApi.Models.Tipos;

namespace WebApi.Models.ContasPagar
{
    /// <summary>
    /// Header of the payable. ValorTotal is stored as given, and the class does no arithmetic with
    /// Parcelas or their ValorParcela values.
    /// </summary>
    public class ContaPagar
    {
        private int? cd_conta_pagar;
        private WebApi.Models.Fornecedor.Fornecedor fornecedor;
        private ContaContabilModel conta_contabil;
        private TipoDocumentoModel tipo_documento;
        private CentroCustoModel centro_custo;
        private DateTime? dt_emissao;
        private DateTime? dt_despesa;
        private List<ParcelaContaPagar> parcelas;
        private decimal? vlr_total;
        private string nr_documento;
        private string ds_observacao;
        private int? cd_usuario;


        /// <summary>
        /// Has no attribute, so the payable may arrive without an id and CdContaPagar stays null.
        /// </summary>
        public int? CdContaPagar { get => cd_conta_pagar; set => cd_conta_pagar = value; }
        /// <summary>
        /// On a string, Required rejects null, empty and whitespace-only values, because
        /// AllowEmptyStrings defaults to false.
        /// </summary>
        [Required(ErrorMessage = "O campo 'NrDocumento' deve ser informado")]
        public string NrDocumento { get => nr_documento; set => nr_documento = value; }
        /// <summary>
        /// Fornecedor, ContaContabil, TipoDocumento and CentroCusto carry no attribute here, so any
        /// of them may be null on the header.
        /// </summary>
        public WebApi.Models.Fornecedor.Fornecedor Fornecedor { 
            get => fornecedor; 
            set => fornecedor = value; }
        public ContaContabilModel ContaContabil { 
            get => conta_contabil; 
            set => conta_contabil = value; }
        public TipoDocumentoModel TipoDocumento { 
            get => tipo_documento; 
            set => tipo_documento = value; }
        public CentroCustoModel CentroCusto { 
            get => centro_custo; 
            set => centro_custo = value; }
        [Required(ErrorMessage ="O campo 'DataEmissao' deve ser informado")] 
        public DateTime? DataEmissao { get => dt_emissao; set => dt_emissao = value; }
        [Required(ErrorMessage ="O campo 'DataDespesa' deve ser informado")]
        public DateTime? DataDespesa { get => dt_despesa; set => dt_despesa = value; }
        [Required(ErrorMessage ="O campo 'ValorTotal' deve ser informado")]
        public decimal? ValorTotal { get => vlr_total; set => vlr_total = value; }
        /// <summary>
        /// ListRequired comes from WebApi.Helpers.CustomAttributes. The parcelas field starts null
        /// because no constructor creates the list.
        /// </summary>
        [ListRequired(true)]
        public List<ParcelaContaPagar> Parcelas { get => parcelas; set => parcelas = value; }
        public string Observacao { get => ds_observacao; set => ds_observacao = value; }
        /// <summary>
        /// CdUsuario follows the same rule as the dates: null fails, but any integer, including 0
        /// or a negative, passes.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }
    }

    /// <summary>
    /// One installment held in ContaPagar.Parcelas. CdParcela, CdContaPagar, NumeroParcela and
    /// Banco have no attribute and may be null.
    /// </summary>
    public class ParcelaContaPagar
    {
        private int? cd_conta_pagar_parcela;
        private int? cd_conta_pagar;
        private TipoDocumentoModel tipo_documento;
        private string nr_numero;
        private BancoModel banco;
        private decimal? vlr_parcela;
        private DateTime? dt_vencimento;


        public int? CdParcela { get => cd_conta_pagar_parcela; set => cd_conta_pagar_parcela = value; }
        public int? CdContaPagar { get => cd_conta_pagar; set => cd_conta_pagar = value; }
        public string NumeroParcela { get => nr_numero; set => nr_numero = value; }
        /// <summary>
        /// Required here although optional on the header, so a payable sent with no header
        /// TipoDocumento still needs one on every parcela.
        /// </summary>
        [Required(ErrorMessage = "O campo 'TipoDocumento' deve ser informado")]
        public TipoDocumentoModel TipoDocumento { 
            get => tipo_documento; 
            set => tipo_documento = value; }
        public BancoModel Banco { 
            get => banco; 
            set => banco = value; }
        /// <summary>
        /// Only null fails. A zero or negative amount passes, since no range attribute is applied.
        /// </summary>
        [Required(ErrorMessage = "O campo 'ValorParcela' deve ser informado")]
        public decimal? ValorParcela { get => vlr_parcela; set => vlr_parcela = value; }
        [Required(ErrorMessage ="O campo 'Vencimento' deve ser informado")]
        public DateTime? Vencimento { get => dt_vencimento; set => dt_vencimento = value; }
    }

}
