/*
 * Drives the MontagemCarga endpoints. The constructor, run by xUnit before every test, seeds a
 * product with cubage and two identical released orders. The tests then build cargo payloads with
 * Carga, insert, read, change and search them, and check totals and validation messages. Every
 * MontagemCarga call carries the CNPJ and token query pair from Credenciais in addition to the
 * token from Contexto.Token passed through Chamar.
 */
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class MontagemCargaTest
    {
        /// <summary>
        /// Query-string pair the MontagemCarga endpoints check on each call; the second test swaps
        /// in wrong or empty values to reach the validation failure.
        /// </summary>
        private const string Credenciais = "CNPJ=11222333000181&token=token-integracao-exemplo";
        private readonly string token;

        public MontagemCargaTest()
        {
            // Created before Token is read, in the same order the field initializers give in the
            // other test classes.
            new Contexto();
            token = Contexto.Token();
            var arroz = ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m);
            // 0.3 x 0.2 x 0.1 = 0.006 per unit; with 10 units per order and two orders this gives
            // the 0.12 CubagemTotal asserted later.
            arroz["Cubagem"] = JObject.FromObject(new { Altura = 0.3m, Largura = 0.2m, Comprimento = 0.1m });
            Chamar("api/Produto/InserirProduto?cdEmpresa=1", arroz);
            var pedido = JObject.FromObject(new
            {
                Cliente = new { CdCliente = 1, Enderecos = new[] { new { CdEndereco = 1 } } }, CondicaoFaturamento = new { CdCondicaoFaturamento = 2 },
                ExecutivoConta = new { CdExecutivoConta = 1 }, DataEntrega = "2026-12-20", IndStatus = 3, Usuario = 1,
                Produtos = new[] { new { CdProduto = 1, NrCodigo = "ARZ-5", Quantidade = 10m, ValorUnitario = 24.90m } }
            });
            // The same payload is posted twice; Carga(1, 2) and the count of 2 below expect these
            // to be orders 1 and 2.
            Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", pedido);
            Chamar("Api/Venda/inserirPedidoVenda?cdEmpresa=1", pedido);
            // Marks every order as released with no WHERE clause; the first test expects both
            // orders listed as waiting for transport.
            clsBase.Executar(WebApi.Helpers.Methods.GetConnectionStringEmpresa(1), "UPDATE pedido_venda SET fg_liberado = 1");
        }

        /// <summary>
        /// POST unless another method is given.
        /// </summary>
        private JObject Chamar(string caminho, object corpo = null, HttpMethod metodo = null)
        {
            return Contexto.Chamar(metodo ?? HttpMethod.Post, caminho, corpo, token);
        }

        /// <summary>
        /// Builds a cargo for the given order codes, each with gross weight 60.5, delivering five
        /// days from today so it passes the delivery-date check.
        /// </summary>
        private static JObject Carga(params int[] pedidos)
        {
            return JObject.FromObject(new
            {
                DataEntrega = System.DateTime.Today.AddDays(5), Usuario = 1, Transportadora = new { CodigoTransportadora = 1 }, Placa = "ABC1D23", Motorista = "João",
                PedidosVenda = pedidos.Select(p => new { CdPedidoVenda = p, PesoBruto = 60.5m }).ToArray()
            });
        }

        [Fact]
        public void MontagemCarga_IncluiConsultaAlteraEPesquisa()
        {
            Assert.Equal(2, Chamar($"Api/MontagemCarga/consultaPedidosAguardandoTransporte?cdEmpresa=1&{Credenciais}&pedidoFaturado=false&pageNumber=1&pageSize=10", null, HttpMethod.Get)["result"].Count());

            var r = Chamar($"Api/MontagemCarga/inserirMontagemCarga?cdempresa=1&{Credenciais}", Carga(1, 2));
            Assert.True((bool)r["mensagem"], r.ToString());
            var carga = Chamar($"Api/MontagemCarga/consultaMontagemCarga?cdEmpresa=1&{Credenciais}&codigoMontagemCarga=1", null, HttpMethod.Get)["result"];
            // Two orders x 60.5 = 121.
            Assert.Equal(121m, (decimal)carga["PesoTotal"]);
            Assert.Equal(0.12m, (decimal)carga["CubagemTotal"]);
            Assert.Equal(42m, (decimal)carga["CubagemMaxima"]);

            // The changed cargo keeps only order 1 and gets a new plate; CdMontagemCarga picks the
            // cargo to replace.
            var alterada = Carga(1);
            alterada["CdMontagemCarga"] = 1;
            alterada["Placa"] = "EFG4H56";
            Assert.True((bool)Chamar($"Api/MontagemCarga/alterarMontagemCarga?cdempresa=1&{Credenciais}", alterada, HttpMethod.Put)["mensagem"]);
            // Searching by the new plate finds the changed cargo, and its single order shows the
            // order list was replaced rather than merged.
            var achadas = Chamar($"Api/MontagemCarga/consultarMontagensCarga?cdempresa=1&{Credenciais}&pageCount=10&pageNumber=1", new { Placa = "EFG4H56" })["result"];
            Assert.Equal(1, achadas.Single()["PedidosVenda"].Count());
        }

        [Fact]
        public void MontagemCarga_TokenDataOuPesoInvalidos()
        {
            string falha = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
            // Every endpoint answers a wrong or empty CNPJ/token pair with the same Message text.
            Assert.Equal(falha, (string)Chamar("Api/MontagemCarga/consultaMontagemCarga?cdEmpresa=1&CNPJ=11222333000181&token=errado&codigoMontagemCarga=1", null, HttpMethod.Get)["Message"]);
            Assert.Equal(falha, (string)Chamar("Api/MontagemCarga/inserirMontagemCarga?cdempresa=1&CNPJ=11222333000181&token=errado", Carga(1))["Message"]);
            var alterada = Carga(1);
            alterada["CdMontagemCarga"] = 1;
            Assert.Equal(falha, (string)Chamar("Api/MontagemCarga/alterarMontagemCarga?cdempresa=1&CNPJ=&token=", alterada, HttpMethod.Put)["Message"]);
            Assert.Equal(falha, (string)Chamar("Api/MontagemCarga/consultarMontagensCarga?cdempresa=1&CNPJ=11222333000181&token=errado&pageCount=10&pageNumber=1", new { })["Message"]);
            var passada = Carga(1);
            // A past delivery date is refused on insert; the expected message ends with a space.
            passada["DataEntrega"] = "2020-01-01";
            Assert.Equal("A 'Data de Entrega' não pode ser inferior a data atual ", (string)Chamar($"Api/MontagemCarga/inserirMontagemCarga?cdempresa=1&{Credenciais}", passada)["Message"]);
            var pesada = Carga(1);
            // One order at 9000 goes over the carrier's weight limit; this message comes back
            // under result, not Message.
            pesada["PedidosVenda"][0]["PesoBruto"] = 9000;
            Assert.Equal("o peso excedeu o limite descrito no cadastro de transportadora", (string)Chamar($"Api/MontagemCarga/inserirMontagemCarga?cdempresa=1&{Credenciais}", pesada)["result"]);
        }
    }
}
