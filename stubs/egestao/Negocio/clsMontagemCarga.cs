// Stand-in for the business layer's load assembly (egestao.Negocio.clsMontagemCarga): a load of
// sales orders on a carrier's truck (plate, driver, delivery date, weights and cubage).
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsMontagemCarga : clsBase
    {
        public int CodigoMontagem { get; set; } = int.MinValue;
        public DateTime DataInclusao { get; set; } = DateTime.MinValue;
        public DateTime DataEntrega { get; set; } = DateTime.MinValue;
        public int Transportadora { get; set; } = int.MinValue;
        public string Recebedor { get; set; }
        public string HoraChegada { get; set; }
        public string HoraSaida { get; set; }
        public string HoraTotal { get; set; }
        public decimal KmChegada { get; set; } = decimal.MinValue;
        public decimal KmRodado { get; set; } = decimal.MinValue;
        public decimal KmSaida { get; set; } = decimal.MinValue;
        public decimal PesoTotal { get; set; } = decimal.MinValue;
        public decimal CubagemTotal { get; set; } = decimal.MinValue;
        public int Situacao { get; set; }
        public string Placa { get; set; }
        public string Motorista { get; set; }
        public DataTable PedidoVenda { get; set; } = new DataTable();

        private const string Campos =
            "SELECT m.cd_montagem_carga, m.dt_inclusao, m.dt_entrega, m.ds_placa, m.nr_km_saida, m.nr_km_chegada, m.nr_km_rodado, m.ds_recebedor, m.nr_peso_total, " +
            "m.ds_motorista, m.ind_situacao, m.nr_hora_total, m.nr_cubagem_total, m.cd_transportadora, m.nr_hora_saida AS ds_hora_saida, m.nr_hora_chegada AS ds_hora_chegada " +
            "FROM montagem_carga m ";

        /// <summary>As montagens da situação (mais recentes primeiro) que atendem aos outros filtros informados (mínimos e vazios não filtram).</summary>
        public DataSet Pesquisar(int codigo, string motorista, string placa, DateTime entregaDe, DateTime entregaAte, DateTime inclusaoDe, DateTime inclusaoAte,
            int codigoTransportadora, int situacao, int codigoPedidoVenda, int pageCount, int pageNumber, string ordem)
        {
            return Consultar(ConexaoEmpresa, Campos +
                "WHERE (@p0 = @p10 OR m.cd_montagem_carga = @p0) AND (IFNULL(@p1, '') = '' OR m.ds_motorista LIKE '%' || @p1 || '%') AND (IFNULL(@p2, '') = '' OR m.ds_placa = @p2) " +
                "AND (@p3 = @p11 OR m.dt_entrega >= @p3) AND (@p4 = @p11 OR m.dt_entrega <= @p4) AND (@p5 = @p11 OR m.dt_inclusao >= @p5) " +
                "AND (@p6 = @p11 OR m.dt_inclusao < date(@p6, '+1 day')) AND (@p7 = @p10 OR m.cd_transportadora = @p7) AND m.ind_situacao = @p8 " +
                "AND (@p9 = @p10 OR EXISTS (SELECT 1 FROM montagem_carga_pedido mp WHERE mp.cd_montagem_carga = m.cd_montagem_carga AND mp.cd_pedido_venda = @p9)) " +
                "ORDER BY m.cd_montagem_carga DESC LIMIT @p12 OFFSET @p13",
                codigo, motorista, placa, entregaDe, entregaAte, inclusaoDe, inclusaoAte, codigoTransportadora, situacao, codigoPedidoVenda, int.MinValue, DateTime.MinValue,
                pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        /// <summary>Carrega a montagem e seus pedidos; sem montagem, CodigoMontagem fica int.MinValue.</summary>
        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(ConexaoEmpresa, Campos + "WHERE m.cd_montagem_carga = @p0;" +
                "SELECT cd_pedido_venda, fg_entregue, fg_reentrega, ds_informacao, nr_sequencia, nr_peso_bruto, cd_cliente, ds_endereco, ds_uf, ds_cliente, nr_cubagem, " +
                "ds_situacao, nr_localizacao_latitude, nr_localizacao_longitude FROM montagem_carga_pedido WHERE cd_montagem_carga = @p0 ORDER BY nr_sequencia, cd_pedido_venda", codigo);
            CodigoMontagem = int.MinValue;
            PedidoVenda = ds.Tables[1];
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow r = ds.Tables[0].Rows[0];
            CodigoMontagem = (int)r["cd_montagem_carga"];
            DataInclusao = (DateTime)r["dt_inclusao"];
            DataEntrega = (DateTime)r["dt_entrega"];
            Transportadora = (int)r["cd_transportadora"];
            Recebedor = r["ds_recebedor"] as string;
            HoraChegada = r["ds_hora_chegada"] as string;
            HoraSaida = r["ds_hora_saida"] as string;
            HoraTotal = r["nr_hora_total"] as string;
            KmChegada = Decimal(r["nr_km_chegada"]);
            KmRodado = Decimal(r["nr_km_rodado"]);
            KmSaida = Decimal(r["nr_km_saida"]);
            PesoTotal = Decimal(r["nr_peso_total"]);
            CubagemTotal = Decimal(r["nr_cubagem_total"]);
            Situacao = (int)r["ind_situacao"];
            Placa = r["ds_placa"] as string;
            Motorista = r["ds_motorista"] as string;
        }

        public void Inserir(int codigoUsuario)
        {
            CodigoMontagem = Inserir(ConexaoEmpresa,
                "INSERT INTO montagem_carga (dt_inclusao, dt_entrega, cd_transportadora, ds_recebedor, nr_hora_chegada, nr_hora_saida, nr_hora_total, nr_km_chegada, " +
                "nr_km_rodado, nr_km_saida, nr_peso_total, nr_cubagem_total, ind_situacao, ds_placa, ds_motorista, cd_usuario) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15)", Valores(DateTime.Now, codigoUsuario));
            GravarPedidos();
        }

        public void Alterar(int codigoUsuario)
        {
            object[] valores = Valores(DateTime.MinValue, codigoUsuario);
            Array.Resize(ref valores, valores.Length + 1);
            valores[valores.Length - 1] = CodigoMontagem;
            Executar(ConexaoEmpresa,
                "UPDATE montagem_carga SET dt_entrega = @p1, cd_transportadora = @p2, ds_recebedor = @p3, nr_hora_chegada = @p4, nr_hora_saida = @p5, nr_hora_total = @p6, " +
                "nr_km_chegada = @p7, nr_km_rodado = @p8, nr_km_saida = @p9, nr_peso_total = @p10, nr_cubagem_total = @p11, ind_situacao = @p12, ds_placa = @p13, " +
                "ds_motorista = @p14, cd_usuario = @p15 WHERE cd_montagem_carga = @p16", valores);
            Executar(ConexaoEmpresa, "DELETE FROM montagem_carga_pedido WHERE cd_montagem_carga = @p0", CodigoMontagem);
            GravarPedidos();
        }

        private object[] Valores(DateTime inclusao, int codigoUsuario)
        {
            return new object[]
            {
                inclusao, DataEntrega, Transportadora, Recebedor, HoraChegada, HoraSaida, HoraTotal, Nulo(KmChegada), Nulo(KmRodado), Nulo(KmSaida),
                Nulo(PesoTotal), Nulo(CubagemTotal), Situacao, Placa, Motorista, codigoUsuario
            };
        }

        private void GravarPedidos()
        {
            foreach (DataRow p in PedidoVenda.Rows)
                Executar(ConexaoEmpresa,
                    "INSERT INTO montagem_carga_pedido (cd_montagem_carga, cd_pedido_venda, fg_entregue, fg_reentrega, ds_informacao, nr_sequencia, nr_peso_bruto, cd_cliente, " +
                    "ds_endereco, ds_uf, ds_cliente, nr_cubagem, ds_situacao, nr_localizacao_latitude, nr_localizacao_longitude) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)",
                    CodigoMontagem, p["cd_pedido_venda"], Coluna(p, "fg_entregue"), Coluna(p, "fg_reentrega"), Coluna(p, "ds_informacao"), Coluna(p, "nr_sequencia"),
                    Coluna(p, "nr_peso_bruto"), Coluna(p, "cd_cliente"), Coluna(p, "ds_endereco"), Coluna(p, "ds_uf"), Coluna(p, "ds_cliente"), Coluna(p, "nr_cubagem"),
                    Coluna(p, "ds_situacao"), Coluna(p, "nr_localizacao_latitude"), Coluna(p, "nr_localizacao_longitude"));
        }

        private static object Coluna(DataRow linha, string nome) => linha.Table.Columns.Contains(nome) ? linha[nome] : null;
    }
}
