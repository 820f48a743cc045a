// Stand-in for the business layer's sales order (egestao.Negocio.clsPedidoVenda and
// Segmento.Terceirista.clsPedidoVenda, which derives from it): orders of the company's database
// with their items (clsPedidoVendaProduto).
using System;
using System.Collections;
using System.Data;
using egestao.Negocio.Segmento.Terceirista;

namespace egestao.Negocio
{
    public class clsPedidoVenda : clsBase
    {
        public enum eStatusPedidoVenda
        {
            SemConsulta = -1,
            Null = 0,
            AguardandoAprovacao = 1,
            Aprovado = 2,
            FaturadoLiberadoFaturamento = 3,
            Faturado = 4,
            Retornado = 5,
            Todos = 99
        }

        public enum eEcommerce
        {
            Null = 0,
            Todos = 99
        }

        public enum eDolar
        {
        }

        public enum ePedidoVendaLaudo
        {
            Regular = 0
        }

        public int CodigoPedidoVenda { get; set; } = int.MinValue;
        public int CodigoCliente { get; set; } = int.MinValue;
        public string RazaoSocialCliente { get; set; }
        public string NomeFantasiaCliente { get; set; }
        public string CpfPv { get; set; }
        public string CnpjPv { get; set; }
        public int CodigoEnderecoCliente { get; set; } = int.MinValue;
        public int CodigoPessoa { get; set; } = int.MinValue;
        public int CodigoTelefone { get; set; } = int.MinValue;
        public int CodigoCondicaoFaturamento { get; set; } = int.MinValue;
        public string DescCondicaoFaturamento { get; set; }
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public string DescricaoTipoDocumento { get; set; }
        public int CodigoExecutivoConta { get; set; } = int.MinValue;
        public string NomeExecutivoConta { get; set; }
        public int CodigoUsuario { get; set; } = int.MinValue;
        public int CodigoCentroCustoPdv { get; set; } = int.MinValue;
        public eDolar DolarFaturamento { get; set; }
        public eEcommerce Ecommerce { get; set; }
        public string CodigoPropostaFornecedor { get; set; }
        public string OrdemCompra { get; set; } = string.Empty;
        public string ObservacaoComercial { get; set; }
        public DateTime DataEntrega { get; set; } = DateTime.MinValue;
        public DateTime DataInclusao { get; set; } = DateTime.MinValue;
        public bool Impresso { get; set; }
        public bool Liberado { get; set; }
        public bool LiberadoComercial { get; set; }
        public bool LiberadoFinanceiro { get; set; }
        public bool Feira { get; set; }
        public eStatusPedidoVenda StatusPedidoVenda { get; set; }
        public int StatusPickingWMS { get; set; }
        public decimal ValorTotal { get; set; }
        public ArrayList PedidoVendaProduto { get; set; } = new ArrayList();
        public int StatusPedidoMELI { get; set; } = int.MinValue;
        public int CodigoInventario { get; set; } = int.MinValue;
        public ePedidoVendaLaudo Laudo { get; set; }
        public int QtdeVolumes { get; set; } = int.MinValue;
        public int QuantidadeNotaFiscal { get; set; } = int.MinValue;
        public int CodigoEmbalagem { get; set; } = int.MinValue;
        public int CodigoEspecieNotaFiscal { get; set; } = int.MinValue;
        public decimal PesoBrutoNotaFiscal { get; set; } = -1;

        private const string Consulta =
            "SELECT pv.*, pv.vlr_total AS valor_total, c.ds_razao_social AS ds_razao_social_cliente, c.ds_nome_fantasia AS ds_nome_fantasia_cliente, c.nr_cpf, c.nr_cnpj, " +
            "cf.ds_condicao_faturamento, td.ds_tipo_documento, x.ds_nome AS ds_nome_executivo_conta " +
            "FROM pedido_venda pv LEFT JOIN cliente c ON c.cd_cliente = pv.cd_cliente " +
            "LEFT JOIN condicao_faturamento cf ON cf.cd_condicao_faturamento = pv.cd_condicao_faturamento " +
            "LEFT JOIN tipo_documento td ON td.cd_tipo_documento = pv.cd_tipo_documento LEFT JOIN executivo_conta x ON x.cd_executivo_conta = pv.cd_executivo_conta ";

