// Stand-in for the business layer's purchase order (egestao.Negocio.clsPedidoCompra): an entry order
// (Tipo 1) of products and raw materials for a customer's inventory; its products are received into
// the warehouse's receiving address (the first transitory WMS address) under the lot "OE<order code>".
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsPedidoCompra : clsBase
    {
        public int CodigoPedidoCompra { get; set; } = int.MinValue;
        public int Tipo { get; set; }
        public int CodigoCliente { get; set; } = int.MinValue;
        public int CodigoEndereco { get; set; } = int.MinValue;
        public int CodigoPessoa { get; set; } = int.MinValue;
        public int CodigoTelefone { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public DateTime Data { get; set; } = DateTime.MinValue;
        public int CodigoInventarioDestino { get; set; } = int.MinValue;
        public int CondicaoFaturamento { get; set; } = int.MinValue;
        public decimal ValorDolar { get; set; }
        public int TipoDolar { get; set; }
        public DataTable Produto { get; set; } = new DataTable();
        public DataTable MateriaPrima { get; set; } = new DataTable();
        public int UsuarioResponsavel { get; set; } = int.MinValue;

        /// <summary>Grava o pedido e seus itens; devolve o código do pedido.</summary>
        public int Inserir(int codigoUsuario)
        {
            CodigoPedidoCompra = Inserir(ConexaoEmpresa,
                "INSERT INTO pedido_compra (ind_tipo, cd_cliente, cd_endereco, cd_pessoa, cd_telefone, cd_conta_contabil, dt_pedido, cd_inventario_destino, " +
                "cd_condicao_faturamento, vlr_dolar, ind_tipo_dolar, cd_usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                Tipo, CodigoCliente, Nulo(CodigoEndereco), Nulo(CodigoPessoa), Nulo(CodigoTelefone), CodigoContaContabil, Data == DateTime.MinValue ? DateTime.Now : Data,
                CodigoInventarioDestino, CondicaoFaturamento, ValorDolar, TipoDolar, codigoUsuario);

            object recebimento = Consultar(ConexaoEmpresa, "SELECT MIN(cd_wms_endereco) FROM wms_endereco WHERE ind_tipo = 2").Tables[0].Rows[0][0];
            foreach (DataRow p in Produto.Rows)
            {
                int produto = Convert.ToInt32(p["cd_produto"]);
                decimal quantidade = Convert.ToDecimal(p["nr_quantidade"]);
                Executar(ConexaoEmpresa,
                    "INSERT INTO pedido_compra_produto (cd_pedido_compra, cd_produto, nr_quantidade, nr_quantidade_recebida, vlr_produto, cd_operacao_fiscal) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                    CodigoPedidoCompra, produto, quantidade, Tipo == 1 ? quantidade : 0m, p["vlr_produto_dolar"], Nulo(Convert.ToInt32(p["cd_operacao_fiscal"])));
                if (Tipo == 1)
                    Executar(ConexaoEmpresa,
                        "INSERT INTO wms_lancamento (cd_produto, nr_lote, cd_endereco_wms, cd_inventario, nr_quantidade, ind_qualidade, dt_lancamento, ds_tipo_movimentacao, cd_usuario) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, 1, @p5, 'RECEBIMENTO', @p6)",
                        produto, "OE" + CodigoPedidoCompra, recebimento, CodigoInventarioDestino, quantidade, DateTime.Now, codigoUsuario);
            }
            foreach (DataRow m in MateriaPrima.Rows)
                Executar(ConexaoEmpresa,
                    "INSERT INTO pedido_compra_materia_prima (cd_pedido_compra, cd_materia_prima, nr_quantidade, vlr_materia_prima, cd_operacao_fiscal) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    CodigoPedidoCompra, Convert.ToInt32(m["cd_materia_prima"]), Convert.ToDecimal(m["nr_quantidade"]), Coluna(m, "vlr_materia_prima_dolar"),
                    Nulo(Convert.ToInt32(m["cd_operacao_fiscal"])));
            return CodigoPedidoCompra;
        }

        private static object Coluna(DataRow linha, string nome) => linha.Table.Columns.Contains(nome) ? linha[nome] : null;
    }

    /// <summary>As operações fiscais (CFOP) da empresa.</summary>
    public class clsOperacaoFiscal : clsBase
    {
        public DataSet Pesquisar()
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_operacao_fiscal, ds_codigo_operacao_fiscal, ds_operacao_fiscal FROM operacao_fiscal ORDER BY cd_operacao_fiscal");
        }
    }
}
