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

        /// <summary>
        /// Vendas para o BI: um registro por item de pedido de venda, com cliente, executivo, condição, forma de pagamento e
        /// produto; filtros (CPF, CNPJ, período do pedido, produto, pedido do site, status) quando informados, paginado.
        /// </summary>
        public DataTable RelatorioDisponibilizacaoDadosVendasBI(string cpf, string cnpj, DateTime? pedidoDe, DateTime? pedidoAte, string codigoProduto,
            string codigoPedidoSite, string status, int pageNumber, int pageCount, string pasta)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT @p0 AS empresa, pv.cd_pedido_venda AS codigopedidovenda, IFNULL(c.nr_cnpj, c.nr_cpf) AS documentocliente, c.ds_razao_social AS razaosocial, " +
                "c.ds_nome_fantasia AS nomefantasia, x.ds_nome AS nomeexecutivoconta, cf.ds_condicao_faturamento AS condicaofaturamento, td.ds_tipo_documento AS formapagamento, " +
                "pv.dt_inclusao AS datapedido, pv.dt_entrega AS dataentregasolicitada, pv.nr_ordem_compra AS ordemcompradocliente, " +
                "CAST(pv.ind_status_pedido_venda AS TEXT) AS statusdopedidodevenda, p.nr_codigo_produto AS codigoproduto, p.ds_produto AS descricaoproduto, " +
                "CAST(i.nr_quantidade AS INT) AS quantidadesolicitada, i.vlr_unitario AS valorunitario, NULLIF(i.nr_perc_desconto_pedido, -1) AS percentualdescontonopedido, " +
                "NULLIF(i.nr_perc_desconto_cliente, -1) AS percentualdescontocliente, NULLIF(i.nr_perc_desconto, -1) AS percentualdescontoadicional, " +
                "i.vlr_produto AS valortotalliquido, CASE WHEN i.fg_brinde = 1 THEN 'S' ELSE 'N' END AS bonificado, cr.nr_documento AS pedidovendasite, " +
                "tp.ds_tipo_produto AS tipoproduto, m.ds_marca AS marca, cp.ds_categoria_produto AS categoriaproduto " +
                "FROM pedido_venda pv JOIN pedido_venda_produto i ON i.cd_pedido_venda = pv.cd_pedido_venda JOIN produto p ON p.cd_produto = i.cd_produto " +
                "JOIN cliente c ON c.cd_cliente = pv.cd_cliente LEFT JOIN executivo_conta x ON x.cd_executivo_conta = pv.cd_executivo_conta " +
                "LEFT JOIN condicao_faturamento cf ON cf.cd_condicao_faturamento = pv.cd_condicao_faturamento LEFT JOIN tipo_documento td ON td.cd_tipo_documento = pv.cd_tipo_documento " +
                "LEFT JOIN conta_receber cr ON cr.cd_pedido_venda = pv.cd_pedido_venda LEFT JOIN tipo_produto tp ON tp.cd_tipo_produto = p.cd_tipo_produto " +
                "LEFT JOIN marca m ON m.cd_marca = p.cd_marca LEFT JOIN categoria_produto cp ON cp.cd_categoria_produto = p.cd_categoria_produto " +
                "WHERE (@p1 = '' OR c.nr_cpf = @p1) AND (@p2 = '' OR c.nr_cnpj = @p2) AND (@p3 IS NULL OR date(pv.dt_inclusao) >= date(@p3)) " +
                "AND (@p4 IS NULL OR date(pv.dt_inclusao) <= date(@p4)) AND (IFNULL(@p5, '') = '' OR p.nr_codigo_produto = @p5) " +
                "AND (IFNULL(@p6, '') = '' OR cr.nr_documento = @p6) AND (IFNULL(@p7, '') = '' OR pv.ind_status_pedido_venda = @p7) " +
                "ORDER BY pv.cd_pedido_venda, i.cd_pedido_venda_produto LIMIT @p8 OFFSET @p9",
                pasta, Digitos(cpf), Digitos(cnpj), Data(pedidoDe), Data(pedidoAte), codigoProduto, codigoPedidoSite, status,
                Limite(pageNumber, pageCount), Inicio(pageNumber, pageCount)).Tables[0];
        }

        /// <summary>
        /// Faturamento para o BI: um registro por item das notas fiscais gravadas, com emitente e destinatário (o cliente pelo
        /// documento); movimentação SAIDA quando a empresa emitiu a nota, ENTRADA quando não; filtros quando informados, paginado.
        /// </summary>
        public DataTable RelatorioDisponibilizacaoDadosFaturamentoBI(string cpf, string cnpj, DateTime? emissaoDe, DateTime? emissaoAte, string codigoProduto,
            string codigoPedidoSite, string tipoMovimentacao, int pageNumber, int pageCount, string pasta)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT * FROM (SELECT @p0 AS empresa, nf.dt_inclusao AS datainclusaoregistro, " +
                "CASE WHEN nf.nr_cnpj_emitente = cfg.nr_cnpj THEN 'SAIDA' ELSE 'ENTRADA' END AS tipomovimentacaonfe, c.cd_cliente AS codigocliente, " +
                "c.ds_razao_social AS razaosocial, c.ds_nome_fantasia AS nomefantasia, nf.nr_documento_destinatario AS documentofiscal, c.nr_inscricao_estadual AS inscricaoestadual, " +
                "nf.dt_emissao AS dataemissao, nf.dt_saida_entrada AS datadesaidaentrada, nf.nr_nota_fiscal AS numeronfe, CAST(nf.nr_serie AS TEXT) AS serienfe, " +
                "nf.ds_chave_acesso AS chavenfe, nf.nr_cnpj_emitente AS cnpjemitente, nf.ds_emitente AS razaosocialemitente, it.nr_codigo_produto AS codigoproduto, " +
                "it.ds_produto AS descricaoproduto, it.nr_ncm AS ncm, it.ds_unidade AS unidademedida, it.nr_cfop AS cfop, it.nr_quantidade AS quantidade, " +
                "it.vlr_unitario AS valorunitario, it.vlr_total AS valortotal, nf.ds_xml, it.nr_item " +
                "FROM nota_fiscal nf JOIN nota_fiscal_item it ON it.cd_nota_fiscal = nf.cd_nota_fiscal LEFT JOIN configuracao_sistema cfg " +
                "LEFT JOIN cliente c ON c.nr_cnpj = nf.nr_documento_destinatario OR c.nr_cpf = nf.nr_documento_destinatario) f " +
                "WHERE (@p1 = '' OR documentofiscal = @p1) AND (@p2 = '' OR documentofiscal = @p2) AND (@p3 IS NULL OR date(dataemissao) >= date(@p3)) " +
                "AND (@p4 IS NULL OR date(dataemissao) <= date(@p4)) AND (IFNULL(@p5, '') = '' OR codigoproduto = @p5) " +
                "AND (IFNULL(@p6, '') = '' OR ds_xml LIKE '%<xPed>' || @p6 || '</xPed>%') AND (IFNULL(@p7, '') = '' OR tipomovimentacaonfe = @p7) " +
                "ORDER BY datainclusaoregistro, numeronfe, nr_item LIMIT @p8 OFFSET @p9",
                pasta, Digitos(cpf), Digitos(cnpj), Data(emissaoDe), Data(emissaoAte), codigoProduto, codigoPedidoSite, tipoMovimentacao,
                Limite(pageNumber, pageCount), Inicio(pageNumber, pageCount)).Tables[0];
        }

        /// <summary>
        /// Financeiro para o BI: as parcelas a receber (tipo RECEBER, do cliente) e a pagar (tipo PAGAR, do fornecedor), previsto
        /// e realizado; filtros (documento, períodos de emissão, previsão, realização e despesa, forma de pagamento, pedidos e
        /// tipo) quando informados, paginado.
        /// </summary>
        public DataTable RelatorioDisponibilizacaoDadosFinanceiroBI(string cpf, string cnpj, DateTime? emissaoDe, DateTime? emissaoAte, DateTime? previstaDe,
            DateTime? previstaAte, DateTime? realizadaDe, DateTime? realizadaAte, DateTime? despesaDe, DateTime? despesaAte, string formaPagamento,
            int? pedidoVenda, int? pedidoCompra, string tipoConta, int pageNumber, int pageCount, string pasta)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT * FROM (SELECT @p0 AS empresa, cr.cd_pedido_venda AS codigopedidovenda, NULL AS codigopedidocompra, c.nr_cpf, c.nr_cnpj, " +
                "IFNULL(c.nr_cnpj, c.nr_cpf) AS documentofiscal, c.ds_razao_social AS razaosocial, c.ds_nome_fantasia AS nomefantasia, td.ds_tipo_documento AS formapagamento, " +
                "cr.dt_despesa AS datadespesa, cr.dt_emissao AS dataemissao, cc.ds_centro_custo AS centrodecusto, ct.ds_conta_contabil AS contacontabil, " +
                "b.ds_banco AS bancoefetivacao, p.vlr_parcela AS valorprevisto, CASE WHEN p.fg_recebido = 1 THEN p.vlr_parcela END AS valorrealizado, " +
                "CASE WHEN p.fg_recebido = 1 THEN 'S' ELSE 'N' END AS liquidado, p.dt_parcela AS dataprevista, p.dt_recebimento AS datarealizada, " +
                "cr.nr_documento AS numerodocumento, 'RECEBER' AS tipo " +
                "FROM conta_receber_parcela p JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = cr.cd_cliente " +
                "LEFT JOIN tipo_documento td ON td.cd_tipo_documento = p.cd_tipo_documento LEFT JOIN centro_custo cc ON cc.cd_centro_custo = cr.cd_centro_custo " +
                "LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = cr.cd_conta_contabil LEFT JOIN banco b ON b.cd_banco = p.cd_banco " +
                "UNION ALL SELECT @p0, NULL, NULL, f.nr_cpf, f.nr_cnpj, IFNULL(f.nr_cnpj, f.nr_cpf), f.ds_razao_social, f.ds_nome_fantasia, td.ds_tipo_documento, " +
                "cp.dt_despesa, cp.dt_emissao, cc.ds_centro_custo, ct.ds_conta_contabil, b.ds_banco, p.vlr_parcela, CASE WHEN p.dt_pagamento IS NOT NULL THEN p.vlr_parcela END, " +
                "CASE WHEN p.dt_pagamento IS NOT NULL THEN 'S' ELSE 'N' END, p.dt_parcela, p.dt_pagamento, cp.nr_documento, 'PAGAR' " +
                "FROM conta_pagar_parcela p JOIN conta_pagar cp ON cp.cd_conta_pagar = p.cd_conta_pagar JOIN fornecedor f ON f.cd_fornecedor = cp.cd_fornecedor " +
                "LEFT JOIN tipo_documento td ON td.cd_tipo_documento = p.cd_tipo_documento LEFT JOIN centro_custo cc ON cc.cd_centro_custo = cp.cd_centro_custo " +
                "LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = cp.cd_conta_contabil LEFT JOIN banco b ON b.cd_banco = p.cd_banco) f " +
                "WHERE (@p1 = '' OR nr_cpf = @p1) AND (@p2 = '' OR nr_cnpj = @p2) AND (@p3 IS NULL OR date(dataemissao) >= date(@p3)) AND (@p4 IS NULL OR date(dataemissao) <= date(@p4)) " +
                "AND (@p5 IS NULL OR date(dataprevista) >= date(@p5)) AND (@p6 IS NULL OR date(dataprevista) <= date(@p6)) " +
                "AND (@p7 IS NULL OR date(datarealizada) >= date(@p7)) AND (@p8 IS NULL OR date(datarealizada) <= date(@p8)) " +
                "AND (@p9 IS NULL OR date(datadespesa) >= date(@p9)) AND (@p10 IS NULL OR date(datadespesa) <= date(@p10)) " +
                "AND (IFNULL(@p11, '') = '' OR formapagamento = @p11) AND (@p12 IS NULL OR codigopedidovenda = @p12) AND (@p13 IS NULL OR codigopedidocompra = @p13) " +
                "AND (IFNULL(@p14, '') = '' OR tipo = @p14) ORDER BY dataprevista, tipo LIMIT @p15 OFFSET @p16",
                pasta, Digitos(cpf), Digitos(cnpj), Data(emissaoDe), Data(emissaoAte), Data(previstaDe), Data(previstaAte), Data(realizadaDe), Data(realizadaAte),
                Data(despesaDe), Data(despesaAte), formaPagamento, Codigo(pedidoVenda), Codigo(pedidoCompra), tipoConta,
                Limite(pageNumber, pageCount), Inicio(pageNumber, pageCount)).Tables[0];
        }

        /// <summary>
        /// Clientes para o BI, em cinco tabelas: 0 os clientes filtrados (paginado), 1 os executivos, 2 os endereços, 3 as
        /// pessoas de cada endereço e 4 os telefones de cada pessoa. Grupo e país não são gravados no cliente e não filtram.
        /// </summary>
        public DataSet RelatorioDisponibilizacaoDadosClientesBI(string razaoSocial, string nomeFantasia, string cpf, string cnpj, DateTime? cadastroDe,
            DateTime? cadastroAte, string tipoCliente, string grupoCliente, string pais, bool? ativo, int? codigoCliente, string apuracaoFiscal, string regiao,
            int pageNumber, int pageCount)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT c.cd_cliente AS codigocliente, c.ds_razao_social AS razaosocial, c.ds_nome_fantasia AS nomefantasia, IFNULL(c.nr_cnpj, c.nr_cpf) AS documentofiscal, " +
                "c.nr_inscricao_estadual AS inscricaoestadual, r.ds_regiao AS regiaocliente, tc.ds_tipo_cliente AS tipocliente, cf.ds_condicao_faturamento AS condicaofaturamento, " +
                "c.dt_inclusao AS datacadastro, CAST(c.ind_apuracao_fiscal AS TEXT) AS apuracaofiscal, td.ds_tipo_documento AS formapagamento " +
                "FROM cliente c LEFT JOIN regiao r ON r.cd_regiao = c.cd_regiao LEFT JOIN tipo_cliente tc ON tc.cd_tipo_cliente = c.cd_tipo_cliente " +
                "LEFT JOIN condicao_faturamento cf ON cf.cd_condicao_faturamento = c.cd_condicao_faturamento LEFT JOIN tipo_documento td ON td.cd_tipo_documento = c.cd_tipo_documento " +
                "WHERE (IFNULL(@p0, '') = '' OR c.ds_razao_social LIKE '%' || @p0 || '%') AND (IFNULL(@p1, '') = '' OR c.ds_nome_fantasia LIKE '%' || @p1 || '%') " +
                "AND (@p2 = '' OR c.nr_cpf = @p2) AND (@p3 = '' OR c.nr_cnpj = @p3) AND (@p4 IS NULL OR date(c.dt_inclusao) >= date(@p4)) " +
                "AND (@p5 IS NULL OR date(c.dt_inclusao) <= date(@p5)) AND (IFNULL(@p6, '') = '' OR tc.ds_tipo_cliente = @p6) AND (@p7 IS NULL OR c.fg_ativo = @p7) " +
                "AND (@p8 IS NULL OR c.cd_cliente = @p8) AND (IFNULL(@p9, '') = '' OR c.ind_apuracao_fiscal = @p9) AND (IFNULL(@p10, '') = '' OR r.ds_regiao = @p10) " +
                "ORDER BY c.cd_cliente LIMIT @p11 OFFSET @p12;" +
                "SELECT ce.cd_cliente AS codigocliente, x.cd_executivo_conta AS codigoexecutivo, x.ds_nome AS ds_nome_executivo, x.ds_email AS emailexecutivo " +
                "FROM cliente_executivo_conta ce JOIN executivo_conta x ON x.cd_executivo_conta = ce.cd_executivo_conta;" +
                "SELECT e.cd_cliente AS codigocliente, e.cd_endereco AS codigoendereco, te.ds_tipo_endereco AS tipoendereco, e.ds_endereco AS descricaoendereco, " +
                "e.nr_numero AS numeroendereco, e.ds_complemento AS complementoendereco, e.ds_bairro AS bairroendereco, e.nr_cep AS cependereco, " +
                "e.ds_cidade AS cidadeendereco, e.ds_uf AS ufendereco FROM endereco e LEFT JOIN tipo_endereco te ON te.cd_tipo_endereco = e.cd_tipo_endereco " +
                "WHERE e.cd_cliente IS NOT NULL;" +
                "SELECT e.cd_cliente AS codigocliente, p.cd_endereco AS codigoendereco, p.cd_pessoa AS codigopessoa, p.ds_nome AS nomepessoa, p.ds_email AS emailpessoa, " +
                "cg.ds_cargo AS cargopessoa FROM pessoa p JOIN endereco e ON e.cd_endereco = p.cd_endereco LEFT JOIN cargo cg ON cg.cd_cargo = p.cd_cargo " +
                "WHERE e.cd_cliente IS NOT NULL;" +
                "SELECT e.cd_cliente AS codigocliente, p.cd_endereco AS codigoendereco, t.cd_pessoa AS codigopessoa, t.cd_telefone AS codigotelefone, " +
                "tt.ds_tipo_telefone AS tipotelefone, CAST(t.nr_ddi AS TEXT) AS ddi_telefone, CAST(t.nr_ddd AS TEXT) AS ddd_telefone, t.ds_telefone AS numerotelefone " +
                "FROM telefone t JOIN pessoa p ON p.cd_pessoa = t.cd_pessoa JOIN endereco e ON e.cd_endereco = p.cd_endereco " +
                "LEFT JOIN tipo_telefone tt ON tt.cd_tipo_telefone = t.cd_tipo_telefone WHERE e.cd_cliente IS NOT NULL",
                razaoSocial, nomeFantasia, Digitos(cpf), Digitos(cnpj), Data(cadastroDe), Data(cadastroAte), tipoCliente, ativo, Codigo(codigoCliente), apuracaoFiscal,
                regiao, Limite(pageNumber, pageCount), Inicio(pageNumber, pageCount));
        }

        /// <summary>
        /// Estoque para o BI: por produto ativo e inventário, o físico (entradas menos saídas), o retido pela qualidade, o
        /// reservado pelos pedidos de venda em aberto, preço e custo; filtros quando informados, paginado.
        /// </summary>
        public DataTable RelatorioDisponibilizacaoDadosEstoqueBI(string codigoProduto, string tipoProduto, string marca, string categoria, string tipoRegistro,
            string inventario, int pageNumber, int pageCount, string pasta)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT @p0 AS empresa, p.nr_codigo_produto AS codigoproduto, p.ds_produto AS descricaoproduto, tp.ds_tipo_produto AS tipoproduto, m.ds_marca AS marca, " +
                "cp.ds_categoria_produto AS categoriaproduto, IFNULL(e.fisico, 0) AS quantidadefisico, IFNULL(e.retido, 0) AS quantidaderetidaqualidade, " +
                "IFNULL(r.reservado, 0) AS quantidadereservada, p.vlr_preco_venda AS valorpadraoproduto, p.vlr_custo_total AS custoproduto, " +
                "IFNULL(e.fisico, 0) * p.vlr_custo_total AS custoestoque, p.vlr_venda AS valorfinalproduto, CAST(p.ind_tipo AS TEXT) AS tiporegistro, i.ds_inventario AS inventario " +
                "FROM produto p LEFT JOIN (SELECT cd_produto, cd_inventario, SUM(nr_quantidade) AS fisico, SUM(CASE WHEN ind_qualidade = 2 THEN nr_quantidade ELSE 0 END) AS retido " +
                "  FROM wms_lancamento GROUP BY cd_produto, cd_inventario) e ON e.cd_produto = p.cd_produto LEFT JOIN inventario i ON i.cd_inventario = e.cd_inventario " +
                "LEFT JOIN (SELECT pvp.cd_produto, SUM(pvp.nr_quantidade) AS reservado FROM pedido_venda_produto pvp JOIN pedido_venda pv ON pv.cd_pedido_venda = pvp.cd_pedido_venda " +
                "  WHERE pv.ind_status_pedido_venda IN (1, 2, 3) GROUP BY pvp.cd_produto) r ON r.cd_produto = p.cd_produto " +
                "LEFT JOIN tipo_produto tp ON tp.cd_tipo_produto = p.cd_tipo_produto LEFT JOIN marca m ON m.cd_marca = p.cd_marca " +
                "LEFT JOIN categoria_produto cp ON cp.cd_categoria_produto = p.cd_categoria_produto " +
                "WHERE p.fg_ativo = 1 AND (IFNULL(@p1, '') = '' OR p.nr_codigo_produto = @p1) AND (IFNULL(@p2, '') = '' OR tp.ds_tipo_produto = @p2) " +
                "AND (IFNULL(@p3, '') = '' OR m.ds_marca = @p3) AND (IFNULL(@p4, '') = '' OR cp.ds_categoria_produto = @p4) " +
                "AND (IFNULL(@p5, '') = '' OR p.ind_tipo = @p5) AND (IFNULL(@p6, '') = '' OR i.ds_inventario = @p6) " +
                "ORDER BY p.nr_codigo_produto, i.cd_inventario LIMIT @p7 OFFSET @p8",
                pasta, codigoProduto, tipoProduto, marca, categoria, tipoRegistro, inventario, Limite(pageNumber, pageCount), Inicio(pageNumber, pageCount)).Tables[0];
        }

        // filtros dos relatórios do BI: sem valor quando nulos ou com o valor que marca "não informado"
        private static string Digitos(string valor) => new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());
        private static object Data(DateTime? data) => data == null || data == DateTime.MinValue ? null : (object)data.Value;
        private static object Codigo(int? codigo) => codigo == null ? null : Nulo(codigo.Value);
        // página informada: LIMIT da quantidade a partir da página; senão tudo (LIMIT -1)
        private static int Limite(int pagina, int quantidade) => pagina > 0 && quantidade > 0 ? quantidade : -1;
        private static int Inicio(int pagina, int quantidade) => pagina > 0 && quantidade > 0 ? (pagina - 1) * quantidade : 0;
    }
}
