/*
 * Carries the filters and paging for a sales-data query: taxpayer numbers (Cnpj, Cpf), an
 * order-date range, product code, site order code, order status, page number and page size. Each
 * property reads and writes its own private field. The constructor fills every field, so a new
 * instance holds empty strings and MinValue placeholders rather than nulls.
 */
using System;
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Tipos;

namespace WebApi.Models.DisponibilizacaoDados
{
    public class DisponibilizaDadosVendas
    {
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataPedidoVendaDe { get => dt_pedido_venda_de; set => dt_pedido_venda_de = value; }
        [DataType(DataType.DateTime)]
        public DateTime? DataPedidoVendaAte { get => dt_pedido_venda_ate; set => dt_pedido_venda_ate = value; }
        public string CodigoProduto { get => nr_codigo_produto; set => nr_codigo_produto = value; }
        public string CodigoPVSite { get => cd_pedido_venda_site; set => cd_pedido_venda_site = value; }
        public string StatusPV { get => ind_status_pv; set => ind_status_pv = value; }
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }

        private string nr_cnpj;
        private string nr_cpf;
        private DateTime? dt_pedido_venda_de;
        private DateTime? dt_pedido_venda_ate;
        private string nr_codigo_produto;
        private string cd_pedido_venda_site;
        private string ind_status_pv;
        private int? page_number;
        private int? page_count;

        /// <summary>
        /// The dates start at DateTime.MinValue and the page values at int.MinValue, so every
        /// nullable property reports HasValue as true on a new object. A caller can only spot an
        /// unset value by comparing it to MinValue, or by seeing null when a client sends null
        /// explicitly.
        /// </summary>
        public DisponibilizaDadosVendas()
        {
            nr_cnpj = String.Empty;
            nr_cpf = String.Empty;
            dt_pedido_venda_de = DateTime.MinValue;
            dt_pedido_venda_ate = DateTime.MinValue;
            nr_codigo_produto = String.Empty;
            cd_pedido_venda_site = String.Empty;
            ind_status_pv = String.Empty;
            page_number = int.MinValue;
            page_count = int.MinValue;
        }
    }
}
