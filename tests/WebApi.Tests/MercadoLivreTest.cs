/*
 * Exercises the marketplace integration endpoints end to end. Each test seeds the local stub at
 * MercadoLivre by PUTting canned JSON and seeds rows straight into a company database through
 * clsBase. It then calls the API through Contexto.Chamar and checks both the HTTP result and what
 * ended up in the database or the stub. xUnit builds a new instance per test, so the field
 * initializers and constructor run before every test and Dispose after it, which brackets each
 * test with the IDisposable from Contexto.ServicosExternos. PedidoNaEmpresa is the shared setup
 * step that creates a product and a sales order in a chosen company and returns the order code.
 */
using System;
using System.IO;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class MercadoLivreTest : IDisposable
    {
        /// <summary>
        /// Base address of the stub; Dar writes canned responses under it, and the invoice test
        /// reads back from it what the API posted there.
        /// </summary>
        private const string MercadoLivre = "http://127.0.0.1:9100";
        private readonly Contexto contexto = new Contexto();
        /// <summary>
        /// Created with each test instance and released in Dispose, so whatever it holds lives for
        /// exactly one test.
        /// </summary>
        private readonly IDisposable servicos = Contexto.ServicosExternos();
        private readonly string token;

        public MercadoLivreTest()
        {
            // Runs after the field initializers, so the Contexto instance already exists when the
            // token is requested.
            token = Contexto.Token();
        }

        public void Dispose()
        {
            servicos.Dispose();
        }

        /// <summary>
        /// Connection string for the given company code, used for SQL setup and checks that go
        /// around the API.
        /// </summary>
        private static string Banco(int empresa) => WebApi.Helpers.Methods.GetConnectionStringEmpresa(empresa);

        /// <summary>
        /// Seeds the stub by PUTting the JSON to the given path. It fails the test at once if the
        /// stub does not answer with a success status, so later assertions never run against an
        /// unseeded stub.
        /// </summary>
        private static void Dar(string caminho, string json)
        {
            using (var cliente = new HttpClient())
                Assert.True(cliente.PutAsync(MercadoLivre + caminho, new StringContent(json)).Result.IsSuccessStatusCode);
        }

        /// <summary>
        /// Creates product ARZ-5 and a one-item order (one unit at 24.90) in the given company and
        /// returns the cdPedido from the insert response. Tests that need a company other than 1
        /// pass its code here.
        /// </summary>
        private int PedidoNaEmpresa(int empresa)
        {
            Contexto.Chamar(HttpMethod.Post, $"api/Produto/InserirProduto?cdEmpresa={empresa}", ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m), token);
            var pedido = JObject.FromObject(new
            {
                Cliente = new { CdCliente = 1, Enderecos = new[] { new { CdEndereco = 1 } } },
                CondicaoFaturamento = new { CdCondicaoFaturamento = 2 }, ExecutivoConta = new { CdExecutivoConta = 1 }, DataEntrega = "2026-12-20", IndStatus = 1, Usuario = 1,
                Produtos = new[] { new { CdProduto = 1, NrCodigo = "ARZ-5", Quantidade = 1m, ValorUnitario = 24.90m } }
            });
            // The int cast throws if the response carries no cdPedido, which stops the test at a
            // failed insert.
            return (int)Contexto.Chamar(HttpMethod.Post, $"Api/Venda/inserirPedidoVenda?cdEmpresa={empresa}", pedido, token)["cdPedido"];
        }

        [Fact]
        public void RetornoMeli_AtualizaOStatusDoPedidoPelaEntrega()
        {
            int pedido = PedidoNaEmpresa(438);
            // Links the order to the marketplace order id; the same id appears in the stub path
            // seeded next and in the notification resource, which is how the notification finds
            // this order.
            clsBase.Executar(Banco(438), "UPDATE pedido_venda SET nr_codigo_proposta = '2000003508' WHERE cd_pedido_venda = @p0", pedido);
            // The seeded order points to shipment 41000001, whose history the next PUT seeds; the
            // last history entry is the ready_to_ship one.
            Dar("/orders/2000003508", "{\"id\":2000003508,\"status\":\"paid\",\"shipping\":{\"id\":41000001}}");
            Dar("/shipments/41000001/history", "[{\"status\":\"handling\"},{\"status\":\"ready_to_ship\",\"substatus\":\"ready_to_print\"}]");

            // Called without the token argument, as a notification from the marketplace would
            // arrive.
            var r = Contexto.Chamar(HttpMethod.Post, "api/RetornoMeli/RetornoMeli", new { resource = "/orders/2000003508", topic = "orders_v2" });
            Assert.Equal(200, (int)r["HttpStatus"]);
            // The value read from the table is compared to the int 9, so the status column must be
            // updated from the seeded shipment history.
            Assert.Equal(9, clsBase.Consultar(Banco(438), "SELECT ind_status_meli FROM pedido_venda WHERE cd_pedido_venda = @p0", pedido).Tables[0].Rows[0][0]);
            // A notification with a topic other than orders_v2 is answered with 400.
            Assert.Equal(400, (int)Contexto.Chamar(HttpMethod.Post, "api/RetornoMeli/RetornoMeli", new { resource = "/questions/1", topic = "questions" })["HttpStatus"]);
        }

        [Fact]
        public void EnviaNfeMLB_PostaONfeProcNaEntrega()
        {
            int pedido = PedidoNaEmpresa(1);
            // Minimal processed invoice; the nProt value inside protNFe is what the final check
            // looks for in the stub.
            string nfe = "<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\"><NFe><infNFe versao=\"4.00\" Id=\"NFe35261211222333000181550010000012351000012355\"><ide><nNF>1235</nNF>" +
                "<serie>1</serie></ide><total><ICMSTot><vNF>24.90</vNF></ICMSTot></total></infNFe></NFe><protNFe versao=\"4.00\"><infProt><nProt>135260000012345</nProt></infProt></protNFe></nfeProc>";
            // Attaches the invoice XML to the order; codigoNotaFiscal=1 in the next call expects
            // this to be the first invoice stored.
            Contexto.Chamar(HttpMethod.Post, $"Api/Venda/EnviarXML?cdEmpresa=1&cdPedidoVenda={pedido}", new { NfXML = nfe }, token);

            var r = Contexto.Chamar(HttpMethod.Get, "Api/Venda/EnviaNfeMLB?tokenMLB=tok&codigoNotaFiscal=1&ShippmentID=41000001&CNPJ=11222333000181&token=token-integracao-exemplo&codigoEmpresa=1");
            // CodigoRetorno 1 is the success case; the invoice_data read that follows shows the
            // XML actually reached the shipment in the stub.
            Assert.Equal(1, (int)r["CodigoRetorno"]);
            using (var cliente = new HttpClient())
                Assert.Contains("<nProt>135260000012345</nProt>", cliente.GetStringAsync(MercadoLivre + "/shipments/41000001/invoice_data").Result);
            // An empty tokenMLB is answered with this MensagemRetorno.
            Assert.Equal("Token do MLB não informado", (string)Contexto.Chamar(HttpMethod.Get,
                "Api/Venda/EnviaNfeMLB?tokenMLB=&codigoNotaFiscal=1&ShippmentID=41000001&CNPJ=11222333000181&token=token-integracao-exemplo&codigoEmpresa=1")["MensagemRetorno"]);
        }

        [Fact]
        public void CargaImagem_EnviaOArquivo()
        {
            // Creates contexto.Pasta/Arquivo/1 if needed; CreateDirectory returns the directory,
            // so its full path is combined with the file name.
            string arquivo = Path.Combine(Directory.CreateDirectory(Path.Combine(contexto.Pasta, "Arquivo", "1")).FullName, "foto.jpg");
            // Four bytes are written; only the upload status is checked, not the content.
            File.WriteAllBytes(arquivo, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            // A copy placed directly in contexto.Pasta, outside the Arquivo folder, is used by the
            // last case.
            File.Copy(arquivo, Path.Combine(contexto.Pasta, "foto.jpg"));

            var r = Contexto.Chamar(HttpMethod.Post, $"api/RetornoMeli/CargaImagem?token=x&tokenMELI=tok&caminhoArquivo={arquivo}");
            // Success is reported as 201 here, not 200.
            Assert.Equal(201, (int)r["HttpStatus"]);
            Assert.Equal("Token do Mercado Livre Não informado.",
                (string)Contexto.Chamar(HttpMethod.Post, $"api/RetornoMeli/CargaImagem?token=x&tokenMELI=&caminhoArquivo={arquivo}")["Itens"]);
            // um arquivo fora da pasta de arquivos da integração não é enviado
            Assert.Equal(400, (int)Contexto.Chamar(HttpMethod.Post, $"api/RetornoMeli/CargaImagem?token=x&tokenMELI=tok&caminhoArquivo={Path.Combine(contexto.Pasta, "foto.jpg")}")["HttpStatus"]);
        }

        [Fact]
        public void ReplicarPublicacao_CopiaAtributosEVariacoes()
        {
            // Seeds one integration record with four attributes (COLOR, TITLE, PERMALINK, PICTURE)
            // and one variation bound to attribute 1. The column lists leave every other column to
            // its default.
            clsBase.Executar(Banco(1), "INSERT INTO produto_dado_integracao_ecommerce VALUES (1, 1, 1, 1, 1);" +
                "INSERT INTO atributo_ecommerce (cd_atributo_ecommerce, cd_produto_dado_integracao_ecommerce, cd_produto, nr_atributo, ds_atributo, ds_valor_atributo, fg_obrigatorio, ind_tipo) VALUES " +
                "(1, 1, 1, 'COLOR', 'Cor', 'Branco', 0, 0), (2, 1, 1, 'TITLE', 'Título', 'Arroz', 1, 1), (3, 1, 1, 'PERMALINK', 'Link', 'http://x', 0, 1), (4, 1, 1, 'PICTURE', 'Imagem', 'a.png', 0, 4);" +
                "INSERT INTO variacao_ecommerce (cd_produto_dado_integracao_ecommerce, cd_produto, nr_quantidade, cd_atributo_ecommerce, vlr_preco, ds_valor) VALUES (1, 1, 30, 1, 24.90, 'Branco')");

            var r = Contexto.Chamar(HttpMethod.Post, "api/RetornoMeli/ReplicarPublicacao?token=x&codigoEmpresaAdmin=1&codigoEmpresaAdminReplicada=2&codigoProduto=1&codigoProdutoDadoIntegracaoEcommerce=1&codigoUsuarioLogado=1");
            // The message embeds the id of the new replica; the test expects 1.
            Assert.Equal("Replicação Criada com Sucesso, id:1", (string)r["Itens"]);
            // The inner ORDER BY sorts the codes so group_concat yields a comparable string; the
            // second statement fills a second table in the same DataSet.
            var replica = clsBase.Consultar(Banco(2), "SELECT group_concat(nr_atributo) FROM (SELECT nr_atributo FROM atributo_ecommerce ORDER BY nr_atributo);" +
                "SELECT ds_valor FROM variacao_ecommerce").Tables;
            // PERMALINK is absent from the replica while COLOR, PICTURE and TITLE are copied,
            // along with the Branco variation.
            Assert.Equal("COLOR,PICTURE,TITLE", replica[0].Rows[0][0]);
            Assert.Equal("Branco", replica[1].Rows[0][0]);
            // A target company code with no connection comes back under the error key instead of
            // Itens.
            Assert.Equal("Erro a Procurar a Empresa", (string)Contexto.Chamar(HttpMethod.Post,
                "api/RetornoMeli/ReplicarPublicacao?token=x&codigoEmpresaAdmin=1&codigoEmpresaAdminReplicada=99&codigoProduto=1&codigoProdutoDadoIntegracaoEcommerce=1&codigoUsuarioLogado=1")["error"]);
        }
    }
}
