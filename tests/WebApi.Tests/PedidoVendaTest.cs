/*
 * Covers the sales-order API: insert, read, list, change, delete, status, price tables, invoice
 * XML, label upload and webhooks. The constructor, run by xUnit before each test, creates ARZ-5
 * and DET-1, which the orders reference as products 1 and 2. Pedido builds the default order,
 * whose two items carry a percentage discount and a per-unit value discount. Inserir posts an
 * order and asserts success before returning its code, so tests can chain Consultar on it. Some
 * tests then change rows directly through clsBase to reach statuses other than the one an order is
 * inserted with.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class PedidoVendaTest
    {
        /// <summary>
        /// Field initializer, so it runs before the constructor body; its Pasta is where the label
        /// files are looked up.
        /// </summary>
        private readonly Contexto contexto = new Contexto();
        private readonly string token;
        private readonly string conexao;

        public PedidoVendaTest()
        {
            token = Contexto.Token();
            // Connection string for company 1, used for direct SQL setup and checks.
            conexao = WebApi.Helpers.Methods.GetConnectionStringEmpresa(1);
            Chamar("Api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m));
            Chamar("Api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("DET-1", "Detergente", 2.50m));
        }

        /// <summary>
        /// quantidadeArroz changes only the rice line; the detergent line stays 24 units at 2.50.
        /// Item 1 uses Desconto, a percentage, and item 2 uses DescontoValor, taken off per unit,
        /// so both discount paths are exercised.
        /// </summary>
        private static JObject Pedido(int quantidadeArroz = 10)
        {
            return JObject.FromObject(new
            {
                Cliente = new { CdCliente = 1, Enderecos = new[] { new { CdEndereco = 1, Pessoas = new[] { new { CdPessoa = 1, Contatos = new[] { new { CdContato = 1 } } } } } } },
                CondicaoFaturamento = new { CdCondicaoFaturamento = 2 },
                ExecutivoConta = new { CdExecutivoConta = 1 },
                DataEntrega = "2026-12-20",
                IndStatus = 1,
                Usuario = 1,
                OrdemCompra = "OC-77",
                Produtos = new object[]
                {
                    new { CdProduto = 1, NrCodigo = "ARZ-5", Quantidade = quantidadeArroz, ValorUnitario = 24.90m, Desconto = 10m },
                    new { CdProduto = 2, NrCodigo = "DET-1", Quantidade = 24, ValorUnitario = 2.50m, DescontoValor = 0.25m }
                }
            });
        }

        private JObject Chamar(string caminho, object corpo = null, HttpMethod metodo = null)
        {
            return Contexto.Chamar(metodo ?? HttpMethod.Post, caminho, corpo, token);
        }

        /// <summary>
        /// Asserts Status is true, printing the whole response on failure, before reading cdPedido,
        /// so a failed insert stops the test with its reason.
        /// </summary>
        private int Inserir(JObject pedido = null)
        {
            var r = Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", pedido ?? Pedido());
            Assert.True((bool)r["Status"], r.ToString());
            return (int)r["cdPedido"];
        }

        /// <summary>
        /// Returns only the pedido node of the response.
        /// </summary>
        private JToken Consultar(int codigo)
        {
            return Chamar($"Api/Venda/consultarPedidoVenda?cdEmpresa=1&cdPedidoVenda={codigo}", null, HttpMethod.Get)["pedido"];
        }

        [Fact]
        public void Inserir_ComOsTotaisEDescontosDosItens()
        {
            var pedido = Consultar(Inserir());

            // Rice 10 x 24.90 = 249.00 less 10% = 224.10; detergent 24 x 2.50 = 60.00 less 24 x
            // 0.25 = 54.00; total 278.10.
            Assert.Equal(278.10m, (decimal)pedido["ValorTotal"]);
            Assert.Equal(new[] { 224.10m, 54.00m }, pedido["Produtos"].Select(p => (decimal)p["ValorTotalComDesconto"]));
            // The value discount is reported back as a percentage: 6.00 off 60.00 is 10.
            Assert.Equal(10m, (decimal)pedido["Produtos"][1]["Desconto"]);
            // An item without NrCodigo must still insert, found by CdProduto alone.
            var soCodigo = Pedido();
            ((JObject)soCodigo["Produtos"][0]).Remove("NrCodigo");
            Inserir(soCodigo);
        }

        [Fact]
        public void Inserir_ClienteOuProdutoDesconhecidoOuSemItens()
        {
            var semCliente = Pedido();
            // Code 99 is not seeded as a client or as a product, so both inserts return Status
            // false; an empty item list fails validation with a Message instead.
            semCliente["Cliente"]["CdCliente"] = 99;
            var semProduto = Pedido();
            semProduto["Produtos"][0]["CdProduto"] = 99;
            var semItens = Pedido();
            semItens["Produtos"] = new JArray();

            Assert.False((bool)Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", semCliente)["Status"]);
            Assert.False((bool)Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", semProduto)["Status"]);
            Assert.Equal("O campo Produtos deve ter ao menos um item", (string)Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", semItens)["Message"]);
        }

        [Fact]
        public void ConsultarPedidoVenda_ComClienteEnderecoETelefone()
        {
            var pedido = Consultar(Inserir());

            Assert.Equal("Mercado Bom Preço Ltda", (string)pedido["Cliente"]["RazaoSocial"]);
            Assert.Equal("33221100", (string)pedido["Cliente"]["Enderecos"][0]["Pessoas"][0]["Contatos"][0]["Telefone"]);
            Assert.Equal("Paula Vendas", (string)pedido["ExecutivoConta"]["Nome"]);
            // Order 77 is never created, so the status lookup reports not found.
            Assert.Equal("Pedido de venda não encontrado", (string)Chamar("Api/Venda/StatusPedidoVenda?cdEmpresa=1&cdPedidoVenda=77", null, HttpMethod.Get)["Message"]);
        }

        [Fact]
        public void ConsultarPedidos_PaginadoEExpedicao()
        {
            Inserir();
            int liberado = Inserir();
            // Only the second order is released and set to status 3, which the expedition list
            // filters on.
            clsBase.Executar(conexao, "UPDATE pedido_venda SET fg_liberado = 1, ind_status_pedido_venda = 3 WHERE cd_pedido_venda = @p0", liberado);

            // IndStatus 99 returns both orders, so it does not narrow the list to one status.
            var todos = Chamar("Api/Venda/consultarPedidosVenda?cdEmpresa=1&pageCount=10&pageNumber=1", new { IndStatus = 99, DataEntrega = "2026-12-20", Usuario = 1 })["pedidosVenda"];
            Assert.Equal(2, todos.Count());
            Assert.Equal("Bom Preço", (string)todos[0]["Cliente"]["NomeFantasia"]);
            // cdPedidoVenda is left empty, so no single order is requested, and only the released
            // order comes back.
            var expedicao = Chamar("Api/Venda/consultarPedidosExpedicao?cdEmpresa=1&pageCount=10&pageNumber=1&cdPedidoVenda=")["pedidosVenda"];
            Assert.Equal(liberado, (int)expedicao.Single()["CdPedidoVenda"]);
        }

        [Fact]
        public void AlterarEExcluirPedido()
        {
            int codigo = Inserir();
            // Rice cut to 5 units: 5 x 24.90 = 124.50 less 10% = 112.05, plus the unchanged 54.00
            // gives 166.05.
            var alterado = Pedido(quantidadeArroz: 5);
            alterado["CdPedidoVenda"] = codigo;

            Assert.True((bool)Chamar("Api/Venda/alterarPedidoVenda?cdEmpresa=1", alterado)["Status"]);
            Assert.Equal(166.05m, (decimal)Consultar(codigo)["ValorTotal"]);
            Assert.True((bool)Chamar($"Api/Venda/ExcluirPedido?cdEmpresa=1&cdPedidoVenda={codigo}&cdUsuario=1", null, HttpMethod.Delete)["Status"]);
        }

        [Fact]
        public void StatusPedidoVenda_EExclusaoSoDeAguardandoOuRetornado()
        {
            int codigo = Inserir();
            // Status 2 is set directly because inserts here use status 1.
            clsBase.Executar(conexao, "UPDATE pedido_venda SET ind_status_pedido_venda = 2 WHERE cd_pedido_venda = @p0", codigo);

            var status = Chamar($"Api/Venda/StatusPedidoVenda?cdEmpresa=1&cdPedidoVenda={codigo}", null, HttpMethod.Get)["StatusPedido"];
            Assert.Equal("Aprovado", (string)status["DescricaoStatus"]);
            // An order in status 2 is refused by ExcluirPedido.
            Assert.False((bool)Chamar($"Api/Venda/ExcluirPedido?cdEmpresa=1&cdPedidoVenda={codigo}&cdUsuario=1", null, HttpMethod.Delete)["Status"]);
        }

        [Fact]
        public void IndicadorExecutivoConta_ContaOsPedidosDoMes()
        {
            string caminho = "Api/Venda/consultarIndicadorExecutivoConta?cdEmpresa=1&cdExecutivoConta=1";
            // Zero before any insert in this test; after one insert the count is 1 and the value
            // is the default order total, 278.10.
            Assert.Equal(0, (int)Chamar(caminho, null, HttpMethod.Get)["indicadoresExecutivoConta"][0]["PedidosNovosMesAtual"]);

            Inserir();
            var indicador = Chamar(caminho, null, HttpMethod.Get)["indicadoresExecutivoConta"][0];
            Assert.Equal(1, (int)indicador["PedidosNovosMesAtual"]);
            Assert.Equal(278.10m, (decimal)indicador["ValorPedidosNovosMesAtual"]);
        }

        [Fact]
        public void TabelaPrecos_DoTipoDeCliente()
        {
            // Two rows for client type 2 and one for type 1; only the type 2 rows are searched
            // below.
            clsBase.Executar(conexao, "INSERT INTO tabela_preco (cd_tipo_cliente, cd_produto, vlr_preco) VALUES (2, 1, 22.50), (2, 2, 2.29), (1, 1, 24.90)");

            // The Nome filter matches only the detergent, so the single row is DET-1 at its type 2
            // price 2.29.
            var tabela = Chamar("Api/Venda/consultarTabelaPrecos?cdEmpresa=1&cdTipoCliente=2", new { Nome = "Deterg" })["tabelaPreco"];
            Assert.Equal(2.29m, (decimal)tabela.Single()["PrecoTabela"]);
            Assert.Equal("DET-1", (string)tabela.Single()["Produto"]["NrCodigo"]);
        }

        [Fact]
        public void EnviarXML_GravaANotaEFaturaOPedido()
        {
            int codigo = Inserir();
            // The stored total comes from vNF (230.50), not from vProd (224.10), as the assertion
            // below shows.
            string xml = "<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\"><NFe><infNFe versao=\"4.00\" Id=\"NFe35261211222333000181550010000012341000012345\">" +
                "<ide><nNF>1234</nNF><serie>1</serie><dhEmi>2026-12-13T10:00:00-03:00</dhEmi></ide><emit><CNPJ>11222333000181</CNPJ></emit><dest><CPF>52998224725</CPF></dest>" +
                "<det nItem=\"1\"><prod><cProd>ARZ-5</cProd><xProd>Arroz</xProd><qCom>10.0000</qCom><vUnCom>22.4100</vUnCom><vProd>224.10</vProd></prod></det>" +
                "<total><ICMSTot><vProd>224.10</vProd><vNF>230.50</vNF></ICMSTot></total></infNFe></NFe></nfeProc>";

            var r = Chamar($"Api/Venda/EnviarXML?cdEmpresa=1&cdPedidoVenda={codigo}", new { NfXML = xml });
            Assert.True((bool)r["Status"], r.ToString());
            // Joins the note to its item rows; the first row carries the header fields and the
            // item quantity.
            var nota = clsBase.Consultar(conexao, "SELECT n.nr_nota_fiscal, n.nr_serie, n.dt_emissao, n.nr_documento_destinatario, n.vlr_total, i.nr_quantidade " +
                "FROM nota_fiscal n JOIN nota_fiscal_item i ON i.cd_nota_fiscal = n.cd_nota_fiscal").Tables[0].Rows[0];
            // Values are formatted before comparing so the check does not depend on column types
            // or the current culture. The emission time must equal the clock time written in
            // dhEmi, not shifted from its -03:00 offset.
            Assert.Equal("1234 1 2026-12-13 10:00 52998224725 230.50 10", string.Join(" ", nota[0], nota[1], ((DateTime)nota[2]).ToString("yyyy-MM-dd HH:mm"), nota[3],
                ((decimal)nota[4]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), Convert.ToDecimal(nota[5]).ToString("0")));
            // A successful upload moves the order to the Faturado status.
            Assert.Equal("Faturado", (string)Chamar($"Api/Venda/StatusPedidoVenda?cdEmpresa=1&cdPedidoVenda={codigo}", null, HttpMethod.Get)["StatusPedido"]["DescricaoStatus"]);
            // Malformed XML yields a Message beginning with this text; only the prefix is checked.
            Assert.StartsWith("Um erro ocorreu durante o envio da nota fiscal", (string)Chamar($"Api/Venda/EnviarXML?cdEmpresa=1&cdPedidoVenda={codigo}", new { NfXML = "<NFe><quebrado" })["Message"]);
        }

        [Fact]
        public void EnviarEtiqueta_SalvaOArquivoComExtensaoValida()
        {
            int codigo = Inserir();
            // Index 4 of the extension list is zpl; ExtensaoArquivo 1, used below, produces png
            // files, as the file pattern checks.
            Assert.Equal("zpl", (string)Chamar("Api/Venda/ExtensoesEtiqueta", null, HttpMethod.Get)["Extensoes"][4]["Extensao"]);

            var r = Chamar("Api/Venda/EnviarEtiqueta?cdEmpresa=1", new { CdPedidoVenda = codigo, ExtensaoArquivo = 1, EtiquetaBase64 = Convert.ToBase64String(new byte[] { 1, 2, 3 }) });
            Assert.True((bool)r["Status"], r.ToString());
            // Label files start with the order code and an underscore, so the pattern matches any
            // label for this order.
            Assert.Single(Directory.GetFiles(Path.Combine(contexto.Pasta, "EMPRESAS", "EMPRESA", "ETIQUETAS"), $"{codigo}_*.png"));
            // uma nova etiqueta que não pode ser gravada deixa a anterior
            Assert.False((bool)Chamar("Api/Venda/EnviarEtiqueta?cdEmpresa=1", new { CdPedidoVenda = codigo, ExtensaoArquivo = 1, EtiquetaBase64 = "não é base64" })["Status"]);
            Assert.Single(Directory.GetFiles(Path.Combine(contexto.Pasta, "EMPRESAS", "EMPRESA", "ETIQUETAS"), $"{codigo}_*.png"));
            // An extension code outside the list is answered with a validation Message.
            Assert.Equal("O valor do campo ExtensaoArquivo é inválido",
                (string)Chamar("Api/Venda/EnviarEtiqueta?cdEmpresa=1", new { CdPedidoVenda = codigo, ExtensaoArquivo = 9, EtiquetaBase64 = "AQID" })["Message"]);
        }

        [Fact]
        public void Webhooks_EntregamOEventoOuInformamAFalha()
        {
            int codigo = Inserir();
            // Local listener in place of the client's API; the webhook calls in the try block are
            // sent to it.
            var ouvinte = new HttpListener();
            ouvinte.Prefixes.Add("http://127.0.0.1:9301/");
            ouvinte.Start();
            string recebido = null;
            // Serves exactly two requests, one per webhook call below. It keeps the last request
            // body in recebido and answers 500 for the /falha path and 200 otherwise, always with
            // a small JSON body.
            Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var ctx = ouvinte.GetContext();
                    recebido = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/falha" ? 500 : 200;
                    byte[] corpo = System.Text.Encoding.UTF8.GetBytes("{\"ok\":true}");
                    ctx.Response.OutputStream.Write(corpo, 0, corpo.Length);
                    // Closing the response sends it back to the webhook caller.
                    ctx.Response.Close();
                }
            });
            try
            {
                // The status event for the order is sent to /status; recebido then holds the body
                // the listener saw, whose NomeEvento is checked.
                var ok = Chamar($"Api/Webhook/StatusPedidoVenda?cdempresa=1&cdPedidoVenda={codigo}", new { UrlApiCliente = "http://127.0.0.1:9301/status", TokenApiCliente = "t" });
                Assert.True((bool)ok["Status"], ok.ToString());
                Assert.Equal("status_pedido_venda", (string)JObject.Parse(recebido)["NomeEvento"]);

                // Sent to /falha, so the listener's 500 comes back in WebhookResponseInfo together
                // with the failure Message.
                var falha = Chamar("Api/Webhook/EstoqueLiquido?cdempresa=1", new { UrlApiCliente = "http://127.0.0.1:9301/falha", EstoqueProduto = new { Produto = new { CdProduto = 1 } } });
                Assert.Equal("A API alvo não retornou um código de sucesso", (string)falha["Message"]);
                Assert.Equal(500, (int)falha["WebhookResponseInfo"]["CodigoResposta"]);
                Assert.Equal("estoque_liquido", (string)Chamar("Api/Webhook", null, HttpMethod.Get)["Eventos"][0]["NomeEvento"]);
            }
            finally
            {
                // Stops the listener even when an assertion fails, freeing the port for later
                // tests.
                ouvinte.Stop();
            }
        }
    }
}