        /// <summary>
        /// A página de pedidos que atendem aos filtros informados (mínimos, vazios e SemConsulta não filtram); com liberado,
        /// só os pedidos liberados.
        /// </summary>
        public DataSet Pesquisar(int codigoCliente, string codigoPessoa, string razaoSocial, int codigoExecutivo, eStatusPedidoVenda status,
            int codigoCondicao, int codigoPedido, string codigoPropostaFornecedor, DateTime dataInicio, DateTime dataFim, int codigoCondFaturamento,
            bool liberado, eEcommerce ecommerce, bool enviadoEmail, int cdGrupoClientes = int.MinValue, int cdSegmento = int.MinValue,
            int cdEstado = int.MinValue, int cdPais = int.MinValue, int cidade = int.MinValue, int indOrigem = int.MinValue, int cdTipoDocumento = int.MinValue,
            int ordenacao = -1, int registros = 10, int paginaAtual = 1, string cdRepresentante = null, int cdGruposEC = int.MinValue, bool vendaAssistida = false,
            int cdGrupoEmpresa = int.MinValue, DateTime dataInclusaoDe = default(DateTime), DateTime dataInclusaoAte = default(DateTime),
            int cdCategoria = int.MinValue, int cdSubCategoria = int.MinValue, bool selecionaClienteSemFinanceiro = false, int cdFornecedor = int.MinValue,
            bool indicaFiltroFornecedor = false, string nomeFornecedor = null, int cdProduto = int.MinValue, int cdTransportadora = int.MinValue)
        {
            bool semStatus = status == eStatusPedidoVenda.SemConsulta || status == eStatusPedidoVenda.Null || (int)status == int.MinValue;
            return Consultar(ConexaoEmpresa,
                Consulta + "WHERE (@p0 = @p9 OR pv.cd_cliente = @p0) AND (@p1 = @p9 OR pv.cd_executivo_conta = @p1) AND (@p2 = 1 OR pv.ind_status_pedido_venda = @p3) " +
                "AND (@p4 = @p9 OR pv.cd_pedido_venda = @p4) AND (@p5 = 0 OR pv.fg_liberado = 1) AND (@p6 = @p10 OR pv.dt_inclusao >= @p6) " +
                "AND (@p7 = @p10 OR pv.dt_inclusao < date(@p7, '+1 day')) AND (@p8 = @p9 OR EXISTS (SELECT 1 FROM pedido_venda_produto pvp WHERE pvp.cd_pedido_venda = pv.cd_pedido_venda AND pvp.cd_produto = @p8)) " +
                "AND (IFNULL(@p11, '') = '' OR pv.nr_codigo_proposta = @p11) ORDER BY pv.cd_pedido_venda DESC LIMIT @p12 OFFSET @p13",
                codigoCliente, codigoExecutivo, semStatus, (int)status, codigoPedido, liberado, Data(dataInclusaoDe), Data(dataInclusaoAte), cdProduto, int.MinValue,
                DateTime.MinValue, codigoPropostaFornecedor, registros, (Math.Max(paginaAtual, 1) - 1) * registros);
        }

        private static DateTime Data(DateTime data) => data == default(DateTime) ? DateTime.MinValue : data;

