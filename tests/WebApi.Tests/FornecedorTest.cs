/*
 * Tests supplier insert, lookup, paging and update through the API, with a bearer token from a
 * fresh Contexto per instance. Fornecedor builds the request body with either a CNPJ or a CPF and
 * one address holding one contact; other test classes reuse it to seed a supplier.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class FornecedorTest
    {
        private readonly string token;

        public FornecedorTest()
        {
            // Only its side effects are used: a new folder and HttpContext, which the login that
            // follows relies on.
            new Contexto();
            token = Contexto.Token();
        }

        /// <summary>
        /// Returned as a JObject so tests can change fields such as RazaoSocial or CdFornecedor
        /// before posting.
        /// </summary>
        public static JObject Fornecedor(string cnpj = null, string cpf = null)
        {
            return JObject.FromObject(new
            {
                RazaoSocial = "Papelaria Central Ltda",
                NomeFantasia = "Papelaria Central",
                Cnpj = cnpj,
                Cpf = cpf,
                InscricaoEstadual = "110042490114",
                CdUsuario = 1,
                Enderecos = new[]
                {
                    new
                    {
                        Tipo = new { CdTipoEndereco = 1 }, Endereco = "Rua Direita", Numero = "10", Bairro = "Centro", Cep = "01002000", UF = "SP", Cidade = "São Paulo",
                        Pessoas = new[] { new { Nome = "Carla", Email = "carla@x.example", Cargo = new { CdCargo = 2 }, Contatos = new object[0] } }
                    }
                }
            });
        }

        private JObject Chamar(HttpMethod metodo, string caminho, object corpo = null)
        {
            return Contexto.Chamar(metodo, "Api/Fornecedor/" + caminho, corpo, token);
        }

        [Fact]
        public void Inserir_ComCondicaoEPaisPadrao()
        {
            var r = Chamar(HttpMethod.Post, "InserirFornecedor?cdempresa=1", Fornecedor(cnpj: "60701190000104"));
            // When Status is false, the whole response becomes the failure message.
            Assert.True((bool)r["Status"], r.ToString());

            var f = Chamar(HttpMethod.Get, $"SelecionarFornecedor?cdempresa=1&cdFornecedor={(int)r["CodigoFornecedor"]}&documento=")["Fornecedor"];
            // The body sends neither a billing condition nor a country, yet the stored supplier
            // has condition 2 and country 1058.
            Assert.Equal(2, (int)f["CondicaoFaturamento"]["CdCondicaoFaturamento"]);
            Assert.Equal(1058, (int)f["Pais"]["CdPais"]);
        }

        [Fact]
        public void Inserir_CpfComTamanhoErrado()
        {
            Assert.Equal("O CPF deve conter 11 caracteres", (string)Chamar(HttpMethod.Post, "InserirFornecedor?cdempresa=1", Fornecedor(cpf: "123"))["Message"]);
            // The trailing space makes this 10 digits plus one character, 11 in all, so the length
            // check passes.
            Assert.Equal("Fornecedor cadastrado!", (string)Chamar(HttpMethod.Post, "InserirFornecedor?cdempresa=1", Fornecedor(cpf: "1114447773 "))["Message"]);
        }

        [Fact]
        public void Selecionar_PorDocumentoEPaginado()
        {
            Chamar(HttpMethod.Post, "InserirFornecedor?cdempresa=1", Fornecedor(cnpj: "60701190000104"));
            var pessoa = Fornecedor(cpf: "11144477735");
            pessoa["RazaoSocial"] = "Pedro Fretes";
            Chamar(HttpMethod.Post, "InserirFornecedor?cdempresa=1", pessoa);

            // With cdFornecedor empty, the lookup goes by document.
            Assert.Equal("Pedro Fretes", (string)Chamar(HttpMethod.Get, "SelecionarFornecedor?cdempresa=1&cdFornecedor=&documento=11144477735")["Fornecedor"]["RazaoSocial"]);
            Assert.Equal("Fornecedor não encontrado", (string)Chamar(HttpMethod.Get, "SelecionarFornecedor?cdempresa=1&cdFornecedor=9&documento=")["Message"]);
            // Page 2 with one supplier per page returns the second supplier inserted.
            var pagina = Chamar(HttpMethod.Post, "SelecionarFornecedorPaginado?cdempresa=1&pageNumber=2&pageCount=1", new { })["Fornecedores"];
            Assert.Equal("Pedro Fretes", (string)pagina.Single()["RazaoSocial"]);
        }

        [Fact]
        public void Alterar_GravaAMudanca()
        {
            var f = Fornecedor(cnpj: "60701190000104");
            // The new code is written back into the body so the update targets the same supplier.
            f["CdFornecedor"] = (int)Chamar(HttpMethod.Post, "InserirFornecedor?cdempresa=1", f)["CodigoFornecedor"];
            f["NomeFantasia"] = "Papelaria Central II";

            Assert.True((bool)Chamar(HttpMethod.Put, "AlterarFornecedor?cdempresa=1", f)["Status"]);
            Assert.Equal("Papelaria Central II", (string)Chamar(HttpMethod.Get, $"SelecionarFornecedor?cdempresa=1&cdFornecedor={f["CdFornecedor"]}&documento=")["Fornecedor"]["NomeFantasia"]);
        }
    }
}
