/*
 * Holds a set of values describing a billing-data request: two document numbers, an emission date
 * range, a product code, a site sales-order code, a movement type and two paging numbers. Every
 * value is kept in a private field behind a plain get/set property that does no checking. The
 * constructor fills each field with a placeholder, so a fresh instance carries no nulls until a
 * caller assigns one.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosFaturamento
    {

        private string nr_cnpj;

        private string nr_cpf;

        /// <summary>
        /// The two ends of the emission range are stored separately and never compared, so nothing
        /// here stops DataEmissaoDe from being later than DataEmissaoAte.
        /// </summary>
        private DateTime? dt_emissao_de;

        private DateTime? dt_emissao_ate;

        private string nr_codigo_produto;

        private string cd_pedido_venda_site;

        private string tipo_movimentacao;

        /// <summary>
        /// Page number and page count are nullable but get no range check, so zero or negative
        /// values pass through unchanged.
        /// </summary>
        private int? page_number;

        private int? page_count;

        public string Cnpj
        {
            get
            {
                return this.nr_cnpj;
            }
            set
            {
                this.nr_cnpj = value;
            }
        }
        public string Cpf
        {
            get
            {
                return this.nr_cpf;
            }
            set
            {
                this.nr_cpf = value;
            }
        }
        /// <summary>
        /// DataType.DateTime is DataAnnotations metadata describing the value as a date and time;
        /// it does not reject or reformat anything when the setter runs.
        /// </summary>
        [DataType(DataType.DateTime)]
        public DateTime? DataEmissaoDe
        {
            get
            {
                return this.dt_emissao_de;
            }
            set
            {
                this.dt_emissao_de = value;
            }
        }
        [DataType(DataType.DateTime)]
        public DateTime? DataEmissaoAte
        {
            get
            {
                return this.dt_emissao_ate;
            }
            set
            {
                this.dt_emissao_ate = value;
            }
        }
        public string CodigoProduto
        {
            get
            {
                return this.nr_codigo_produto;
            }
            set
            {
                this.nr_codigo_produto = value;
            }
        }
        public string CodigoPVSite
        {
            get
            {
                return this.cd_pedido_venda_site;
            }
            set
            {
                this.cd_pedido_venda_site = value;
            }
        }
        public string TipoMovimentacao
        {
            get
            {
                return this.tipo_movimentacao;
            }
            set
            {
                this.tipo_movimentacao = value;
            }
        }
        public int? PageNumber
        {
            get
            {
                return this.page_number;
            }
            set
            {
                this.page_number = value;
            }
        }
        public int? PageCount
        {
            get
            {
                return this.page_count;
            }
            set
            {
                this.page_count = value;
            }
        }

        /// <summary>
        /// Uses placeholders rather than nulls: strings start empty, both dates start at
        /// DateTime.MinValue and both page fields at int.MinValue. So HasValue is true on every
        /// nullable property until a caller assigns null, and an unset date reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        public DisponibilizaDadosFaturamento()
        {
            this.nr_cnpj = string.Empty;
            this.nr_cpf = string.Empty;
            this.dt_emissao_de = DateTime.MinValue;
            this.dt_emissao_ate = DateTime.MinValue;
            this.nr_codigo_produto = string.Empty;
            this.cd_pedido_venda_site = string.Empty;
            this.tipo_movimentacao = string.Empty;
            this.page_number = int.MinValue;
            this.page_count = int.MinValue;
        }
    }
}
