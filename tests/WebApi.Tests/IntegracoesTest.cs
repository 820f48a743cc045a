/*
 * Tests the third-party integrations: the Shopee webhook and authorization-code route, product
 * image upload through integracaoArquivo, and the Pipefy card routes. The external services
 * process started for each instance answers all of them. The credentials constant carries CNPJ,
 * integration token and company in the query string; only the image test also logs in, to create
 * and read a product. Pipefy and Cards wrap the Pipefy calls, asserting success and parsing the
 * JSON string the API returns in ValorRetorno.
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
    public class IntegracoesTest : IDisposable
    {
        private const string Credenciais = "CNPJ=11222333000181&token=token-integracao-exemplo&codigoEmpresa=1";
        private readonly Contexto contexto = new Contexto();
        /// <summary>
        /// Field initializers run in declaration order, so the services process starts after
        /// contexto has set up the folder and configuration.
        /// </summary>
        private readonly IDisposable servicos = Contexto.ServicosExternos();

        public void Dispose()
        {
            servicos.Dispose();
        }

        [Fact]
        public void ShopeeWebhook_Responde200EmTodosOsRamos()
        {
            // A GET on the webhook answers 200.
            Assert.Equal(200, (int)Contexto.Chamar(HttpMethod.Get, "api/Shopee")["HttpStatus"]);
            var corpos = new object[]
            {
                new { code = 1, shop_id = 777001, data = new { authorize_type = "shop authorization", shop_id = 777001, success = 1 } },
                new { code = 3, shop_id = 777001, data = new { ordersn = "2612130001", status = "READY_TO_SHIP" } },
                new { code = 1, data = "não é um objeto" },
                new { code = 0 }
            };
            // Each body variant must still answer 200: an authorization push, an order status
            // change, a data value that is not an object, and a bare code.
            foreach (var corpo in corpos)
                Assert.Equal(200, (int)Contexto.Chamar(HttpMethod.Post, "api/Shopee", corpo)["HttpStatus"]);
        }

        [Fact]
        public void ShopeeCode_GravaOsTokensDaLoja()
        {
            var r = Contexto.Chamar(HttpMethod.Get, "api/Shopee/code/1?code=abc123&shop_id=777001");
            Assert.True((bool)r["Sucesso"], r.ToString());
            // Repeating the same shop must update the stored row, not add a second one.
            var segunda = Contexto.Chamar(HttpMethod.Get, "api/Shopee/code/1?code=abc123&shop_id=777001");

            var dados = clsBase.Consultar(WebApi.Helpers.Methods.GetConnectionStringEmpresa(1),
                "SELECT ds_login_webservice, ds_refresh_token FROM dados_integracao_ecommerce WHERE cd_plataforma_ecommerce = 2 AND ds_indentificador_webservice = '777001'").Tables[0];
            // The single row holds the tokens returned by the second call.
            Assert.Equal(new[] { (string)segunda["Token_access"], (string)segunda["Token_refresh"] }, dados.Rows.Cast<System.Data.DataRow>().Single().ItemArray);
            // An empty code gives an error message.
            Assert.Equal("dados da loja não foram informados", (string)Contexto.Chamar(HttpMethod.Get, "api/Shopee/code/1?code=&shop_id=777001")["Message"]);
            // main_account_id in place of shop_id is answered with a message naming that account.
            Assert.Equal("Requisicao de conta principal 1", (string)Contexto.Chamar(HttpMethod.Get, "api/Shopee/code/1?code=abc123&main_account_id=55")["Message"]);
            // uma segunda loja, que não é a primeira linha, também é achada na repetição
            Contexto.Chamar(HttpMethod.Get, "api/Shopee/code/1?code=abc123&shop_id=777002");
            // After two calls, only one row exists for this shop.
            Contexto.Chamar(HttpMethod.Get, "api/Shopee/code/1?code=abc123&shop_id=777002");
            Assert.Single(clsBase.Consultar(WebApi.Helpers.Methods.GetConnectionStringEmpresa(1),
                "SELECT 1 FROM dados_integracao_ecommerce WHERE ds_indentificador_webservice = '777002'").Tables[0].Rows);
        }

        [Fact]
        public void IntegracaoArquivo_ImagemGravadaNoProduto()
        {
            string token = Contexto.Token();
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m), token);
            byte[] imagem = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };
            // Escaped so that the '+', '/' and '=' of the Base64 text survive in the query string.
            string base64 = Uri.EscapeDataString(Convert.ToBase64String(imagem));

            Assert.Equal(1, (int)Contexto.Chamar(HttpMethod.Get, $"api/integracaoArquivo/ConsultarProduto?{Credenciais}&nr_codigo_produto=ARZ-5")["CodigoRetorno"]);
            // count is the image position; for ARZ-5 at position 2 the file is ARZ-5-2.png.
            var r = Contexto.Chamar(HttpMethod.Post, $"api/integracaoArquivo/CargaImagem?{Credenciais}&nr_codigo_produto=ARZ-5&count=2&empresa={base64}");
            // A plain string response is wrapped by Contexto.Chamar under Itens.
            Assert.Equal("Arquivo|Salvo com sucesso!|N/A", (string)r["Itens"]);
            Assert.Equal(imagem, File.ReadAllBytes(Path.Combine(contexto.Pasta, "Arquivo", "1", "ARZ-5-2.png")));
            // a mesma posição de novo: cada repetição ganha um nome novo
            for (int i = 0; i < 2; i++)
                Assert.Equal("Arquivo|Salvo com sucesso!|N/A", (string)Contexto.Chamar(HttpMethod.Post, $"api/integracaoArquivo/CargaImagem?{Credenciais}&nr_codigo_produto=ARZ-5&count=2&empresa={base64}")["Itens"]);
            // After two repeats at position 2, ARZ-5-2-2.png exists with the same bytes.
            Assert.Equal(imagem, File.ReadAllBytes(Path.Combine(contexto.Pasta, "Arquivo", "1", "ARZ-5-2-2.png")));
            // The product's image list has that name at index 1.
            Assert.Equal("ARZ-5-2-2.png", (string)Contexto.Chamar(HttpMethod.Post, "api/Produto/BuscarProduto?cdEmpresa=1&nrCdProduto=ARZ-5", null, token)["Data"]["Imagens"][1]);
            // a décima imagem fica quando outra posição é gravada
            Contexto.Chamar(HttpMethod.Post, $"api/integracaoArquivo/CargaImagem?{Credenciais}&nr_codigo_produto=ARZ-5&count=10&empresa={base64}");
            Contexto.Chamar(HttpMethod.Post, $"api/integracaoArquivo/CargaImagem?{Credenciais}&nr_codigo_produto=ARZ-5&count=1&empresa={base64}");
            // Position 10 was written before position 1 and is still listed.
            Assert.Contains("ARZ-5-10.png", Contexto.Chamar(HttpMethod.Post, "api/Produto/BuscarProduto?cdEmpresa=1&nrCdProduto=ARZ-5", null, token)["Data"]["Imagens"].Select(i => (string)i));

            // Unknown product code; the expected message ends with a space.
            Assert.Equal("Produto não foi encontrado ", (string)Contexto.Chamar(HttpMethod.Get, $"api/integracaoArquivo/ConsultarProduto?{Credenciais}&nr_codigo_produto=XYZ")["MensagemRetorno"]);
            // An empty token is reported in the response body.
            Assert.Equal("Token não informado", (string)Contexto.Chamar(HttpMethod.Post, $"api/integracaoArquivo/CargaImagem?CNPJ=1&token=&codigoEmpresa=1&nr_codigo_produto=ARZ-5&count=1&empresa=AAAA")["Itens"]);
            const string TokenErrado = "CNPJ=11222333000181&token=outro&codigoEmpresa=1";
            // With a wrong token, the lookup answers CodigoRetorno 0 while the upload answers HTTP
            // 400.
            Assert.Equal(0, (int)Contexto.Chamar(HttpMethod.Get, $"api/integracaoArquivo/ConsultarProduto?{TokenErrado}&nr_codigo_produto=ARZ-5")["CodigoRetorno"]);
            Assert.Equal(400, (int)Contexto.Chamar(HttpMethod.Post, $"api/integracaoArquivo/CargaImagem?{TokenErrado}&nr_codigo_produto=ARZ-5&count=3&empresa={base64}")["HttpStatus"]);
        }

        private static JObject Pipefy(string acao, string parametros)
        {
            // Every call made through here must succeed.
            var r = Contexto.Chamar(HttpMethod.Get, $"api/integracaoPipefy/{acao}?{Credenciais}&tokenPipefy=pipefy-token&{parametros}");
            Assert.Equal(1, (int)r["CodigoRetorno"]);
            return r;
        }

        private static JToken Cards(int fase, string cursor = "")
        {
            // Passing the previous page's endCursor as cursor returns the next page.
            return JObject.Parse((string)Pipefy("ConsultarCardPipefy", $"phaseId={fase}&startCursor={cursor}")["ValorRetorno"])["data"]["phase"]["cards"];
        }

        [Fact]
        public void Pipefy_CardsPaginadosMovidosEAnexos()
        {
            // The first page of phase 3001 holds cards 101 and 102 and reports more; endCursor
            // then leads to 103 alone.
            var pagina = Cards(3001);
            Assert.Equal(new[] { "101", "102" }, pagina["edges"].Select(e => (string)e["node"]["id"]));
            Assert.True((bool)pagina["pageInfo"]["hasNextPage"]);
            Assert.Equal("103", (string)Cards(3001, (string)pagina["pageInfo"]["endCursor"])["edges"].Single()["node"]["id"]);

            // Moving card 101 to phase 3002 makes it appear in that phase's cards.
            Assert.Equal("Card movido com sucesso", (string)Pipefy("MoverCardPhase", "phaseId=3002&cardId=101")["ValorRetorno"]);
            Assert.Contains("101", Cards(3002)["edges"].Select(e => (string)e["node"]["id"]));
            // An unknown card, 999, fails with CodigoRetorno 0.
            Assert.Equal(0, (int)Contexto.Chamar(HttpMethod.Get, $"api/integracaoPipefy/MoverCardPhase?{Credenciais}&tokenPipefy=pipefy-token&phaseId=3002&cardId=999")["CodigoRetorno"]);

            // Attachments come as a card field named Anexos.
            var campos = JObject.Parse((string)Pipefy("BaixarAnexos", "cardId=101")["ValorRetorno"])["data"]["card"]["fields"];
            Assert.Contains("nf-4410.pdf", (string)campos.Single(c => (string)c["name"] == "Anexos")["value"]);
            // An empty Pipefy token is rejected with its own message.
            Assert.Equal("Token do Pipefy não informado", (string)Contexto.Chamar(HttpMethod.Get, $"api/integracaoPipefy/BaixarAnexos?{Credenciais}&tokenPipefy=&cardId=101")["MensagemRetorno"]);
        }
    }
}