        /// <summary>Carrega o pedido e seus itens (cada um com o produto carregado); um código inexistente lança IndexOutOfRangeException.</summary>
        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(ConexaoEmpresa, Consulta + "WHERE pv.cd_pedido_venda = @p0; SELECT * FROM pedido_venda_produto WHERE cd_pedido_venda = @p0 ORDER BY cd_pedido_venda_produto", codigo);
            DataRow r = ds.Tables[0].Rows[0];
            CodigoPedidoVenda = (int)r["cd_pedido_venda"];
            CodigoCliente = Inteiro(r["cd_cliente"]);
            RazaoSocialCliente = Convert.ToString(r["ds_razao_social_cliente"]);
            NomeFantasiaCliente = Convert.ToString(r["ds_nome_fantasia_cliente"]);
            CpfPv = r["nr_cpf"] as string;
            CnpjPv = r["nr_cnpj"] as string;
            CodigoEnderecoCliente = Inteiro(r["cd_endereco"]);
            CodigoPessoa = Inteiro(r["cd_pessoa"]);
            CodigoTelefone = Inteiro(r["cd_telefone"]);
            CodigoCondicaoFaturamento = Inteiro(r["cd_condicao_faturamento"]);
            DescCondicaoFaturamento = Convert.ToString(r["ds_condicao_faturamento"]);
            CodigoTipoDocumento = Inteiro(r["cd_tipo_documento"]);
            DescricaoTipoDocumento = Convert.ToString(r["ds_tipo_documento"]);
            CodigoExecutivoConta = Inteiro(r["cd_executivo_conta"]);
            NomeExecutivoConta = Convert.ToString(r["ds_nome_executivo_conta"]);
            CodigoUsuario = Inteiro(r["cd_usuario"]);
            CodigoCentroCustoPdv = Inteiro(r["cd_centro_custo"]);
            CodigoPropostaFornecedor = r["nr_codigo_proposta"] as string;
            OrdemCompra = Convert.ToString(r["nr_ordem_compra"]);
            ObservacaoComercial = r["ds_observacao"] as string;
            DataEntrega = r["dt_entrega"] == DBNull.Value ? DateTime.MinValue : (DateTime)r["dt_entrega"];
            DataInclusao = (DateTime)r["dt_inclusao"];
            Impresso = (bool)r["fg_impresso"];
            Liberado = (bool)r["fg_liberado"];
            LiberadoComercial = (bool)r["fg_liberado_comercial"];
            LiberadoFinanceiro = (bool)r["fg_liberado_financeiro"];
            Feira = (bool)r["fg_feira"];
            StatusPedidoVenda = (eStatusPedidoVenda)(int)r["ind_status_pedido_venda"];
            StatusPickingWMS = (int)r["ind_status_picking_wms"];
            ValorTotal = (decimal)r["vlr_total"];
            CodigoInventario = Inteiro(r["cd_inventario"]);
            Laudo = (ePedidoVendaLaudo)(int)r["ind_laudo"];
            QtdeVolumes = Inteiro(r["nr_volumes"]);
            QuantidadeNotaFiscal = Inteiro(r["nr_quantidade_nf"]);
            CodigoEmbalagem = Inteiro(r["cd_embalagem"]);
            CodigoEspecieNotaFiscal = Inteiro(r["cd_especie_nf"]);
            PesoBrutoNotaFiscal = r["nr_peso_bruto_nf"] == DBNull.Value ? -1 : (decimal)r["nr_peso_bruto_nf"];

            PedidoVendaProduto = new ArrayList();
            foreach (DataRow i in ds.Tables[1].Rows)
            {
                var produto = new clsProduto();
                produto.Carregar((int)i["cd_produto"]);
                PedidoVendaProduto.Add(new clsPedidoVendaProduto
                {
                    CodigoPedidoVenda = CodigoPedidoVenda,
                    Produto = produto,
                    CodigoProdutoKit = Inteiro(i["cd_produto_kit"]),
                    Quantidade = (decimal)i["nr_quantidade"],
                    QuantidadePrePicking = i["nr_quantidade_pre_picking"] == DBNull.Value ? -1 : (decimal)i["nr_quantidade_pre_picking"],
                    ValorUnitario = (decimal)i["vlr_unitario"],
                    ValorProduto = (decimal)i["vlr_produto"],
                    ValorAdicional = (decimal)i["vlr_adicional"],
                    AliquotaIcms = (decimal)i["nr_aliquota_icms"],
                    PercentualDesconto = (decimal)i["nr_perc_desconto"],
                    PercentualDescontoCliente = (decimal)i["nr_perc_desconto_cliente"],
                    PercentualDescontoPedido = (decimal)i["nr_perc_desconto_pedido"],
                    PercentualComissao = (decimal)i["nr_perc_comissao"],
                    Brinde = (bool)i["fg_brinde"],
                    StatusPickingWMS = (int)i["ind_picking_wms"],
                    QuantidadeReservadaPickingWMS = (decimal)i["nr_quantidade_reserva_wms"]
                });
            }
        }

