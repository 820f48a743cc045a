/*
 * End-to-end tests of the sales integration API: each test posts a sale built by Venda through the
 * Post helper and checks one or more of the JSON reply, rows in the company database read with
 * clsBase.Consultar, a follow-up GET, or files the service leaves on disk. The constructor
 * registers the two products whose codes appear in the sale payload. xUnit builds a new instance
 * for each test, so that setup runs again before every test, and it calls Dispose afterwards.
 * Integration endpoints authenticate through the query string in Credenciais, while the PDF and
 * e-mail endpoints take the token from Contexto.Token.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class VendaIntegracaoTest : IDisposable
    {
        /// <summary>
        /// Query-string credentials for the integration endpoints. The CNPJ is written with
        /// punctuation here, while the MLB call passes it as bare digits, and both forms lead to
        /// successful calls in these tests.
        /// </summary>
        private const string Credenciais = "CNPJ=11.222.333/0001-81&token=token-integracao-exemplo&codigoEmpresa=1";
        private readonly Contexto contexto = new Contexto();
        /// <summary>
        /// Obtained when the test instance is created and released in Dispose; nothing else in the
        /// class uses it.
        /// </summary>
        private readonly IDisposable servicos = Contexto.ServicosExternos();
        private readonly string conexao;
        private readonly string token;

        /// <summary>
        /// Runs before every test. The token authorizes the product inserts and the later PDF and
        /// e-mail calls, and the two product codes match the CodigoProduto values used in Venda.
        /// </summary>
        public VendaIntegracaoTest()
        {
            token = Contexto.Token();
            conexao = WebApi.Helpers.Methods.GetConnectionStringEmpresa(1);
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m), token);
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("DET-1", "Detergente", 2.50m), token);
        }

        public void Dispose()
        {
            servicos.Dispose();
        }

        /// <summary>
        /// Builds the sale payload shared by the tests, with parameters for the customer document,
        /// CEP and neighborhood. The two payment entries add up to 64.80 (40.00 + 24.80), which is
        /// the receivable total the first test expects. Bairro defaults to null, yet that test
        /// expects ds_bairro to be stored as Sé, so the neighborhood is filled in by the service
        /// rather than copied from the request.
        /// </summary>
        public static JObject Venda(string cpf = "39053344705", string cep = "01001000", string bairro = null)
        {
            return JObject.FromObject(new
            {
                CodigoPedidoEcommerce = "LOJA-1001",
                DataPrevistaEntrega = "2026-12-22T00:00:00",
                CodigoCondicacaoFaturamento = 2,
                CodigoFormaPagamento = 1,
                CodigoExecutivoConta = 1,
                CodigoBanco = 237,
                DataEmissao = "2026-12-13T00:00:00",
                DataCompetencia = "2026-12-13T00:00:00",
                DadosCliente = new
                {
                    Nome = "Ana Cliente", Cpf = cpf, Cep = cep, Endereco = "Praça da Sé", NumeroEndereco = "50", Bairro = bairro, Email = "ana@cliente.example",
                    DadosPessoa = new[] { new { Nome = "Ana", Cpf = "39053344705", Email = "ana@cliente.example", Telefone = "987654321", DDD = 11 } }
                },
                DadosProduto = new[]
                {
                    new { CodigoProduto = "ARZ-5", DescricaoProduto = "Arroz", Quantidade = 2m, PrecoUnitario = 24.90m, DescontoProduto = 0m },
                    new { CodigoProduto = "DET-1", DescricaoProduto = "Detergente", Quantidade = 6m, PrecoUnitario = 2.50m, DescontoProduto = 0.50m }
                },
                DadosPagamento = new[]
                {
                    new { TipoDeDocumento = 1, ValorTotal = 40.00m, DataVencimento = "2027-01-12T00:00:00", CodigoAutorizacao = "AUT1" },
                    new { TipoDeDocumento = 1, ValorTotal = 24.80m, DataVencimento = "2027-02-12T00:00:00", CodigoAutorizacao = "AUT1" }
                }
            });
        }

        /// <summary>
        /// Prefixes the sale controller route. Body and token are optional: integration calls put
        /// their credentials in the query string and send no token.
        /// </summary>
        private static JToken Post(string caminho, object corpo = null, string token = null)
        {
            return Contexto.Chamar(HttpMethod.Post, "Api/Venda/" + caminho, corpo, token);
        }

        [Fact]
        public void Venda_GravaClientePedidoEContaAReceberParcelada()
        {
            // CodigoRetorno 1 marks success, and ValorRetorno carries the new order code that
            // becomes @p0 in the query below.
            var r = Post("Venda?" + Credenciais, Venda());
            Assert.Equal(1, (int)r["CodigoRetorno"]);

            // Returns one row joining the stored customer and address, with subqueries for the
            // order's item count, the parcel values joined with '+', and the receivable total.
            var dados = clsBase.Consultar(conexao, "SELECT c.nr_cpf, e.ds_bairro, (SELECT COUNT(*) FROM pedido_venda_produto WHERE cd_pedido_venda = @p0) AS itens, " +
                "(SELECT group_concat(vlr_parcela, '+') FROM conta_receber_parcela) AS parcelas, (SELECT vlr_total FROM conta_receber) AS total FROM cliente c JOIN endereco e ON e.cd_cliente = c.cd_cliente WHERE c.ds_razao_social = 'Ana Cliente'",
                (int)r["ValorRetorno"]).Tables[0].Rows[0];
            // Expected row: the CPF stored as bare digits, the neighborhood, two item rows (ARZ-5
            // and DET-1), parcels 40 and 24.8, and a total of 64.8.
            Assert.Equal("39053344705 Sé 2 40+24.8 64.8", string.Join(" ", dados.ItemArray));
        }

        [Fact]
        public void Venda_CredenciaisEDocumentoInvalidos()
        {
            // An empty token gets its own message. A non-empty wrong token fails the
            // company/token/CNPJ combination check instead.
            Assert.Equal("Token não informado", (string)Post("Venda?CNPJ=11222333000181&token=&codigoEmpresa=1", Venda())["MensagemRetorno"]);
            Assert.Equal("Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                (string)Post("Venda?CNPJ=11222333000181&token=errado&codigoEmpresa=1", Venda())["MensagemRetorno"]);
            // The error message echoes the document with its punctuation stripped: 123.456.789-00
            // becomes 12345678900.
            Assert.Equal("Documento do cliente com CPF invalido: 12345678900", (string)Post("Venda?" + Credenciais, Venda(cpf: "123.456.789-00"))["MensagemRetorno"]);
            // With Cpf null, the customer is identified by a CNPJ added to DadosCliente. The same
            // JObject is then changed and resent for each case below.
            var cnpj = Venda(cpf: null);
            cnpj["DadosCliente"]["CNPJ"] = "11.222.333.0001-80";
            Assert.Equal("Documento do cliente com CNPJ invalido: 11222333000180", (string)Post("Venda?" + Credenciais, cnpj)["MensagemRetorno"]);
            // A CNPJ that passes is accepted both formatted and as bare digits.
            cnpj["DadosCliente"]["CNPJ"] = "11.444.777/0001-61";
            Assert.Equal(1, (int)Post("Venda?" + Credenciais, cnpj)["CodigoRetorno"]);
            cnpj["DadosCliente"]["CNPJ"] = "11444777000161";
            Assert.Equal(1, (int)Post("Venda?" + Credenciais, cnpj)["CodigoRetorno"]);
            // Removing Cpf from the contact person still yields success, so the contact's own
            // document is not required.
            var contatoSemCpf = Venda(cpf: "52998224725");
            ((JObject)contatoSemCpf["DadosCliente"]["DadosPessoa"][0]).Remove("Cpf");
            Assert.Equal(1, (int)Post("Venda?" + Credenciais, contatoSemCpf)["CodigoRetorno"]);
        }

        [Fact]
        public void VendaLote_CadaPedidoComSeuClienteESuasParcelas()
        {
            Post("Venda?" + Credenciais, Venda());
            // o cliente do primeiro já existe, o do segundo é novo
            var lote = new JArray(Venda(), Venda(cpf: "52998224725"), Venda(cpf: "12345678900"));

            // The batch reply has one entry in Itens per order, in request order. The repeated
            // customer and the new one succeed (1), and the order with CPF 12345678900 returns 0.
            var r = Post("Venda/Lote?" + Credenciais, lote);
            Assert.Equal(new[] { 1, 1, 0 }, r["Itens"].Select(x => (int)x["CodigoRetorno"]));
            // Reading the second order back shows it is linked to the new customer, not to the one
            // created first.
            Assert.Equal("52998224725", (string)Contexto.Chamar(HttpMethod.Get, $"Api/Venda/Venda/{r["Itens"][1]["ValorRetorno"]}?" + Credenciais)["DadosCliente"]["Cpf"]);
            // Counts parcels per order. The single sale posted first plus the two accepted batch
            // orders give three groups of two parcels, and the rejected order adds no group.
            var parcelas = clsBase.Consultar(conexao, "SELECT COUNT(*) FROM conta_receber_parcela p JOIN conta_receber c ON c.cd_conta_receber = p.cd_conta_receber GROUP BY c.cd_pedido_venda").Tables[0];
            Assert.Equal(new long[] { 2, 2, 2 }, parcelas.Rows.Cast<System.Data.DataRow>().Select(l => Convert.ToInt64(l[0])));
        }

        [Fact]
        public void ConsultarPedido_PeloCodigoNaRota()
        {
            int codigo = (int)Post("Venda?" + Credenciais, Venda())["ValorRetorno"];

            // The order code goes in the route, while credentials still travel in the query
            // string.
            var pedido = Contexto.Chamar(HttpMethod.Get, $"Api/Venda/Venda/{codigo}?" + Credenciais);
            Assert.Equal(1, (int)pedido["CodigoRetorno"]);
            Assert.Equal(codigo, (int)pedido["CodigoPedido"]);
            Assert.Equal("Ana Cliente", (string)pedido["DadosCliente"]["Nome"]);
            // Quantities are formatted with 0.##, so a decimal such as 2.00 compares as 2.
            Assert.Equal(new[] { "ARZ-5 2", "DET-1 6" }, pedido["DadosProduto"].Select(p => $"{p["CodigoProduto"]} {(decimal)p["Quantidade"]:0.##}"));
            // An order code this test never created answers with CodigoRetorno 0.
            Assert.Equal(0, (int)Contexto.Chamar(HttpMethod.Get, "Api/Venda/Venda/99?" + Credenciais)["CodigoRetorno"]);
        }

        [Fact]
        public void EnvioPedidoVenda_MandaOPdfPorEmail()
        {
            int codigo = (int)Post("Venda?" + Credenciais, Venda())["ValorRetorno"];

            // This endpoint is authorized by the token passed to Post, not by query-string
            // credentials.
            Assert.Equal("e-mail enviado com sucesso.", (string)Post($"EnvioPedidoVenda?codigopedido={codigo}&codigoEmpresa=1", null, token)["MensagemRetorno"]);
            // Single needs exactly one file in the email folder under contexto.Pasta, so this call
            // must be the only thing that wrote a message there.
            string eml = File.ReadAllText(Directory.GetFiles(Path.Combine(contexto.Pasta, "email")).Single());
            Assert.Contains($"pedido_venda_{codigo}.pdf", eml);
            Assert.Contains("To: pedidos@destinatario.example", eml);
        }

        [Fact]
        public void PedidoVendaPDF_PeloServicoDePdf()
        {
            int codigo = (int)Post("Venda?" + Credenciais, Venda())["ValorRetorno"];

            // Without a token, both PDF endpoints answer with HttpStatus 401.
            Assert.Equal(401, (int)Post($"EnvioPedidoVendaPDF?codigopedido={codigo}&codigoEmpresa=1&email=vendas@x.example")["HttpStatus"]);
            Assert.Equal(401, (int)Post($"RetornoPedidoVendaPDF?codigopedido={codigo}&codigoEmpresa=1")["HttpStatus"]);
            // With the token, the e-mail send reports success. The return endpoint then gives the
            // same link whether or not the email parameter is present.
            Assert.Equal("2. - e-mail enviado com sucesso.", (string)Post($"EnvioPedidoVendaPDF?codigopedido={codigo}&codigoEmpresa=1&email=vendas@x.example", null, token)["MensagemRetorno"]);
            string link = $"http://127.0.0.1:8080/dados/sistema/empresas/empresa/pedidos/pedido_venda_{codigo}.pdf";
            Assert.Equal(link, (string)Post($"RetornoPedidoVendaPDF?codigopedido={codigo}&codigoEmpresa=1&email=vendas@x.example", null, token)["ValorRetorno"]);
            Assert.Equal(link, (string)Post($"RetornoPedidoVendaPDF?codigopedido={codigo}&codigoEmpresa=1", null, token)["ValorRetorno"]);
            // The PDF is written under ./dados, relative to the test's working directory, and its
            // content starts with the %PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText($"./dados/sistema/empresas/empresa/pedidos/pedido_venda_{codigo}.pdf"));
        }

        [Fact]
        public void EnviaNfeMLB_ConfereOTokenEOStatusDaResposta()
        {
            int codigo = (int)Post("Venda?" + Credenciais, Venda())["ValorRetorno"];
            string nfe = "<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\"><NFe><infNFe versao=\"4.00\" Id=\"NFe35261211222333000181550010000012351000012355\"><ide><nNF>1235</nNF>" +
                "<serie>1</serie></ide><total><ICMSTot><vNF>64.80</vNF></ICMSTot></total></infNFe></NFe><protNFe versao=\"4.00\"><infProt><nProt>135260000012345</nProt></infProt></protNFe></nfeProc>";
            // Attaches an NF-e XML that includes its protocol to the order, before the MLB
            // endpoint is called.
            Post($"EnviarXML?cdEmpresa=1&cdPedidoVenda={codigo}", new { NfXML = nfe }, token);

            // The MLB endpoint is a GET whose last query parameter is the integration token, so
            // the two calls below differ only in the token they append; tokenMLB is a separate
            // parameter.
            string envio = "Api/Venda/EnviaNfeMLB?tokenMLB=tok&codigoNotaFiscal=1&ShippmentID=40000001&codigoEmpresa=1&CNPJ=11222333000181&token=";
            Assert.Equal("Conjunto de informações – Código da empresa / Token / CNPJ inválidos", (string)Contexto.Chamar(HttpMethod.Get, envio + "errado")["MensagemRetorno"]);
            Assert.Equal(1, (int)Contexto.Chamar(HttpMethod.Get, envio + "token-integracao-exemplo")["CodigoRetorno"]);
        }
    }
}
