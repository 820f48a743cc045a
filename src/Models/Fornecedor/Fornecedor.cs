/*
 * Describes a supplier through identity, tax, accounting, billing, contract and address data. A
 * CNPJ or a CPF is expected, and each carries a RequiredIfNull attribute that names the other.
 * Related data comes as nested models: accounting account, cost centre, billing condition,
 * country, and a list of EnderecoModel addresses that each declare their own required fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.CentroCusto;
using WebApi.Models.ContaContabil;
using WebApi.Models.Endereco;
using WebApi.Models.Tipos;

namespace WebApi.Models.Fornecedor
{
    /// <summary>
    /// Supplier payload validated by DataAnnotations on model binding.
    /// </summary>
    public class Fornecedor
    {
        public int? CdFornecedor { get => cd_fornecedor; set => cd_fornecedor = value; }
        [Required(ErrorMessage = "O campo 'RazaoSocial' deve ser informado")]
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        [Required(ErrorMessage = "O campo 'NomeFantasia' deve ser informado")]
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        /// <summary>
        /// StringLength treats null as valid, so an absent CNPJ passes the length rule and only
        /// RequiredIfNull decides about it. A CNPJ that is present must be exactly 14 characters,
        /// so one masked with dots, slash and dash fails.
        /// </summary>
        [RequiredIfNull("Cpf", true)]
        [StringLength(14, MinimumLength = 14, ErrorMessage = "O CNPJ deve conter 14 caracteres")]
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        /// <summary>
        /// Same pattern for the CPF at exactly 11 characters; a CPF formatted with dots and a dash
        /// is longer than that and fails.
        /// </summary>
        [RequiredIfNull("Cnpj", true)]
        [StringLength(11, MinimumLength = 11, ErrorMessage = "O CPF deve conter 11 caracteres")]
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        [Required(ErrorMessage = "O campo 'InscricaoEstadual' deve ser informado")]
        public string InscricaoEstadual { get => nr_inscricao_estadual; set => nr_inscricao_estadual = value; }
        public int? CdTipoFornecedor { get => cd_tipo_fornecedor; set => cd_tipo_fornecedor = value; }
        public ContaContabilModel ContaContabil { get => conta_contabil; set => conta_contabil = value; }
        public CentroCustoModel CentroCusto { get => centro_custo; set => centro_custo = value; }
        public CondicaoFaturamentoModel CondicaoFaturamento { get => condicao_faturamento; set => condicao_faturamento = value; }
        /// <summary>
        /// Nothing in this class requires InicioContrato to come before TerminoContrato, and either
        /// date may be null.
        /// </summary>
        public DateTime? InicioContrato { get => dt_inicio_contrato; set => dt_inicio_contrato = value; }
        public DateTime? TerminoContrato { get => dt_termino; set => dt_termino = value; }
        /// <summary>
        /// The monthly contract value is a double, so the amount is held as binary floating point,
        /// not decimal.
        /// </summary>
        public double? ValorMensalContrato { get => vlr_mensal_contrato; set => vlr_mensal_contrato = value; }
        public int? StatusFornecedor { get => ind_status_fornecedor; set => ind_status_fornecedor = value; }
        /// <summary>
        /// Because the property is int?, a missing CdUsuario fails Required instead of defaulting
        /// to 0.
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdUsuario' deve ser informado (usuário que está realizando a operação)")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }
        public bool? AceitaPix { get => fg_aceita_pix; set => fg_aceita_pix = value; }
        [ListRequired(true)]
        public List<EnderecoModel> Enderecos { get => enderecos; set => enderecos = value; }
        public PaisModel Pais { get => pais; set => pais = value; }

        private int? cd_fornecedor;
        private string ds_razao_social;
        private string ds_nome_fantasia;
        private string nr_cnpj;
        private string nr_cpf;
        private string nr_inscricao_estadual;
        private bool? fg_aceita_pix;
        private int? cd_tipo_fornecedor;
        private DateTime? dt_inicio_contrato;
        private DateTime? dt_termino;
        private double? vlr_mensal_contrato;
        private int? ind_status_fornecedor;
        private ContaContabilModel conta_contabil;
        private CentroCustoModel centro_custo;
        private CondicaoFaturamentoModel condicao_faturamento;
        private PaisModel pais;
        private List<EnderecoModel> enderecos;
        private int? cd_usuario;
    }
}
