/*
 * Describes one sales order as a candidate for a delivery load: date, order and client codes,
 * client name, address, state, postal code, total value, gross weight, total cubage and a
 * truck-restriction flag. Unlike the nullable PedidoMontagemCarga, every value type here is
 * non-nullable, so a missing number reads 0 and a missing date reads DateTime.MinValue.
 */
using System;

namespace WebApi.Models
{
    public class PedidoMontagemCargaModel
    {
        private DateTime dt_inclusao;
        private int cd_pedido_venda;
        private decimal vlr_total;
        private int cd_cliente;
        private string ds_razao_social_cliente;
        private string ds_endereco_cliente;
        private string ds_uf_cliente;
        private decimal nr_peso_bruto;
        private string nr_cep;
        private string ds_cidade;
        private decimal nr_cubagem_total;
        private bool fg_restricao_caminhao;

        public DateTime DataInclusao { get => dt_inclusao; set => dt_inclusao = value; }
        public int CdPedidoVenda { get => cd_pedido_venda; set => cd_pedido_venda = value; }
        public decimal ValorTotal { get => vlr_total; set => vlr_total = value; }
        public int CdCliente { get => cd_cliente; set => cd_cliente = value; }
        public string NomeCliente { get => ds_razao_social_cliente; set => ds_razao_social_cliente = value; }
        public string Endereco { get => ds_endereco_cliente; set => ds_endereco_cliente = value; }
        public string UF { get => ds_uf_cliente; set => ds_uf_cliente = value; }
        public decimal PesoBruto { get => nr_peso_bruto; set => nr_peso_bruto = value; }
        public string CEP { get => nr_cep; set => nr_cep = value; }
        /// <summary>
        /// Regiao reads and writes the field ds_cidade; there is no separate field behind the name
        /// Regiao.
        /// </summary>
        public string Regiao { get => ds_cidade; set => ds_cidade = value; }
        public decimal CubagemTotal { get => nr_cubagem_total; set => nr_cubagem_total = value; }
        public bool RestricaoCaminhao { get => fg_restricao_caminhao; set => fg_restricao_caminhao = value; }
    }
}
