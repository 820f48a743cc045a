/*
 * Holds one product's stock figures: date of the last stock entry, current quantity, quantities
 * released and held by quality control, order-book stock, net stock, minimum stock, quantity on
 * purchase orders, and an inventory reference. Every value is nullable and simply stored; nothing
 * here computes one value from another.
 */
using System;
using WebApi.Models.Produtos;

namespace WebApi.Models.Estoque
{
    public class EstoqueLiquidoProduto
    {
        public ProdutoBase Produto { get => produto; set => produto = value; }
        public DateTime? DataUltimaEntradaEstoque { get => dt_ultima_entrada_estoque; set => dt_ultima_entrada_estoque = value; }
        public int? QuantidadeAtual { get => nr_quantidade_atual; set => nr_quantidade_atual = value; }
        public int? QuantidadeLiberadaQualidade { get => nr_quantidade_liberada_qualidade; set => nr_quantidade_liberada_qualidade = value; }
        public int? QuantidadeRetidaQualidade { get => nr_quantidade_retido_qualidade; set => nr_quantidade_retido_qualidade = value; }
        public int? EstoqueCarteira { get => estoque_carteira; set => estoque_carteira = value; }
        /// <summary>
        /// EstoqueLiquido is set by the caller and is not derived from QuantidadeAtual,
        /// EstoqueCarteira or the quality quantities, so changing any of those leaves it unchanged.
        /// </summary>
        public int? EstoqueLiquido { get => estoque_liquida; set => estoque_liquida = value; }
        public int? EstoqueMinimo { get => nr_estoque_minimo; set => nr_estoque_minimo = value; }
        public int? QuantidadePedidoCompra { get => quantidade_pedido_compra; set => quantidade_pedido_compra = value; }
        /// <summary>
        /// May be null; nothing in this class links it to Produto.
        /// </summary>
        public InventarioModel Inventario { get => inventario; set => inventario = value; }

        private ProdutoBase produto;
        private DateTime? dt_ultima_entrada_estoque;
        private int? nr_quantidade_atual;
        private int? nr_quantidade_liberada_qualidade;
        private int? nr_quantidade_retido_qualidade;
        private int? estoque_carteira;
        private int? estoque_liquida;
        private int? nr_estoque_minimo;
        private int? quantidade_pedido_compra;
        private InventarioModel inventario;
    }
}