        /// <summary>Grava o pedido novo e seus itens; devolve o código do pedido.</summary>
        public int Inserir(int codigoUsuario)
        {
            ConferirCadastros();
            CodigoUsuario = codigoUsuario;
            DataInclusao = DateTime.Now;
            CodigoPedidoVenda = Inserir(ConexaoEmpresa,
                "INSERT INTO pedido_venda (cd_cliente, cd_endereco, cd_pessoa, cd_telefone, cd_condicao_faturamento, cd_tipo_documento, cd_executivo_conta, " +
                "cd_usuario, cd_centro_custo, ind_ecommerce, ind_status_pedido_venda, ind_status_picking_wms, dt_inclusao, dt_entrega, fg_liberado, fg_liberado_comercial, " +
                "fg_liberado_financeiro, fg_impresso, fg_feira, vlr_total, ds_observacao, nr_ordem_compra, nr_codigo_proposta, cd_inventario, ind_laudo, nr_volumes, " +
                "nr_quantidade_nf, cd_embalagem, cd_especie_nf, nr_peso_bruto_nf) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, " +
                "@p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24, @p25, @p26, @p27, @p28, @p29)",
                Valores());
            GravarItens();
            return CodigoPedidoVenda;
        }

        /// <summary>Regrava o pedido e seus itens; devolve 0 quando o pedido foi alterado.</summary>
        public int Alterar(int codigoUsuario)
        {
            ConferirCadastros();
            CodigoUsuario = codigoUsuario;
            object[] valores = Valores();
            Array.Resize(ref valores, valores.Length + 1);
            valores[valores.Length - 1] = CodigoPedidoVenda;
            int linhas = Executar(ConexaoEmpresa,
                "UPDATE pedido_venda SET cd_cliente = @p0, cd_endereco = @p1, cd_pessoa = @p2, cd_telefone = @p3, cd_condicao_faturamento = @p4, cd_tipo_documento = @p5, " +
                "cd_executivo_conta = @p6, cd_usuario = @p7, cd_centro_custo = @p8, ind_ecommerce = @p9, ind_status_pedido_venda = @p10, ind_status_picking_wms = @p11, " +
                "dt_entrega = @p13, fg_liberado = @p14, fg_liberado_comercial = @p15, fg_liberado_financeiro = @p16, fg_impresso = @p17, fg_feira = @p18, " +
                "vlr_total = @p19, ds_observacao = @p20, nr_ordem_compra = @p21, nr_codigo_proposta = @p22, cd_inventario = @p23, ind_laudo = @p24, nr_volumes = @p25, " +
                "nr_quantidade_nf = @p26, cd_embalagem = @p27, cd_especie_nf = @p28, nr_peso_bruto_nf = @p29 WHERE cd_pedido_venda = @p30", valores);
            if (linhas == 0)
                return 1;
            Executar(ConexaoEmpresa, "DELETE FROM pedido_venda_produto WHERE cd_pedido_venda = @p0", CodigoPedidoVenda);
            GravarItens();
            return 0;
        }

        /// <summary>Grava o status do Mercado Livre nos pedidos daquela venda do Mercado Livre (código da proposta).</summary>
        public void AlterarStatusMeli(string codigoPedidoMeli, int status, int codigoUsuario)
        {
            Executar(ConexaoEmpresa, "UPDATE pedido_venda SET ind_status_meli = @p1 WHERE nr_codigo_proposta = @p0", codigoPedidoMeli, status);
        }

        /// <summary>Reserva para o pedido a quantidade separada do produto e lote no endereço (picking).</summary>
        public void IncluiReservaPickingWMS(int codigoPedidoVenda, int codigoProduto, decimal quantidade, string lote, int codigoEndereco, int codigoUsuario, int codigoProdutoKit)
        {
            Reservar(codigoPedidoVenda, codigoProduto, quantidade, lote, codigoEndereco, codigoUsuario, codigoProdutoKit);
        }

