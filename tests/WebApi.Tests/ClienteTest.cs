/*
 * Tests the client API under Api/Cliente. Cliente builds a full request body as a JObject so each
 * test can remove or replace fields; Inserir posts it and returns the new code, and Selecionar
 * reads it back. Most tests therefore run insert, then select, then check or alter. Keys are read
 * exactly as the API writes them, lowercase status and returnObj but Message and Status elsewhere,
 * since JObject lookups are case-sensitive. The tests assume stored data for company 1, such as
 * executive 1 and one client.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class ClienteTest
    {
        private readonly string token;

        public ClienteTest()
        {
            new Contexto();
            token = Contexto.Token();
        }

        /// <summary>
        /// Callers pass cnpj, cpf or neither; whatever is not passed serializes as JSON null. The
        /// body nests one address with one person and one phone, and refers to other records only
        /// by code.
        /// </summary>
        private static JObject Cliente(string cnpj = null, string cpf = null)
        {
            return JObject.FromObject(new
            {
                Cnpj = cnpj,
                Cpf = cpf,
                RazaoSocial = "Distribuidora Exemplo Ltda",
                NomeFantasia = "Exemplo",
                InscricaoEstadual = "635041247117",
                Tipo = new { CdTipoCliente = 3 },
                Regiao = new { CdRegiao = 1 },
                CdUsuario = 1,
                ExecutivosConta = new[] { new { CdExecutivoConta = 1 } },
                Enderecos = new[]
                {
                    new
                    {
                        Tipo = new { CdTipoEndereco = 1 }, Endereco = "Avenida Paulista", Numero = "1000", Bairro = "Bela Vista", Cep = "01310100", UF = "SP", Cidade = "São Paulo",
                        Pessoas = new[]
                        {
                            new { Nome = "Rita", Email = "rita@x.example", Cargo = new { CdCargo = 1 }, Contatos = new[] { new { Tipo = new { CdTipoTelefone = 2 }, Ddd = 11, Ddi = 55, Telefone = "912345678" } } }
                        }
                    }
                }
            });
        }

        private JObject Chamar(HttpMethod metodo, string caminho, object corpo = null)
        {
            return Contexto.Chamar(metodo, "Api/Cliente/" + caminho, corpo, token);
        }

        /// <summary>
        /// The bool? cast turns a missing status into null, so a failed insert fails the assertion
        /// with the full response instead of throwing on the cast.
        /// </summary>
        private int Inserir(JObject cliente)
        {
            var r = Chamar(HttpMethod.Post, "inserir?cdempresa=1", cliente);
            Assert.True((bool?)r["status"] == true, r.ToString());
            return (int)r["returnObj"];
        }

        /// <summary>
        /// filtro is appended as is; callers pass both cdCliente and Documento, with one of them
        /// empty.
        /// </summary>
        private JObject Selecionar(string filtro)
        {
            return Chamar(HttpMethod.Get, "SelecionarCliente?cdempresa=1&" + filtro);
        }

        [Fact]
        public void Inserir_GravaEnderecosPessoasTelefonesNaCondicaoPadrao()
        {
            // No CondicaoFaturamento is sent, so the stored value 2 is the one the API fills in;
            // the executive's name comes from the stored executive 1, not from the body.
            int codigo = Inserir(Cliente(cnpj: "45723174000110"));

            var c = Selecionar($"cdCliente={codigo}&Documento=")["returnObj"];
            Assert.Equal("Distribuidora Exemplo Ltda", (string)c["RazaoSocial"]);
            Assert.Equal(2, (int)c["CondicaoFaturamento"]["CdCondicaoFaturamento"]);
            Assert.Equal("912345678", (string)c["Enderecos"][0]["Pessoas"][0]["Contatos"][0]["Telefone"]);
            Assert.Equal("Paula Vendas", (string)c["ExecutivosConta"][0]["Nome"]);
        }

        [Fact]
        public void Inserir_ValidacaoDoCorpo()
        {
            // Each body breaks one rule: an empty razão social, neither Cnpj nor Cpf, an empty
            // Pessoas array, and no Enderecos key at all. An empty list and a missing field get
            // different messages.
            var semRazao = Cliente(cnpj: "45723174000110");
            semRazao["RazaoSocial"] = "";
            var semDocumento = Cliente();
            var semPessoas = Cliente(cpf: "52998224725");
            semPessoas["Enderecos"][0]["Pessoas"] = new JArray();
            var semEnderecos = Cliente(cpf: "52998224725");
            semEnderecos.Remove("Enderecos");

            Assert.Equal("É necessário informar a razão social", (string)Chamar(HttpMethod.Post, "inserir?cdempresa=1", semRazao)["Message"]);
            Assert.Equal("O campo Cpf deve ser informado quando o campo Cnpj não for informado", (string)Chamar(HttpMethod.Post, "inserir?cdempresa=1", semDocumento)["Message"]);
            Assert.Equal("O campo Pessoas deve ter ao menos um item", (string)Chamar(HttpMethod.Post, "inserir?cdempresa=1", semPessoas)["Message"]);
            Assert.Equal("O campo Enderecos deve ser informado", (string)Chamar(HttpMethod.Post, "inserir?cdempresa=1", semEnderecos)["Message"]);
        }

        [Fact]
        public void SelecionarCliente_PorDocumentoOuCodigoDesconhecido()
        {
            int codigo = Inserir(Cliente(cpf: "52998224725"));

            // A lookup by document alone finds the inserted client; an unknown code gives
            // not-found, and a 3-digit document is refused because it has neither 11 nor 14
            // digits.
            Assert.Equal(codigo, (int)Selecionar("cdCliente=&Documento=52998224725")["returnObj"]["CdCliente"]);
            Assert.Equal("Cliente não encontrado", (string)Selecionar("cdCliente=99&Documento=")["Message"]);
            Assert.EndsWith("CPF ou CNPJ informados não contém 11 ou 14 dígitos.", (string)Selecionar("cdCliente=&Documento=123")["Message"]);
        }

        [Fact]
        public void SelecionarClientesPaginado_FiltraEPagina()
        {
            Inserir(Cliente(cnpj: "45723174000110"));

            // RazaoSocial matches part of the name and finds only the inserted client.
            var ltda = Chamar(HttpMethod.Post, "SelecionarClientesPaginado?cdempresa=1&pageNumber=1&pageCount=10", new { RazaoSocial = "Distribuidora" })["returnObj"];
            Assert.Equal("45723174000110", (string)ltda.Single()["Cnpj"]);
            // With one row per page, page 2 is the second row in the API's order, which the test
            // expects to be the client already stored rather than the one just inserted.
            var segunda = Chamar(HttpMethod.Post, "SelecionarClientesPaginado?cdempresa=1&pageNumber=2&pageCount=1", new { })["returnObj"];
            Assert.Equal("Mercado Bom Preço Ltda", (string)segunda.Single()["RazaoSocial"]);
        }

        [Fact]
        public void Alterar_GravaAMudanca()
        {
            int codigo = Inserir(Cliente(cpf: "52998224725"));
            // The body sent to alterar is the one just read back, so fields not changed here carry
            // their stored values.
            var c = (JObject)Selecionar($"cdCliente={codigo}&Documento=")["returnObj"];
            c["RazaoSocial"] = "José da Silva ME";
            c["CondicaoFaturamento"] = JObject.FromObject(new { CdCondicaoFaturamento = 3 });
            c["Enderecos"][0]["Numero"] = "55";

            Assert.True((bool)Chamar(HttpMethod.Put, "alterar?cdempresa=1", c)["Status"]);
            var alterado = Selecionar($"cdCliente={codigo}&Documento=")["returnObj"];
            Assert.Equal("José da Silva ME", (string)alterado["RazaoSocial"]);
            // NomeFantasia was not touched and must survive; Single on Enderecos checks that the
            // edited address was updated in place rather than added.
            Assert.Equal("Exemplo", (string)alterado["NomeFantasia"]);
            Assert.Equal(3, (int)alterado["CondicaoFaturamento"]["CdCondicaoFaturamento"]);
            Assert.Equal("55", (string)alterado["Enderecos"].Single()["Numero"]);
        }

        [Fact]
        public void Alterar_SemCodigoCondicaoOuTipoDolar()
        {
            var c = Cliente(cpf: "52998224725");
            // CdCliente and TipoDolar are set but there is no CondicaoFaturamento, so the first
            // call fails on the condition code.
            c["CdCliente"] = 1;
            c["TipoDolar"] = 0;
            // Mensagem re-sends the same JObject each time, so the changes below accumulate: the
            // third call lacks both TipoDolar and CdCliente.
            string Mensagem() => (string)Chamar(HttpMethod.Put, "alterar?cdempresa=1", c)["Message"];

            Assert.EndsWith("O código de condição de faturamento não pode ser nulo", Mensagem());
            c["CondicaoFaturamento"] = JObject.FromObject(new { CdCondicaoFaturamento = 1 });
            c.Remove("TipoDolar");
            Assert.EndsWith("O código de tipo de dolar não pode ser nulo", Mensagem());
            c.Remove("CdCliente");
            Assert.EndsWith("O código do cliente não pode ser nulo", Mensagem());
        }

        [Fact]
        public void ConsultaSintegra_PeloCadastroDeContribuintes()
        {
            // Looks up a CNPJ in a state and expects the inscrição, address, state and regime;
            // NomeFantasia must differ from the system configuration's own company name.
            var achado = Chamar(HttpMethod.Get, "ConsultaSintegra?cdempresa=1&CNPJ=45723174000110&UF=SP")["sintegra"];
            Assert.Equal("635041247117", (string)achado["InscricaoEstadual"]);
            Assert.Equal("AVENIDA PAULISTA", (string)achado["Endereco"]["Endereco"]);
            Assert.Equal(2, (int)achado["RegimeApuracaoFiscal"]);
            Assert.Equal("SP", (string)achado["Endereco"]["NomeUF"]);
            Assert.NotEqual((string)achado["NomeFantasia"], egestao.Negocio.clsStaticConfiguracaoSistema.objConfig.RazaoSocialEmpresa);

            // A CNPJ not registered as a taxpayer in the state gives Status false.
            var ausente = Chamar(HttpMethod.Get, "ConsultaSintegra?cdempresa=1&CNPJ=99888777000166&UF=SP");
            Assert.False((bool)ausente["Status"]);
            Assert.EndsWith("CNPJ da consulta não cadastrado como contribuinte na UF", (string)ausente["Message"]);
        }
    }
}
