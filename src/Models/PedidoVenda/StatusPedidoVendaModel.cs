/*
 * Pairs a sales-order status value of type egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda with
 * its text; neither property carries a validation attribute.
 */
namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Modelo para retorno da busca de status do pedido de venda
    /// </summary>
    public class StatusPedidoVendaModel
    {
        #region Atributos

        /// <summary>
        /// Non-nullable, so an instance whose status was never set reports the enum's zero value.
        /// </summary>
        private egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda cd_status_pedido_venda;

        private string ds_status_pedido_venda;

        #endregion

        public egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda CdStatus
        {
            get
            {
                return this.cd_status_pedido_venda;
            }
            set
            {
                this.cd_status_pedido_venda = value;
            }
        }
        public string DescricaoStatus
        {
            get
            {
                return this.ds_status_pedido_venda;
            }
            set
            {
                this.ds_status_pedido_venda = value;
            }
        }
    }
}