        /// <summary>Reserva para o pedido a quantidade do produto e lote, sem endereço.</summary>
        public void IncluiReservaPickingWMSSemEndereco(int codigoPedidoVenda, int codigoProduto, decimal quantidade, string lote, int codigoUsuario, int codigoProdutoKit)
        {
            Reservar(codigoPedidoVenda, codigoProduto, quantidade, lote, null, codigoUsuario, codigoProdutoKit);
        }

        private void Reservar(int codigoPedidoVenda, int codigoProduto, decimal quantidade, string lote, int? codigoEndereco, int codigoUsuario, int codigoProdutoKit)
        {
            if (Executar(ConexaoEmpresa, "UPDATE pedido_venda_produto SET nr_quantidade_reserva_wms = nr_quantidade_reserva_wms + @p2 " +
                "WHERE cd_pedido_venda = @p0 AND (cd_produto = @p1 OR cd_produto_kit = @p1)", codigoPedidoVenda, codigoProdutoKit, quantidade) == 0)
                throw new Exception($"O produto {codigoProdutoKit} não faz parte do pedido {codigoPedidoVenda}");
            Executar(ConexaoEmpresa, "INSERT INTO pedido_venda_reserva_wms (cd_pedido_venda, cd_produto, cd_produto_kit, nr_lote, cd_wms_endereco, nr_quantidade, cd_usuario, dt_inclusao) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", codigoPedidoVenda, codigoProduto, codigoProdutoKit, lote, codigoEndereco, quantidade, codigoUsuario, DateTime.Now);
        }

        public void IncluirResponsavelPickingApp(string responsavel, int codigoPedidoVenda, int codigoUsuario)
        {
            Executar(ConexaoEmpresa, "UPDATE pedido_venda SET ds_responsavel_picking = @p1 WHERE cd_pedido_venda = @p0", codigoPedidoVenda, responsavel);
        }

