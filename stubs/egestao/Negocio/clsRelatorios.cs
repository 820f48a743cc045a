// Stand-in for the business layer's reports (egestao.Negocio.clsRelatorios), each computed from
// the company's stored data.
using System;
using System.Data;
using System.Linq;

namespace egestao.Negocio
{
    public class clsRelatorios : clsBase
    {
        /// <summary>
        /// Estoque líquido por produto a partir dos lançamentos de estoque: atual (entradas menos saídas), liberado e retido
        /// pela qualidade, em carteira (reservado pelos pedidos de venda em aberto), líquido (atual menos carteira), mínimo e
        /// em pedidos de compra em aberto; produto e inventário filtram quando informados.
        /// </summary>
        public DataSet RelatorioEstoqueLiquido(int codigoProduto, int tipo, int codigoInventario)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT p.cd_produto, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra, CAST(p.nr_estoque_minimo AS INT) AS nr_estoque_minimo, " +
                "i.cd_inventario, i.ds_inventario, i.ind_tipo_inventario, e.dt_ultima_entrada_estoque, " +
                "CAST(IFNULL(e.atual, 0) AS INT) AS nr_quantidade_atual, CAST(IFNULL(e.liberado, 0) AS INT) AS nr_quantidade_liberada_qualidade, " +
                "CAST(IFNULL(e.retido, 0) AS INT) AS nr_quantidade_retido_qualidade, CAST(IFNULL(c.carteira, 0) AS INT) AS estoque_carteira, " +
                "CAST(IFNULL(e.atual, 0) - IFNULL(c.carteira, 0) AS INT) AS estoque_liquida, CAST(IFNULL(pc.comprado, 0) AS INT) AS quantidade_pedido_compra " +
                "FROM produto p LEFT JOIN inventario i ON i.cd_inventario = @p1 " +
                "LEFT JOIN (SELECT cd_produto, SUM(nr_quantidade) AS atual, SUM(CASE WHEN ind_qualidade = 1 THEN nr_quantidade ELSE 0 END) AS liberado, " +
                "  SUM(CASE WHEN ind_qualidade = 2 THEN nr_quantidade ELSE 0 END) AS retido, MAX(CASE WHEN nr_quantidade > 0 THEN dt_lancamento END) AS dt_ultima_entrada_estoque " +
                "  FROM wms_lancamento WHERE @p1 = @p2 OR cd_inventario = @p1 GROUP BY cd_produto) e ON e.cd_produto = p.cd_produto " +
                "LEFT JOIN (SELECT pvp.cd_produto, SUM(pvp.nr_quantidade) AS carteira FROM pedido_venda_produto pvp JOIN pedido_venda pv ON pv.cd_pedido_venda = pvp.cd_pedido_venda " +
                "  WHERE pv.ind_status_pedido_venda IN (1, 2, 3) GROUP BY pvp.cd_produto) c ON c.cd_produto = p.cd_produto " +
                "LEFT JOIN (SELECT cd_produto, SUM(nr_quantidade - nr_quantidade_recebida) AS comprado FROM pedido_compra_produto GROUP BY cd_produto) pc ON pc.cd_produto = p.cd_produto " +
                "WHERE p.fg_ativo = 1 AND (@p0 = @p2 OR p.cd_produto = @p0) ORDER BY p.ds_produto",
                codigoProduto, codigoInventario, int.MinValue);
        }

        /// <summary>
        /// Executa um procedimento do banco pelo texto "nome arg1, arg2, ..."; o substituto conhece os procedimentos que o
        /// código chama.
        /// </summary>
        public DataTable ExecutarComandoString(string comando)
        {
            string nome = comando.Split(' ')[0];
            string[] argumentos = comando.Substring(nome.Length).Split(',').Select(a => a.Trim()).ToArray();
            switch (nome)
            {
                case "pr_segmento_terceirista_relatorio_expedicao":
                    // itens do pedido para a expedição, com os lotes com saldo do produto (mais antigos primeiro)
                    return Consultar(ConexaoEmpresa,
                        "SELECT i.cd_produto, i.cd_produto_kit, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra, i.nr_quantidade, i.vlr_unitario, " +
                        "i.ind_picking_wms, i.nr_quantidade_reserva_wms, (SELECT group_concat(nr_lote, ', ') FROM (SELECT nr_lote FROM wms_lancamento w " +
                        "WHERE w.cd_produto = i.cd_produto AND nr_lote IS NOT NULL GROUP BY nr_lote HAVING SUM(nr_quantidade) > 0 ORDER BY MIN(dt_lancamento))) AS lotes_sugeridos " +
                        "FROM pedido_venda_produto i JOIN produto p ON p.cd_produto = i.cd_produto WHERE i.cd_pedido_venda = @p0 ORDER BY i.cd_pedido_venda_produto",
                        int.Parse(argumentos[0])).Tables[0];
                default:
                    throw new NotSupportedException("Procedimento não disponível: " + nome);
            }
        }

        /// <summary>As embalagens (caixas) do produto.</summary>
        public DataTable RetornaCaixasProduto(int codigoProduto)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cd_embalagem, ds_embalagem, nr_capacidade, cd_produto, ds_codigo_barra_caixa FROM produto_embalagem WHERE cd_produto = @p0 ORDER BY nr_capacidade",
                codigoProduto).Tables[0];
        }
    }
}
