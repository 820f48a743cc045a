// Stand-in for the business layer's WMS stock movements (egestao.Negocio.clsWmsLancamento): signed
// quantities of a product and lot on an address; transfers, picking status and the closing of a
// picking move stock between addresses.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsWmsLancamento : clsBase
    {
        public string EnderecoAtual { get; set; }
        public string EnderecoDestino { get; set; }
        public decimal Quantidade { get; set; }
        public int CodigoProduto { get; set; } = int.MinValue;
        public string NrCodigoProduto { get; set; }
        public string Lote { get; set; }

        private const string CamposProduto = "p.cd_produto, p.nr_codigo_produto, p.ds_produto";

        /// <summary>
        /// Os saldos por endereço e lote do produto (pelo número de código), filtrados pelo endereço e pelo tipo do
        /// endereço quando informados.
        /// </summary>
        public DataSet ConsultaPaginada(string numeroEndereco, string numeroCodigoProduto, int tipoConsulta, int tipoEndereco, int pageNumber, int pageCount, string ordem)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT e.cd_wms_endereco AS cd_endereco, e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_atual, e.ds_endereco, e.ds_rua, e.ds_predio, e.ds_andar, " +
                "e.ind_tipo = 1 AS fg_fixo, e.ind_tipo = 2 AS fg_transitorio, e.ind_tipo = 3 AS fg_movel, " + CamposProduto + ", p.ds_codigo_barra AS nr_codigo_barra, l.nr_lote, " +
                "CAST(SUM(l.nr_quantidade) AS DECIMAL(18,4)) AS nr_quantidade FROM wms_lancamento l JOIN wms_endereco e ON e.cd_wms_endereco = l.cd_endereco_wms " +
                "JOIN produto p ON p.cd_produto = l.cd_produto WHERE (@p0 = '' OR e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar = @p0) " +
                "AND (@p1 = '' OR p.nr_codigo_produto = @p1) AND (@p2 = @p3 OR e.ind_tipo = @p2) GROUP BY e.cd_wms_endereco, l.cd_produto, l.nr_lote " +
                "HAVING SUM(l.nr_quantidade) > 0 ORDER BY p.ds_produto, e.ds_rua, e.ds_predio, e.ds_andar LIMIT @p4 OFFSET @p5",
                numeroEndereco ?? "", numeroCodigoProduto ?? "", tipoEndereco, int.MinValue, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        /// <summary>As movimentações (mais recentes primeiro), filtradas pelo produto, endereço e período quando informados.</summary>
        public DataSet ConsultaMovimentacoes(int codigoProduto, int codigoInventario, int tipo, int codigoEndereco, DateTime DataMovimentacao,
            DateTime DataMovimentacaoFim, int PageNumber, int PageCount, string Ordenacao)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT l.cd_wms_lancamento, l.ds_tipo_movimentacao AS tipo_movimentacao, l.dt_lancamento AS dt_inclusao, l.nr_quantidade, l.nr_lote, " +
                "e.cd_wms_endereco, e.ds_endereco, e.ds_rua, e.ds_predio, e.ds_andar, e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_codigo, " +
                CamposProduto + " FROM wms_lancamento l JOIN produto p ON p.cd_produto = l.cd_produto LEFT JOIN wms_endereco e ON e.cd_wms_endereco = l.cd_endereco_wms " +
                "WHERE (@p0 = @p2 OR l.cd_produto = @p0) AND (@p1 = @p2 OR l.cd_endereco_wms = @p1) AND (@p3 = @p5 OR l.dt_lancamento >= @p3) " +
                "AND (@p4 = @p5 OR l.dt_lancamento <= @p4) ORDER BY l.dt_lancamento DESC, l.cd_wms_lancamento DESC LIMIT @p6 OFFSET @p7",
                codigoProduto, codigoEndereco, int.MinValue, DataMovimentacao, DataMovimentacaoFim, DateTime.MinValue, PageCount,
                (Math.Max(PageNumber, 1) - 1) * PageCount);
        }

        /// <summary>Move a quantidade do produto e lote do endereço atual para o destino; o saldo no endereço atual tem de bastar.</summary>
        public void Transferencia(int codigoUsuario, bool validarSaldo)
        {
            int origem = clsWMSEndereco.Codigo(EnderecoAtual) ?? throw new Exception("Endereço de origem não encontrado: " + EnderecoAtual);
            int destino = clsWMSEndereco.Codigo(EnderecoDestino) ?? throw new Exception("Endereço de destino não encontrado: " + EnderecoDestino);
            decimal saldo = Convert.ToDecimal(Consultar(ConexaoEmpresa,
                "SELECT IFNULL(SUM(nr_quantidade), 0) FROM wms_lancamento WHERE cd_produto = @p0 AND IFNULL(nr_lote, '') = IFNULL(@p1, '') AND cd_endereco_wms = @p2",
                CodigoProduto, Lote, origem).Tables[0].Rows[0][0]);
            if (validarSaldo && saldo < Quantidade)
                throw new Exception($"Saldo insuficiente no endereço {EnderecoAtual} para o lote {Lote}: {saldo:0.####}");
            Lancar(origem, -Quantidade, "TRANSFERENCIA", codigoUsuario);
            Lancar(destino, Quantidade, "TRANSFERENCIA", codigoUsuario);
        }

        /// <summary>
        /// Atualiza a situação do picking do item (1 parcial, 2 completo, pela quantidade reservada) e a do pedido
        /// (2 quando todos os itens estão completos, senão 1).
        /// </summary>
        public void AtualizaStatusPicking(int codigoPedidoVenda, int codigoProdutoKit, int codigoUsuario, bool comEndereco)
        {
            Executar(ConexaoEmpresa,
                "UPDATE pedido_venda_produto SET ind_picking_wms = CASE WHEN nr_quantidade_reserva_wms >= nr_quantidade THEN 2 WHEN nr_quantidade_reserva_wms > 0 THEN 1 ELSE 0 END " +
                "WHERE cd_pedido_venda = @p0 AND (cd_produto = @p1 OR cd_produto_kit = @p1);" +
                "UPDATE pedido_venda SET ind_status_picking_wms = CASE WHEN NOT EXISTS (SELECT 1 FROM pedido_venda_produto WHERE cd_pedido_venda = @p0 AND ind_picking_wms <> 2) " +
                "THEN 2 ELSE 1 END WHERE cd_pedido_venda = @p0", codigoPedidoVenda, codigoProdutoKit);
        }

        /// <summary>Leva tudo o que foi separado para o pedido no endereço de origem ao destino e encerra o picking do pedido.</summary>
        public void TransferiEnderecoCompletoPicking(string enderecoOrigem, string enderecoDestino, int codigoPedidoVenda, int codigoUsuario)
        {
            int origem = clsWMSEndereco.Codigo(enderecoOrigem) ?? throw new Exception("Endereço de origem não encontrado: " + enderecoOrigem);
            int destino = clsWMSEndereco.Codigo(enderecoDestino) ?? throw new Exception("Endereço de destino não encontrado: " + enderecoDestino);
            DataTable reservas = Consultar(ConexaoEmpresa,
                "SELECT cd_produto, nr_lote, SUM(nr_quantidade) AS nr_quantidade FROM pedido_venda_reserva_wms WHERE cd_pedido_venda = @p0 AND cd_wms_endereco = @p1 GROUP BY cd_produto, nr_lote",
                codigoPedidoVenda, origem).Tables[0];
            if (reservas.Rows.Count == 0)
                throw new Exception($"Não há itens separados para o pedido {codigoPedidoVenda} no endereço {enderecoOrigem}");
            foreach (DataRow r in reservas.Rows)
            {
                CodigoProduto = (int)r["cd_produto"];
                Lote = r["nr_lote"] as string;
                Quantidade = Convert.ToDecimal(r["nr_quantidade"]);
                Lancar(origem, -Quantidade, "ENCERRAMENTO PICKING", codigoUsuario, codigoPedidoVenda);
                Lancar(destino, Quantidade, "ENCERRAMENTO PICKING", codigoUsuario, codigoPedidoVenda);
            }
            Executar(ConexaoEmpresa, "UPDATE pedido_venda_reserva_wms SET cd_wms_endereco = @p2 WHERE cd_pedido_venda = @p0 AND cd_wms_endereco = @p1;" +
                "UPDATE pedido_venda SET ind_status_picking_wms = 3 WHERE cd_pedido_venda = @p0", codigoPedidoVenda, origem, destino);
        }

        internal void Lancar(int codigoEndereco, decimal quantidade, string tipo, int codigoUsuario, int codigoPedidoVenda = int.MinValue)
        {
            Executar(ConexaoEmpresa,
                "INSERT INTO wms_lancamento (cd_produto, nr_lote, cd_endereco_wms, nr_quantidade, ind_qualidade, dt_lancamento, ds_tipo_movimentacao, cd_pedido_venda, cd_usuario) " +
                "VALUES (@p0, @p1, @p2, @p3, 1, @p4, @p5, @p6, @p7)",
                CodigoProduto, Lote, codigoEndereco, quantidade, DateTime.Now, tipo, codigoPedidoVenda == int.MinValue ? null : (object)codigoPedidoVenda, codigoUsuario);
        }
    }
}
