/*
 * Client record checked by data annotations. Razão social, inscrição estadual, type, region and
 * user are required, Cpf is tied to Cnpj through RequiredIfNull, and the address and
 * account-executive lists are marked ListRequired. Each private snake_case field is exposed under
 * a different public property name, so JSON names follow the properties. Nested models carry the
 * related lookups (type, region, accounting account, cost centre, billing condition, document
 * type, carrier). DtExecutivosConta rebuilds a two-column DataTable from the executive list on
 * every read and is kept out of JSON.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.CentroCusto;
using WebApi.Models.ContaContabil;
using WebApi.Models.Endereco;
using WebApi.Models.ExecutivoConta;
using WebApi.Models.Tipos;

namespace WebApi.Models.Cliente
{
    public class ClienteM
    {
        private int? cd_cliente;
        private decimal? nr_perc_desconto;
        private string nr_cnpj, nr_cpf, ds_razao_social, ds_nome_fantasia, nr_inscricao_estadual, ds_observacoes;
        private TipoClienteModel tipo_cliente;
        private short? ind_tipo_dolar;
        private CondicaoFaturamentoModel condicao_faturamento;
        private RegiaoModel regiao;
        private ContaContabilModel conta_contabil;
        private CentroCustoModel centro_custo;
        private int? cd_usuario;
        private List<EnderecoModel> enderecos;
        private List<ExecutivoContaModel> executivos_conta;
        private bool fg_venda_consumo, fg_nao_contribuinte_icms;
        private int ind_apuracao_fiscal;
        private TipoDocumentoModel tipo_documento;
        private TransportadoraModel v_transportadora;
        private bool? fg_frete;
        private bool? fg_restricao_caminhao;

        public int? CdCliente { get => cd_cliente; set => cd_cliente = value; }
        public decimal? DescontoCliente { get => nr_perc_desconto; set => nr_perc_desconto = value; }
        public bool? RestricaoCaminhao { get => fg_restricao_caminhao; set => fg_restricao_caminhao = value; }
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        /// <summary>
        /// The string argument names the Cnpj property, so renaming Cnpj means updating this
        /// argument too.
        /// </summary>
        [RequiredIfNull("Cnpj")]
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        [Required(ErrorMessage = "É necessário informar a razão social")]
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        [Required(ErrorMessage = "É necessário informar a inscrição estadual")]
        public string InscricaoEstadual { get => nr_inscricao_estadual; set => nr_inscricao_estadual = value; }
        /// <summary>
        /// On an object property, Required only checks that the object is present, not what it
        /// contains.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o tipo do cliente")]
        public TipoClienteModel Tipo { get => tipo_cliente; set => tipo_cliente = value; }
        [Required(ErrorMessage = "É necessário informar a região do cliente")]
        public RegiaoModel Regiao { get => regiao; set => regiao = value; }
        public ContaContabilModel ContaContabil { get => conta_contabil; set => conta_contabil = value; }
        public CentroCustoModel CentroCusto { get => centro_custo; set => centro_custo = value; }
        public CondicaoFaturamentoModel CondicaoFaturamento { get => condicao_faturamento; set => condicao_faturamento = value; }
        public TipoDocumentoModel TipoDocumento { get => tipo_documento; set => tipo_documento = value; }
        public bool? Frete { get => fg_frete; set => fg_frete = value; }
        public short? TipoDolar { get => ind_tipo_dolar; set => ind_tipo_dolar = value; }
        public TransportadoraModel Transportadora { get => v_transportadora; set => v_transportadora = value; }

        [ListRequired]
        public List<EnderecoModel> Enderecos { get => enderecos; set => enderecos = value; }
        public string Observacao { get => ds_observacoes; set => ds_observacoes = value; }
        /// <summary>
        /// These are non-nullable, so an omitted value reads as false or 0 and cannot be told apart
        /// from an explicit false or 0.
        /// </summary>
        public bool NaoContribuinte { get => fg_nao_contribuinte_icms; set => fg_nao_contribuinte_icms = value; }
        public bool VendaConsumo { get => fg_venda_consumo; set => fg_venda_consumo = value; }
        public int RegimeApuracaoFiscal { get => ind_apuracao_fiscal; set => ind_apuracao_fiscal = value; }
        [Required(ErrorMessage = "É necessário informar o usuário que está realizando a operação")]
        public int? CdUsuario { get => cd_usuario; set => cd_usuario = value; }
        [ListRequired]
        public List<ExecutivoContaModel> ExecutivosConta { get => executivos_conta; set => executivos_conta = value; }
        /// <summary>
        /// JsonIgnore keeps this derived table out of serialized output while it stays readable in
        /// code.
        /// </summary>
        [JsonIgnore]
        public DataTable DtExecutivosConta
        {
            get
            {
                // A new table is built on every read, so changes made to a returned table are not
                // kept.
                DataTable dt = new DataTable();
                // Columns added without a type default to string, so every cell value is stored as
                // text.
                dt.Columns.Add("cd_executivo_conta");
                dt.Columns.Add("nr_perc_comissao");
                // A null executive list yields a table with both columns and zero rows.
                if (executivos_conta != null)
                {
                    foreach (var item in executivos_conta)
                    {
                        // Each executive becomes one row with its code and an empty commission, so
                        // three executives give three rows with blank commissions.
                        dt.Rows.Add(item.CdExecutivoConta, string.Empty);
                    }
                }
                return dt;
            }
        }

    }
}