        /// <summary>
        /// Os pedidos aguardando transporte (liberados, fora de montagens de carga), faturados ou não, com o endereço do cliente,
        /// o peso bruto da nota e a restrição de caminhão do cliente.
        /// </summary>
        public DataTable PesquisaPedidosAguardandoTransporte(int faturado, int codigoTransportadora, int pageNumber, int pageSize, string ordem)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT pv.cd_pedido_venda, pv.dt_inclusao, pv.vlr_total, pv.cd_cliente, c.ds_razao_social AS ds_razao_social_cliente, e.ds_endereco AS ds_endereco_cliente, " +
                "e.ds_uf AS ds_uf_cliente, e.nr_cep, e.ds_cidade, IFNULL(pv.nr_peso_bruto_nf, 0) AS nr_peso_bruto, IFNULL(c.fg_restricao_caminhao, 0) AS fg_restricao_caminhao " +
                "FROM pedido_venda pv JOIN cliente c ON c.cd_cliente = pv.cd_cliente LEFT JOIN endereco e ON e.cd_endereco = pv.cd_endereco " +
                "WHERE pv.fg_liberado = 1 AND (pv.ind_status_pedido_venda = @p0) AND NOT EXISTS (SELECT 1 FROM montagem_carga_pedido mp WHERE mp.cd_pedido_venda = pv.cd_pedido_venda) " +
                "ORDER BY pv.cd_pedido_venda LIMIT @p1 OFFSET @p2",
                faturado == 1 ? (int)eStatusPedidoVenda.Faturado : (int)eStatusPedidoVenda.FaturadoLiberadoFaturamento, pageSize, (Math.Max(pageNumber, 1) - 1) * pageSize).Tables[0];
        }

        public void Excluir(int codigoPedido, int codigoUsuario)
        {
            Executar(ConexaoEmpresa, "DELETE FROM pedido_venda_produto WHERE cd_pedido_venda = @p0; DELETE FROM pedido_venda WHERE cd_pedido_venda = @p0", codigoPedido);
        }

        // o cliente e os produtos do pedido têm de estar cadastrados
        private void ConferirCadastros()
        {
            if (Consultar(ConexaoEmpresa, "SELECT 1 FROM cliente WHERE cd_cliente = @p0", CodigoCliente).Tables[0].Rows.Count == 0)
                throw new Exception($"Cliente não encontrado (código {CodigoCliente})");
            foreach (clsPedidoVendaProduto i in PedidoVendaProduto)
                if (Consultar(ConexaoEmpresa, "SELECT 1 FROM produto WHERE cd_produto = @p0", i.Produto.CodigoProduto).Tables[0].Rows.Count == 0)
                    throw new Exception($"Produto não encontrado (código {i.Produto.CodigoProduto})");
        }

        private object[] Valores()
        {
            return new object[]
            {
                CodigoCliente, Nulo(CodigoEnderecoCliente), Nulo(CodigoPessoa), Nulo(CodigoTelefone), Nulo(CodigoCondicaoFaturamento), Nulo(CodigoTipoDocumento),
                Nulo(CodigoExecutivoConta), Nulo(CodigoUsuario), Nulo(CodigoCentroCustoPdv), (int)Ecommerce, (int)StatusPedidoVenda, StatusPickingWMS, DataInclusao,
                DataEntrega == DateTime.MinValue ? null : (object)DataEntrega, Liberado, LiberadoComercial, LiberadoFinanceiro, Impresso, Feira, ValorTotal,
                ObservacaoComercial, OrdemCompra, CodigoPropostaFornecedor, Nulo(CodigoInventario), (int)Laudo, Nulo(QtdeVolumes), Nulo(QuantidadeNotaFiscal),
                Nulo(CodigoEmbalagem), Nulo(CodigoEspecieNotaFiscal), PesoBrutoNotaFiscal < 0 ? null : (object)PesoBrutoNotaFiscal
            };
        }

        private void GravarItens()
        {
            foreach (clsPedidoVendaProduto i in PedidoVendaProduto)
                Executar(ConexaoEmpresa,
                    "INSERT INTO pedido_venda_produto (cd_pedido_venda, cd_produto, cd_produto_kit, nr_quantidade, vlr_unitario, vlr_produto, vlr_adicional, " +
                    "nr_aliquota_icms, nr_perc_desconto, nr_perc_desconto_cliente, nr_perc_desconto_pedido, nr_perc_comissao, fg_brinde, ind_picking_wms, nr_quantidade_reserva_wms, " +
                    "nr_quantidade_pre_picking) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)",
                    CodigoPedidoVenda, i.Produto.CodigoProduto, Nulo(i.CodigoProdutoKit), i.Quantidade, i.ValorUnitario, i.ValorProduto, i.ValorAdicional,
                    i.AliquotaIcms, i.PercentualDesconto, i.PercentualDescontoCliente, i.PercentualDescontoPedido, i.PercentualComissao, i.Brinde,
                    i.StatusPickingWMS, i.QuantidadeReservadaPickingWMS, i.QuantidadePrePicking < 0 ? null : (object)i.QuantidadePrePicking);
        }

    }
}

namespace egestao.Negocio.Segmento.Terceirista
{
    public class clsPedidoVenda : egestao.Negocio.clsPedidoVenda
    {
    }

    public class clsPedidoVendaProduto : clsBase
    {
        public int CodigoPedidoVenda { get; set; } = int.MinValue;
        public clsProduto Produto { get; set; } = new clsProduto();
        public int CodigoProdutoKit { get; set; } = int.MinValue;
        public decimal Quantidade { get; set; }
        public decimal QuantidadePrePicking { get; set; } = -1;
        public decimal ValorUnitario { get; set; }
        public decimal ValorProduto { get; set; }
        public decimal ValorAdicional { get; set; }
        public decimal AliquotaIcms { get; set; } = -1;
        public decimal PercentualDesconto { get; set; } = -1;
        public decimal PercentualDescontoCliente { get; set; } = -1;
        public decimal PercentualDescontoPedido { get; set; } = -1;
        public decimal PercentualComissao { get; set; } = -1;
        public bool Brinde { get; set; }
        public int StatusPickingWMS { get; set; }
        public decimal QuantidadeReservadaPickingWMS { get; set; }
    }
}
