// Stand-in for the business layer's reports (egestao.Negocio.clsRelatorios), each computed from
// the company's stored data.
using System;
using System.Data;
using System.Linq;

namespace egestao.Negocio
{
    public class clsRelatorios : clsBase
    {
        public bool Consolidado { get; set; }

        /// <summary>
        /// As parcelas vencidas (vencimento antes de hoje, não recebidas) com vencimento no período, do cliente, executivo,
        /// tipo de documento e banco quando informados.
        /// </summary>
        public DataSet PesquisarClientesInadimplentes(int codigoCliente, DateTime inicio, DateTime fim, int codigoExecutivo, string codigoOcorrencia,
            int ordenacao, int codigoTipoDocumento, int codigoBanco)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT c.cd_cliente, c.ds_nome_fantasia, c.ds_razao_social, p.dt_parcela AS dt_fatura, b.ds_banco, CAST(p.cd_banco AS TEXT) AS nr_banco, " +
                "cr.nr_documento AS fatura, p.nr_parcela AS nr_numero, p.vlr_parcela AS vlr_fatura, cr.vlr_total, x.cd_executivo_conta, x.ds_nome AS ds_executivo_conta, " +
                "'Vencido há ' || CAST(julianday(date('now', 'localtime')) - julianday(date(p.dt_parcela)) AS INT) || ' dias' AS ds_ocorrencia, td.cd_tipo_documento " +
                "FROM conta_receber_parcela p JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = cr.cd_cliente " +
                "LEFT JOIN banco b ON b.cd_banco = p.cd_banco LEFT JOIN tipo_documento td ON td.cd_tipo_documento = p.cd_tipo_documento " +
                "LEFT JOIN cliente_executivo_conta ce ON ce.cd_cliente = c.cd_cliente LEFT JOIN executivo_conta x ON x.cd_executivo_conta = ce.cd_executivo_conta " +
                "WHERE p.fg_recebido = 0 AND date(p.dt_parcela) < date('now', 'localtime') AND date(p.dt_parcela) >= date(@p1) AND date(p.dt_parcela) <= date(@p2) " +
                "AND (@p0 = @p6 OR c.cd_cliente = @p0) AND (@p3 = @p6 OR x.cd_executivo_conta = @p3) AND (@p4 = @p6 OR p.cd_tipo_documento = @p4) " +
                "AND (@p5 = @p6 OR p.cd_banco = @p5) ORDER BY " + (ordenacao == 1 ? "p.vlr_parcela DESC" : "p.dt_parcela") + ", c.ds_razao_social",
                codigoCliente, inicio, fim, codigoExecutivo, codigoTipoDocumento, codigoBanco, int.MinValue);
        }

        /// <summary>
        /// As parcelas a receber com vencimento no período (do cliente com o documento, quando informado), com os nomes que a
        /// integração lê, e os anexos delas.
        /// </summary>
        public DataSet InformacoesFinanceiras(DateTime inicio, DateTime fim, string documento)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT p.cd_conta_receber_parcela AS codigo_identificador_lancamento_unico, cr.cd_conta_receber AS codigo_identificador_lancamento, " +
                "cfg.nr_cnpj AS identificador_prestador, cfg.ds_razao_social AS razao_social_prestador, IFNULL(c.nr_cnpj, c.nr_cpf) AS identificador_tomador, " +
                "c.ds_razao_social AS razao_social_tomador, CAST(cr.cd_centro_custo AS TEXT) AS cd_centro_custo, cc.ds_centro_custo, 'RECEBER' AS tipo_movimentacao, " +
                "date(p.dt_parcela) AS data_vencimento, p.vlr_parcela AS valor_previsto, 0 AS desconto, 0 AS multa_juros, " +
                "CASE WHEN p.fg_recebido = 1 THEN p.vlr_parcela ELSE 0 END AS valor_efetivado, date(p.dt_recebimento) AS data_efetivacao, " +
                "CASE WHEN p.fg_recebido = 1 THEN 'RECEBIDO' WHEN date(p.dt_parcela) < date('now', 'localtime') THEN 'VENCIDO' ELSE 'EM ABERTO' END AS status_lancamento, " +
                "CAST(p.cd_tipo_documento AS TEXT) AS codigo_tipo_documento, cr.nr_documento AS documento_cliente, cr.ds_observacao AS observacoes, " +
                "CAST(p.cd_banco AS TEXT) AS codigo_banco, CAST(cr.cd_conta_contabil AS TEXT) AS codigo_interno_conta_contabil, ct.nr_conta_contabil AS codigo_conta_contabil, " +
                "ct.ds_conta_contabil AS conta_contabil FROM conta_receber_parcela p JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber " +
                "JOIN cliente c ON c.cd_cliente = cr.cd_cliente LEFT JOIN centro_custo cc ON cc.cd_centro_custo = cr.cd_centro_custo " +
                "LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = cr.cd_conta_contabil LEFT JOIN configuracao_sistema cfg " +
                "WHERE date(p.dt_parcela) >= date(@p0) AND date(p.dt_parcela) <= date(@p1) AND (IFNULL(@p2, '') = '' OR IFNULL(c.nr_cnpj, c.nr_cpf) = @p2) " +
                "ORDER BY p.dt_parcela, p.cd_conta_receber_parcela;" +
                "SELECT a.cd_conta_receber AS Codigo_Identificador_lancamento, a.ds_nome AS Nome FROM conta_receber_anexo a " +
                "JOIN conta_receber cr ON cr.cd_conta_receber = a.cd_conta_receber JOIN cliente c ON c.cd_cliente = cr.cd_cliente " +
                "WHERE IFNULL(@p2, '') = '' OR IFNULL(c.nr_cnpj, c.nr_cpf) = @p2",
                inicio, fim, documento);
            return ds;
        }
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
