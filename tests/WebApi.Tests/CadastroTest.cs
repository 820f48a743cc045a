/*
 * Covers the cadastro lookup routes: each test calls api/cadastro with the token taken in the
 * constructor, mostly through Get. The tests check list contents and order, filtering by a parent
 * code, and the validation messages. Expected values come from data the tests assume is already
 * stored for company 1, and the CEP lookups that need the outside service run inside
 * Contexto.ServicosExternos.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class CadastroTest
    {
        private readonly string token;

        /// <summary>
        /// xUnit runs this constructor for every test: a Contexto is built first, then a token is
        /// fetched for the calls.
        /// </summary>
        public CadastroTest()
        {
            new Contexto();
            token = Contexto.Token();
        }

        /// <summary>
        /// A GET that can still carry a body; the carrier test sends its filter this way.
        /// </summary>
        private JObject Get(string caminho, object corpo = null)
        {
            return Contexto.Chamar(HttpMethod.Get, "api/cadastro/" + caminho, corpo, token);
        }

        [Fact]
        public void ConsultaTipo_DevolveAsLinhasDoDominio()
        {
            var r = Get("consultaTiposCliente?cdempresa=1");

            Assert.True((bool)r["Status"], r.ToString());
            Assert.Equal(new[] { "Varejo", "Atacado", "Distribuidor" }, r["Tipos"].Select(t => (string)t["TipoCliente"]));
        }

        [Fact]
        public void CentrosContasECategorias_FiltramPeloPai()
        {
            // With cdCentroCustoPai, only the children of centre 2 come back, codes 3 and 4;
            // without it, all four are listed.
            Assert.Equal(new[] { 3, 4 }, Get("consultaCentrosDeCusto?cdempresa=1&cdCentroCustoPai=2")["Centros"].Select(c => (int)c["CdCentroCusto"]));
            Assert.Equal(4, Get("consultaCentrosDeCusto?cdempresa=1")["Centros"].Count());
            Assert.Equal(3, Get("consultaTiposContaContabil?cdempresa=1")["TipoContasContabeis"].Count());
            // Filtered by type 1 and parent 1, a single account remains, shown as its code and
            // name joined by " - ".
            var contas = Get("consultaContasContabeis?cdempresa=1&cdTipoContaContabil=1&cdContaContabilPai=1")["ContasContabeis"];
            Assert.Equal("1.1 - Ativo circulante", (string)contas.Single()["ContaContabilCompleta"]);
            Assert.Equal("Alimentos", (string)Get("consultaCategoriasProduto?cdempresa=1")["Data"][0]["CategoriaProduto"]);
            Assert.Equal(2, Get("consultaSubcategoriasProduto?cdempresa=1")["Data"].Count());
        }

        [Fact]
        public void Cidades_PelaUfEmNomeOuNumero()
        {
            Assert.Equal("EX", (string)Get("consultaUfs")["Ufs"].Last()["NomeUF"]);
            // The state can be given as letters or as a number: SP lists its two cities in this
            // order, 33 gives one city, and 77 is refused as an invalid state code.
            Assert.Equal(new[] { "Campinas", "São Paulo" }, Get("consultaCidades?cdempresa=1&uf=SP")["Cidades"].Select(c => (string)c["Cidade"]));
            Assert.Equal("Rio de Janeiro", (string)Get("consultaCidades?cdempresa=1&uf=33")["Cidades"].Single()["Cidade"]);
            Assert.Equal("Erro ao consultar Cidades - O código de UF é inválido", (string)Get("consultaCidades?cdempresa=1&uf=77")["Message"]);
        }

        [Fact]
        public void ConsultaCEP_PeloServicoDeCep()
        {
            // The first two lookups run inside the ServicosExternos scope; the hyphenated CEP is
            // asked after that scope is disposed, so the test expects the format check to answer
            // without the CEP service.
            using (Contexto.ServicosExternos())
            {
                var r = Get("consultaCEP?cep=01001000");
                Assert.True((bool)r["Status"], r.ToString());
                Assert.Equal(35, (int)r["CEP"]["codigoUf"]);
                Assert.Equal("CEP não encontrado", (string)Get("consultaCEP?cep=99999999")["Message"]);
            }
            Assert.Equal("Erro ao consultar informações sobre o CEP - O CEP é inválido", (string)Get("consultaCEP?cep=01001-000")["Message"]);
        }

        [Fact]
        public void RotasVendas_ComClientesEnderecosEPessoas()
        {
            // Paging goes in the query string and the executive in the POST body; without
            // CodigoExecutivoConta, the API asks for it.
            var r = Contexto.Chamar(HttpMethod.Post, "api/cadastro/consultaRotasVendas?cdempresa=1&pageCount=10&pageNumber=1", new { CodigoExecutivoConta = 1 }, token);

            // Each level nests the next: route, clients, addresses, people, contacts.
            var cliente = r["Rotas"].Single()["Clientes"].Single();
            Assert.Equal("Mercado Bom Preço Ltda", (string)cliente["nm_cliente"]);
            Assert.Equal("33221100", (string)cliente["Enderecos"][0]["Pessoas"][0]["Contatos"][0]["Telefone"]);
            Assert.Equal("Favor informar o código do executivo de contas.",
                (string)Contexto.Chamar(HttpMethod.Post, "api/cadastro/consultaRotasVendas?cdempresa=1&pageCount=10&pageNumber=1", new { }, token)["Message"]);
        }

        [Fact]
        public void Transportadoras_ComPlacasEMotoristas()
        {
            // An empty body lists all carriers; carrier 1 carries two plates and its drivers.
            var todas = Get("consultaTransportadoras?cdempresa=1&pageCount=10&pageNumber=1", new { });
            var rapidos = todas["Transportadora"].Single(t => (int)t["CodigoTransportadora"] == 1);
            Assert.Equal(2, rapidos["Placas"].Count());
            Assert.Equal("João Motorista", (string)rapidos["Motoristas"][0]["Motorista"]);

            // RazaoSocial matches part of the name, and the same filter sent by POST finds the
            // same carrier.
            var filtradas = Get("consultaTransportadoras?cdempresa=1&pageCount=10&pageNumber=1", new { RazaoSocial = "Expressas" });
            Assert.Equal(2, (int)filtradas["Transportadora"].Single()["CodigoTransportadora"]);
            var porPost = Contexto.Chamar(HttpMethod.Post, "api/cadastro/consultaTransportadoras?cdempresa=1&pageCount=10&pageNumber=1", new { RazaoSocial = "Expressas" }, token);
            Assert.Equal(2, (int)porPost["Transportadora"].Single()["CodigoTransportadora"]);
        }
    }
}
