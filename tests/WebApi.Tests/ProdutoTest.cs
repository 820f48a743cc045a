/*
 * Tests the product and stock endpoints for company 1. The constructor, run by xUnit before each
 * test, creates ARZ-5 and DET-1, which the tests address as products 1 and 2. Produto builds a
 * valid product body that the other test classes also use for their own seeding, and Chamar
 * prefixes every path with api/. Extra state such as images, customer prices and stock movements
 * is written straight into the database with clsBase before the API is queried.
 */
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class ProdutoTest
    {
        private readonly string token;
        private readonly string conexao;

        public ProdutoTest()
        {
            new Contexto();
            token = Contexto.Token();
            conexao = WebApi.Helpers.Methods.GetConnectionStringEmpresa(1);
            Chamar("Produto/InserirProduto?cdEmpresa=1", Produto("ARZ-5", "Arroz tipo 1 5kg", 24.90m));
            Chamar("Produto/InserirProduto?cdEmpresa=1", Produto("DET-1", "Detergente neutro 500ml", 2.49m));
        }

        /// <summary>
        /// Public and static so other test classes can seed products; the bar code is built from
        /// the product code, and the remaining fields are fixed values.
        /// </summary>
        public static JObject Produto(string codigo, string nome, decimal preco)
        {
            return JObject.FromObject(new
            {
                NrCodigo = codigo, Nome = nome, CodigoBarras = "789" + codigo, PrecoVenda = preco, CdUnidadeMedida = 1, PesoLiquido = 1m, PesoBruto = 1.1m,
                EstoqueMinimo = 10m, CdIcmsOrigem = 0, CdNcm = 10063021, CdUsuario = 1
            });
        }

        private JObject Chamar(string caminho, object corpo = null, HttpMethod metodo = null)
        {
            return Contexto.Chamar(metodo ?? HttpMethod.Post, "api/" + caminho, corpo, token);
        }

        /// <summary>
        /// filtroUri is appended right after cdCliente=, so an empty string sends no client and
        /// "1&amp;buscaApp=true" sends client 1 plus the app flag.
        /// </summary>
        private JToken Pagina(string filtroUri, object corpo)
        {
            return Chamar("Produto/BuscarProdutosPaginado?cdEmpresa=1&pageNumber=1&pageCount=10&cdCliente=" + filtroUri, corpo)["Data"];
        }

        [Fact]
        public void InserirEBuscarProduto()
        {
            // An image row not flagged for the app, with two image columns filled.
            clsBase.Executar(conexao, "INSERT INTO produto_imagem (nr_codigo_produto, fg_aplicativo, ds_imagem_1, ds_imagem_2) VALUES ('ARZ-5', 0, 'frente.jpg', 'verso.jpg')");

            var p = Chamar("Produto/BuscarProduto?cdEmpresa=1&nrCdProduto=ARZ-5")["Data"];
            Assert.Equal("Arroz tipo 1 5kg", (string)p["Nome"]);
            Assert.Equal("UN", (string)p["UnidadeMedida"]);
            // Both filled image columns come back, in column order.
            Assert.Equal(new[] { "frente.jpg", "verso.jpg" }, p["Imagens"].Select(i => (string)i));
            // An unknown code gives a null Data rather than an error.
            Assert.Null(Chamar("Produto/BuscarProduto?cdEmpresa=1&nrCdProduto=NADA")["Data"]);
        }

        [Fact]
        public void Inserir_CorpoInvalido()
        {
            var p = Produto("X-1", "X", 1m);
            // 9 is one past the allowed range of 0 to 8.
            p["CdIcmsOrigem"] = 9;

            Assert.Equal("O campo 'CdIcmsOrigem' deve possuir um valor de 0 até 8", (string)Chamar("Produto/InserirProduto?cdEmpresa=1", p)["Message"]);
        }

        [Fact]
        public void BuscarProdutosPaginado_FiltrosImagensDoAppEPrecoDoCliente()
        {
            // Only ARZ-5 is flagged for the app and given an app image; the tabela_preco row gives
            // client type 2 a price of 22.50 for it.
            clsBase.Executar(conexao, "INSERT INTO produto_imagem (nr_codigo_produto, fg_aplicativo, ds_imagem_1) VALUES ('ARZ-5', 1, 'app.png'); UPDATE produto SET fg_aplicativo = 1 WHERE cd_produto = 1;" +
                "INSERT INTO tabela_preco (cd_tipo_cliente, cd_produto, vlr_preco) VALUES (2, 1, 22.50)");

            // An empty filter returns both products; a Nome filter narrows the result to the
            // detergent.
            Assert.Equal(2, Pagina("", new { }).Count());
            Assert.Equal("DET-1", (string)Pagina("", new { Nome = "Detergente" }).Single()["NrCodigo"]);
            // With client 1 and buscaApp, only the app product is returned. It carries its app
            // image and is priced from the type 2 row (22.50, not 24.90), which expects client 1
            // to be of type 2.
            var app = Pagina("1&buscaApp=true", new { }).Single();
            Assert.Equal(22.50m, (decimal)app["PrecoVenda"]);
            Assert.Equal("app.png", (string)app["Imagens"].Single());
        }

        [Fact]
        public void AlterarProduto_GravaAMudanca()
        {
            var p = Produto("DET-1", "Detergente neutro 500ml", 2.79m);
            // CdProduto selects the product to change; the new price 2.79 is then read back by
            // code.
            p["CdProduto"] = 2;

            Assert.True((bool)Chamar("Produto/AlterarProduto?cdEmpresa=1", p, HttpMethod.Put)["Status"]);
            Assert.Equal(2.79m, (decimal)Chamar("Produto/BuscarProduto?cdEmpresa=1&nrCdProduto=DET-1")["Data"]["PrecoVenda"]);
        }

        [Fact]
        public void RelatorioEstoqueLiquido_DosLancamentosEPedidos()
        {
            var antes = Chamar("Estoque/relatorioEstoqueLiquido?cdEmpresa=1", new { Produto = new { CdProduto = 1 } })["Relatorio"].Single();
            // No stock movements exist yet, so the current quantity is 0.
            Assert.Equal(0, (int)antes["QuantidadeAtual"]);

            // Three movements (100 and -30 in lot L1 with quality 1, 20 in lot L2 with quality 2),
            // two orders (status 1 with 15 units, status 4 with 40) and a purchase line of 200
            // with 50 received.
            clsBase.Executar(conexao, "INSERT INTO wms_lancamento (cd_produto, nr_lote, cd_inventario, nr_quantidade, ind_qualidade, dt_lancamento) VALUES " +
                "(1, 'L1', 1, 100, 1, '2026-12-10'), (1, 'L2', 1, 20, 2, '2026-12-11'), (1, 'L1', 1, -30, 1, '2026-12-12');" +
                "INSERT INTO pedido_venda (cd_pedido_venda, cd_cliente, ind_status_pedido_venda, dt_inclusao) VALUES (1, 1, 1, '2026-12-12'), (2, 1, 4, '2026-12-01');" +
                "INSERT INTO pedido_venda_produto (cd_pedido_venda, cd_produto, nr_quantidade) VALUES (1, 1, 15), (2, 1, 40);" +
                "INSERT INTO pedido_compra_produto (cd_pedido_compra, cd_produto, nr_quantidade, nr_quantidade_recebida) VALUES (1, 1, 200, 50)");

            var r = Chamar("Estoque/relatorioEstoqueLiquido?cdEmpresa=1", new { Produto = new { CdProduto = 1 } })["Relatorio"].Single();
            // Current is 100 + 20 - 30 = 90; quality 1 gives 100 - 30 = 70 released and quality 2
            // gives 20 retained. The carteira counts only the status 1 order, 15, leaving out the
            // 40; net stock is 90 - 15 = 75, and purchase quantity still due is 200 - 50 = 150.
            Assert.Equal(new[] { 90, 70, 20, 15, 75, 150 }, new[] { "QuantidadeAtual", "QuantidadeLiberadaQualidade", "QuantidadeRetidaQualidade",
                "EstoqueCarteira", "EstoqueLiquido", "QuantidadePedidoCompra" }.Select(c => (int)r[c]));
            // Every movement belongs to inventory 1, so filtering by inventory 2 gives 0.
            Assert.Equal(0, (int)Chamar("Estoque/relatorioEstoqueLiquido?cdEmpresa=1", new { Produto = new { CdProduto = 1 }, Inventario = new { CdInventario = 2 } })["Relatorio"][0]["QuantidadeAtual"]);
        }
    }
}
