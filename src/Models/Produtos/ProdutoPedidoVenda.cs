using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Produtos
{
    /// <summary>
    /// Objeto que representa um produto do pedido de venda
    /// </summary>
    public class ProdutoPedidoVenda : ProdutoBase
    {
        #region Atributos
        private decimal? nr_quantidade;
        private decimal? vlr_unitario;
        private decimal? vlr_desconto;
        /// <summary>
        /// Starts null, and nothing in this class sets it, so it stays null until a caller assigns
        /// DescontoPedido.
        /// </summary>
        private decimal? nr_perc_desconto_pedido = null;
        /// <summary>
        /// Not validated. Holds a value already worked out elsewhere, and no code here derives it
        /// from Quantidade, ValorUnitario or Desconto.
        /// </summary>
        private decimal? vlr_desconto_valor = null;//Valor para uso interno, usado para mostrar o valor do pedido com desconto e sem desconto nas telas de PV/Projetos
        private decimal? valor_total_com_desconto = null;//Valor para uso interno, usado para mostrar o valor do pedido com desconto e sem desconto nas telas de PV/Projetos

        /// <summary>
        /// Non-nullable, so an order item that never had its picking status set reads as 0, not
        /// null.
        /// </summary>
        private int ind_picking_wms;
        /// <summary>
        /// Starts at 0 so the picking quantity is never null, even when there has been no picking
        /// at all.
        /// </summary>
        private decimal nr_quantidade_reservada_picking = 0;

        /// <summary>
        /// No initializer, so KitItems is null unless a caller assigns a list. Check for null
        /// before iterating.
        /// </summary>
        private List<ProdutoPedidoVenda> list_kit_items;

        /// <summary>
        /// Defaults to false, so an item counts as not a bonus unless ProdutoBonificado is set to
        /// true.
        /// </summary>
        private bool fg_brinde = false;

        private string nr_lote;

        #endregion

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "A quantidade de produtos deve ser informada")]
        public decimal? Quantidade
        {
            get
            {
                return this.nr_quantidade;
            }
            set {
                this.nr_quantidade = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "A o valor unitário do produto deve ser informado")]
        public decimal? ValorUnitario
        {
            get { return this.vlr_unitario; }
            set { this.vlr_unitario = value; }
        }

        /// <summary>
        /// Obrigatório ser populada o CdProduto
        /// </summary>
        [Required(ErrorMessage = "O código do produto deve ser informado")]
        public override int? CdProduto
        {
            // This override exists so [Required] can be put on a base member. Reads and writes go
            // straight to ProdutoBase.
            get { return base.CdProduto; }
            set { base.CdProduto = value; }
        }

        /// <summary>
        /// O CdProduto ou o NrCodigo deverão ser informados
        /// </summary>
        public override string NrCodigo
        {
            get { return base.NrCodigo; }
            set { base.NrCodigo = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public decimal? Desconto
        {
            get { return this.vlr_desconto; }
            set { this.vlr_desconto = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public decimal? DescontoPedido
        {
            get { return this.nr_perc_desconto_pedido; }
            set { this.nr_perc_desconto_pedido = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public decimal? DescontoValor
        {
            get { return this.vlr_desconto_valor; }
            set { this.vlr_desconto_valor = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public decimal? ValorTotalComDesconto
        {
            get { return this.valor_total_com_desconto; }
            set { this.valor_total_com_desconto = value; }
        }

        public int StatusPickingWMS
        {
            get { return this.ind_picking_wms; }
            set { this.ind_picking_wms = value; }
        }

        public decimal QuantidadeAtendidaPicking
        {
            get { return this.nr_quantidade_reservada_picking; }
            set { this.nr_quantidade_reservada_picking = value; }
        }

        public List<ProdutoPedidoVenda> KitItems
        {
            get { return this.list_kit_items; }
            set { this.list_kit_items = value; }
        }

        public bool ProdutoBonificado
        {
            get { return this.fg_brinde; }
            set { this.fg_brinde = value; }
        }

        public string Lote
        {
            get
            {
                return this.nr_lote;
            }
            set
            {
                this.nr_lote = value;
            }
        }
    }
}
