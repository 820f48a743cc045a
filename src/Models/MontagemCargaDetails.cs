/*
 * Describes one sales order within a load: order code, gross weight, delivered and redelivery
 * flags, status text, position in the sequence and free-text information. Each is a plain get/set
 * over a field.
 */
using System.Web;

namespace WebApi.Models
{
    public class MontagemCargaDetails
    {
        private int cd_pedido_venda;
        private decimal nr_peso_bruto;
        private bool fg_entregue;
        private string ds_situacao;
        private decimal nr_sequencia;
        private string ds_informacao;
        private bool fg_reentrega;

        public int CodigoPedidoVenda { get => cd_pedido_venda; set => cd_pedido_venda = value; }
        public decimal NumeroPesoBruto { get => nr_peso_bruto; set => nr_peso_bruto = value; }
        public bool Entregue { get => fg_entregue; set => fg_entregue = value; }
        public string DescricaoSituacao { get => ds_situacao; set => ds_situacao = value; }
        /// <summary>
        /// The sequence number is a decimal rather than an int, so a value such as 1.5 can be
        /// stored.
        /// </summary>
        public decimal NumeroSequencia { get => nr_sequencia; set => nr_sequencia = value; }
        public string DescricaoInformacao { get => ds_informacao; set => ds_informacao = value; }
        public bool Reentrega { get => fg_reentrega; set => fg_reentrega = value; }
    }
}
