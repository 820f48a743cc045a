/*
 * Integration tests of the warehouse (WMS) endpoints. The constructor inserts product ARZ-5 with
 * its dimensions and posts an entry order that receives 100 units; each test then moves or
 * reserves that stock and checks balances through Saldo. Chamar sends every call with the token
 * from Contexto.Token and uses POST unless told otherwise. OrdemEntrada and Transferencia build
 * request bodies for product 1, and Transferencia fixes lot OE1, the lot that VerificaLote finds
 * holding the received 100 units. xUnit creates a new instance per test, so the setup repeats
 * before each test.
 */
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class WmsTest
    {
        private readonly string token;
        private readonly string conexao;

        /// <summary>
        /// The receipt is asserted here, with the full reply as the failure message, so a failed
        /// setup surfaces directly instead of as a wrong balance later.
        /// </summary>
        public WmsTest()
        {
            new Contexto();
            token = Contexto.Token();
            conexao = WebApi.Helpers.Methods.GetConnectionStringEmpresa(1);
            var arroz = ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m);
            // Cubagem gives the product's height, width and length before it is inserted.
            arroz["Cubagem"] = JObject.FromObject(new { Altura = 0.3m, Largura = 0.2m, Comprimento = 0.1m });
            Chamar("api/Produto/InserirProduto?cdEmpresa=1", arroz);
            var r = Chamar("api/Recebimento/EnviarRecebimento?cdempresa=1", OrdemEntrada(inventario: 2));
            Assert.True((bool)r["Status"], r.ToString());
        }

        /// <summary>
        /// metodo defaults to POST, which is why even query endpoints such as
        /// consultarSaldoEndereco are called with a body.
        /// </summary>
        private JObject Chamar(string caminho, object corpo = null, HttpMethod metodo = null)
        {
            return Contexto.Chamar(metodo ?? HttpMethod.Post, caminho, corpo, token);
        }

        /// <summary>
        /// Entry order for 100 units of product 1 at 20 each. The inventario argument selects the
        /// inventory: the tests show that 2 is accepted and 1 is rejected.
        /// </summary>
        private static object OrdemEntrada(int inventario)
        {
            return new
            {
                ContaContabil = new { CdContaContabil = 3 }, PrazoFaturamento = new { CdCondicaoFaturamento = 2 }, Cliente = new { CdCliente = 1 },
                Inventario = new { CdInventario = inventario }, DtPedido = "2026-12-13", CdUsuario = 1, MateriasPrimas = new object[0],
                Produtos = new[] { new { CdProduto = 1, Quantidade = 100m, ValorUnitario = 20m, DtPrevisaoEntrega = "2026-12-20" } }
            };
        }

        /// <summary>
        /// Movement body for lot OE1 of product 1 between two address codes. It is reused for plain
        /// transfers, for picking and for closing the picking.
        /// </summary>
        private static object Transferencia(string de, string para, int quantidade)
        {
            return new { CdProduto = 1, NrProduto = "ARZ-5", Lote = "OE1", Quantidade = quantidade, EnderecoOrigem = new { NrEndereco = de }, EnderecoDestino = new { NrEndereco = para }, Usuario = 1 };
        }

        /// <summary>
        /// Sums Quantidade over the rows returned for one WMS address code. Only the page requested
        /// with pageCount 10 and pageNumber 1 is summed.
        /// </summary>
        private decimal Saldo(int endereco)
        {
            var enderecos = Chamar("api/wms/consultarSaldoEndereco?cdEmpresa=1&pageCount=10&pageNumber=1", new { Endereco = new { CdEnderecoWMS = endereco } })["Enderecos"];
            return enderecos.Sum(e => (decimal)e["Quantidade"]);
        }

        [Fact]
        public void Recebimento_EntraNoEnderecoDeRecebimento()
        {
            // After setup, address 1 holds all 100 received units, and the receiving address
            // R.00.0 can be looked up by its number.
            Assert.Equal(100m, Saldo(1));
            Assert.Equal("Endereço encontrado!", (string)Chamar("api/wms/consultarEndereco?cdEmpresa=1", new { NrEndereco = "R.00.0" })["Message"]);
            // Adding Movel and Transitorio set to false makes the same address not found, so these
            // flags narrow the search.
            Assert.Equal("Endereço não encontrado!", (string)Chamar("api/wms/consultarEndereco?cdEmpresa=1", new { NrEndereco = "R.00.0", Movel = false, Transitorio = false })["Message"]);
            Assert.Equal("R.00.0", (string)Chamar("api/wms/consultarEnderecosProduto?cdEmpresa=1&pageCount=10&pageNumber=1", new { Endereco = new { NrEndereco = "R.00.0" } })["Grupos"].Single()["NrEndereco"]);
            var movimento = Chamar("api/wms/consultarMovimentacoes?cdEmpresa=1&pageCount=10&pageNumber=1", new { Produto = new { CdProduto = 1 } })["Lancamentos"].Single();
            Assert.Equal("RECEBIMENTO", (string)movimento["TipoMovimentacao"]);
            // Inventory 1 is rejected because its type does not fit an entry order.
            Assert.StartsWith("Um erro ocorreu durante o cadastro da ordem de entrada - O inventário informado deve ser do tipo",
                (string)Chamar("api/Recebimento/EnviarRecebimento?cdempresa=1", OrdemEntrada(inventario: 1))["Message"]);
            // A null MateriasPrimas list is accepted just like the empty array that OrdemEntrada
            // sends.
            var semMateriasPrimas = JObject.FromObject(OrdemEntrada(inventario: 2));
            semMateriasPrimas["MateriasPrimas"] = null;
            Assert.True((bool)Chamar("api/Recebimento/EnviarRecebimento?cdempresa=1", semMateriasPrimas)["Status"]);
        }

        [Fact]
        public void Transferencia_MoveOSaldoENaoPassaDele()
        {
            // Moving 60 of the 100 units from R.00.0 to A.01.1 leaves 40 at address 1 and 60 at
            // address 2.
            Assert.True((bool)Chamar("api/wms/transferencia?cdEmpresa=1", Transferencia("R.00.0", "A.01.1", 60))["Status"]);

            Assert.Equal(40m, Saldo(1));
            Assert.Equal(60m, Saldo(2));
            // A request for 41 exceeds the 40 left at the origin, so the transfer is refused.
            Assert.False((bool)Chamar("api/wms/transferencia?cdEmpresa=1", Transferencia("R.00.0", "A.01.1", 41))["Status"]);
            // A move whose origin and destination are the same address is refused by the movement
            // rules.
            Assert.EndsWith("verifique as regras de movimentações!", (string)Chamar("api/wms/transferencia?cdEmpresa=1", Transferencia("A.01.1", "A.01.1", 1))["Message"]);
            var grupos = Chamar("api/wms/consultarEnderecosProduto?cdEmpresa=1&pageCount=10&pageNumber=1", new { Produto = new { NrCodigo = "ARZ-5" } })["Grupos"];
            // Both addresses that now hold ARZ-5 are listed, in the order asserted here.
            Assert.Equal(new[] { "A.01.1", "R.00.0" }, grupos.Select(g => (string)g["NrEndereco"]));
        }

        [Fact]
        public void Picking_ReservaSeparaEEncerra()
        {
            var pedido = JObject.FromObject(new
            {
                Cliente = new { CdCliente = 1, Enderecos = new[] { new { CdEndereco = 1 } } }, CondicaoFaturamento = new { CdCondicaoFaturamento = 2 },
                ExecutivoConta = new { CdExecutivoConta = 1 }, DataEntrega = "2026-12-20", IndStatus = 1, Usuario = 1,
                Produtos = new[] { new { CdProduto = 1, NrCodigo = "ARZ-5", Quantidade = 10m, ValorUnitario = 24.90m } }
            });
            int codigo = (int)Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", pedido)["cdPedido"];

            // Ten units are reserved in two steps: 6 picked from R.00.0 into P.00.0, and 4 picked
            // by lot without an address.
            Assert.True((bool)Chamar($"api/wms/picking?cdEmpresa=1&CodigoPedidoVenda={codigo}&codigoProdutoKit=1", Transferencia("R.00.0", "P.00.0", 6))["Status"]);
            Assert.True((bool)Chamar($"api/wms/pickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda={codigo}&codigoProdutoKit=1", new { CdProduto = 1, Lote = "OE1", Quantidade = 4m, Usuario = 1 })["Status"]);
            var item = clsBase.Consultar(conexao, "SELECT nr_quantidade_reserva_wms, ind_picking_wms FROM pedido_venda_produto WHERE cd_pedido_venda = @p0", codigo).Tables[0].Rows[0];
            // The order item shows a reserve of 6 + 4 = 10 and ind_picking_wms equal to 2. The 0
            // format drops the decimal places.
            Assert.Equal("10 2", $"{System.Convert.ToDecimal(item[0]):0} {item[1]}");
            Assert.True((bool)Chamar($"api/wms/atualizaDadosPickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda={codigo}", new { Responsavel = "Carlos", QuantidadeEmbalagens = 3, PesoBruto = 12.5m, Usuario = 1 })["Status"]);
            // Updating picking data without Responsavel is rejected with a message.
            Assert.Equal("Favor informar o responsável para continuar.", (string)Chamar($"api/wms/atualizaDadosPickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda={codigo}", new { Usuario = 1 })["Message"]);

            // Closing moves the 6 picked units from P.00.0 to E.00.0. Then 100 - 6 = 94 units are
            // split between addresses 1 and 4, address 5 holds the 6, and the order's picking
            // status becomes 3.
            Assert.True((bool)Chamar($"api/wms/Encerramentopicking?cdEmpresa=1&CodigoPedidoVenda={codigo}", Transferencia("P.00.0", "E.00.0", 6))["Status"]);
            Assert.Equal(94m, Saldo(1) + Saldo(4));
            Assert.Equal(6m, Saldo(5));
            Assert.Equal(3, clsBase.Consultar(conexao, "SELECT ind_status_picking_wms FROM pedido_venda WHERE cd_pedido_venda = @p0", codigo).Tables[0].Rows[0][0]);
        }

        [Fact]
        public void VerificaLote_EncontradoAusenteOuVazio()
        {
            // Lot OE1 reports the 100 units received in setup, while an unknown lot returns a
            // message instead of data.
            var achado = Chamar("api/wms/VerificaLotePickingSemEndereco?cdEmpresa=1&Lote=OE1&codigoProdutoKit=1");
            Assert.Equal(100m, (decimal)achado["Picking"]["Quantidade"]);
            Assert.Equal("Este lote não foi encontrado no estoque. Favor verificar.", (string)Chamar("api/wms/VerificaLotePickingSemEndereco?cdEmpresa=1&Lote=XX9&codigoProdutoKit=1")["Message"]);
            // A body without Lote is rejected with a message asking for the lot and the quantity.
            Assert.Equal("Falha na realização do Picking. Informe o Lote e a Quantidade.",
                (string)Chamar("api/wms/pickingSemEndereco?cdEmpresa=1&CodigoPedidoVenda=1&codigoProdutoKit=1", new { CdProduto = 1, Quantidade = 1m, Usuario = 1 })["Message"]);
        }

        [Fact]
        public void EnviarXML_DoRecebimento()
        {
            string nfe = "<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\"><infNFe versao=\"4.00\" Id=\"NFe35261211444777000161550010000055551000055555\"><ide><nNF>5555</nNF>" +
                "<serie>1</serie><dhEmi>2026-12-12T09:00:00-03:00</dhEmi></ide><emit><CNPJ>11444777000161</CNPJ></emit><total><ICMSTot><vNF>2000.00</vNF></ICMSTot></total></infNFe></NFe>";

            // A well-formed NF-e is stored and its code is returned in cdNotaSaida. Content that
            // is not XML returns an error message instead.
            Assert.Equal(1, (int)Chamar("api/Recebimento/EnviarXML?cdempresa=1", new { NfXML = nfe })["cdNotaSaida"]);
            Assert.StartsWith("Um erro ocorreu durante o envio da nota fiscal", (string)Chamar("api/Recebimento/EnviarXML?cdempresa=1", new { NfXML = "nada" })["Message"]);
        }
    }
}
