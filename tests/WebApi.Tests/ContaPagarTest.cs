/*
 * Tests the payables API under Api/Pagamentos. The constructor inserts a supplier through the
 * Fornecedor API, and Conta builds a payable for supplier 1 with two instalments of 150. The tests
 * insert, select, filter, alter and delete against that data, assuming codes start at 1 in every
 * test: the first payable is 1 and its instalments are 1 and 2. One test marks an instalment paid
 * by writing directly to the company database.
 */
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class ContaPagarTest
    {
        private readonly string token;

        /// <summary>
        /// xUnit runs this for each test; the supplier inserted here is the one Conta refers to as
        /// CdFornecedor 1, and the insert's response is not checked.
        /// </summary>
        public ContaPagarTest()
        {
            new Contexto();
            token = Contexto.Token();
            Contexto.Chamar(HttpMethod.Post, "Api/Fornecedor/InserirFornecedor?cdempresa=1", FornecedorTest.Fornecedor(cnpj: "60701190000104"), token);
        }

        /// <summary>
        /// Both instalments share type, bank 237 and value 150 and fall due a month apart, so the
        /// default total of 300 equals their sum; passing another total breaks that.
        /// </summary>
        internal static JObject Conta(string documento = "NF-1001", decimal total = 300)
        {
            var parcela = new { TipoDocumento = new { CdTipoDocumento = 1 }, Banco = new { CdBanco = 237 }, ValorParcela = 150m, Vencimento = "2027-01-10" };
            return JObject.FromObject(new
            {
                Fornecedor = new { CdFornecedor = 1 },
                ContaContabil = new { CdContaContabil = 5 },
                TipoDocumento = new { CdTipoDocumento = 1 },
                CentroCusto = new { CdCentroCusto = 1 },
                NrDocumento = documento,
                DataEmissao = "2026-12-01",
                DataDespesa = "2026-12-01",
                ValorTotal = total,
                CdUsuario = 1,
                Observacao = "papel A4",
                Parcelas = new object[] { parcela, new { parcela.TipoDocumento, parcela.Banco, parcela.ValorParcela, Vencimento = "2027-02-10" } }
            });
        }

        private JObject Chamar(HttpMethod metodo, string caminho, object corpo = null)
        {
            return Contexto.Chamar(metodo, "Api/Pagamentos/" + caminho, corpo, token);
        }

        private JToken Parcelas(string documento, bool paga = false)
        {
            // contaPaga selects paid (true) or open (false) instalments of the document;
            // interpolation writes the bool as True or False.
            return Chamar(HttpMethod.Get, $"SelecionarParcelas?cdempresa=1&nrDocumento={documento}&contaPaga={paga}")["Parcelas"];
        }

        [Fact]
        public void Inserir_ComParcelasParaFornecedorExistente()
        {
            // The first payable gets code 1, and its instalments are numbered n/total: 1/2 and
            // 2/2.
            var r = Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta());
            Assert.Equal(1, (int)r["CdContaPagar"]);

            var conta = Chamar(HttpMethod.Get, "SelecionarContaPagar?cdempresa=1&cdContaPagar=1&contaPaga=false")["Conta"];
            Assert.Equal("60701190000104", (string)conta["Fornecedor"]["Cnpj"]);
            Assert.Equal(new[] { "1/2", "2/2" }, Parcelas("NF-1001").Select(p => (string)p["NumeroParcela"]));
        }

        [Fact]
        public void SelecionarContaPagar_ComAsSuasParcelas()
        {
            Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta());
            Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta("NF-2002"));

            // Code 2 is the second insert; its instalments come back in due order, January then
            // February. With an empty code, a payable with two instalments still comes back.
            var parcelas = Chamar(HttpMethod.Get, "SelecionarContaPagar?cdempresa=1&cdContaPagar=2&contaPaga=false")["Conta"]["Parcelas"];
            Assert.Equal(new[] { 1, 2 }, parcelas.Select(p => ((System.DateTime)p["Vencimento"]).Month));
            Assert.Equal(2, Chamar(HttpMethod.Get, "SelecionarContaPagar?cdempresa=1&cdContaPagar=&contaPaga=false")["Conta"]["Parcelas"].Count());
        }

        [Fact]
        public void Inserir_ContaInvalida()
        {
            var semFornecedor = Conta();
            semFornecedor["Fornecedor"] = JObject.FromObject(new { CdFornecedor = 77 });

            // A total of 299 against instalments of 150 + 150 = 300 is refused with both sums in
            // the message; an unknown supplier 77 and a null NrDocumento are refused too.
            Assert.EndsWith("Total Parcelas: 300.0 | Total conta: 299.0", (string)Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta(total: 299))["Message"]);
            Assert.EndsWith("O fornecedor informado não existe (código 77)", (string)Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", semFornecedor)["Message"]);
            Assert.Equal("O campo 'NrDocumento' deve ser informado", (string)Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta(documento: null))["Message"]);
        }

        [Fact]
        public void SelecionarParcelas_PagasOuEmAberto()
        {
            Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta());
            // The company database's connection string is read from empresa_admin.ds_banco for
            // company 1, and instalment 1 is marked paid there directly.
            clsBase.Executar(clsBase.Consultar(clsBase.ConexaoAdmin, "SELECT ds_banco FROM empresa_admin WHERE cd_empresa_admin = 1").Tables[0].Rows[0][0].ToString(),
                "UPDATE conta_pagar_parcela SET dt_pagamento = '2027-01-05 00:00:00' WHERE cd_conta_pagar_parcela = 1");

            // After that, the paid query lists only instalment 1 and the open query only
            // instalment 2.
            Assert.Equal(1, (int)Parcelas("NF-1001", paga: true).Single()["CdParcela"]);
            Assert.Equal(2, (int)Parcelas("NF-1001").Single()["CdParcela"]);
            Assert.EndsWith("O número de documento deve ser informado", (string)Chamar(HttpMethod.Get, "SelecionarParcelas?cdempresa=1&nrDocumento=&contaPaga=false")["Message"]);
        }

        [Fact]
        public void SelecionarParcelasPaginado_Filtros()
        {
            Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta());
            Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta("NF-2002"));
            // Quantas posts the filter and counts the instalments on page 1 of size 10, which is
            // room for all four.
            int Quantas(object filtro) => Chamar(HttpMethod.Post, "SelecionarParcelasPaginado?cdempresa=1&pageNumber=1&pageCount=10", filtro)["Parcelas"].Count();

            // Two payables of two instalments give 4. A January end date keeps the first
            // instalment of each (2), one document keeps its 2, and supplier 2 and paid accounts
            // give 0. Bank 237 with part of the observation still matches all 4.
            Assert.Equal(4, Quantas(new { }));
            Assert.Equal(2, Quantas(new { DataVencimentoAte = "2027-01-31" }));
            Assert.Equal(2, Quantas(new { NrDocumento = "NF-2002" }));
            Assert.Equal(0, Quantas(new { Fornecedor = new { CdFornecedor = 2 } }));
            Assert.Equal(0, Quantas(new { ContasPagas = true }));
            Assert.Equal(4, Quantas(new { Banco = new { CdBanco = 237 }, Observacao = "A4" }));
        }

        [Fact]
        public void AlterarEExcluirParcela()
        {
            Chamar(HttpMethod.Post, "InserirContaPagar?cdempresa=1", Conta());
            // The total of 320 equals the new instalments, 150 + 170; the CdParcela values tie
            // each instalment to the stored one.
            var conta = Conta(total: 320);
            conta["CdContaPagar"] = 1;
            conta["Parcelas"][0]["CdParcela"] = 1;
            conta["Parcelas"][1]["CdParcela"] = 2;
            conta["Parcelas"][1]["ValorParcela"] = 170;

            Assert.True((bool)Chamar(HttpMethod.Put, "AlterarContaPagar?cdempresa=1", conta)["Status"]);
            Assert.Equal(170m, (decimal)Parcelas("NF-1001")[1]["ValorParcela"]);
            // sem fornecedor, conta contábil e tipo de documento, a conta fica com os que tem
            conta.Remove("Fornecedor");
            conta.Remove("ContaContabil");
            conta.Remove("TipoDocumento");
            Assert.True((bool)Chamar(HttpMethod.Put, "AlterarContaPagar?cdempresa=1", conta)["Status"]);
            Assert.Equal(5, (int)Chamar(HttpMethod.Get, "SelecionarContaPagar?cdempresa=1&cdContaPagar=1&contaPaga=false")["Conta"]["ContaContabil"]["CdContaContabil"]);
            // Deleting instalment 2 leaves one open instalment for the document.
            Assert.True((bool)Chamar(HttpMethod.Delete, "ExcluirParcela?cdempresa=1&cdContaPagar=1&cdParcela=2&cdUsuario=1")["Status"]);
            Assert.Equal(1, Parcelas("NF-1001").Count());
        }
    }
}
