/*
 * Covers the financial API: open and overdue receivables, boleto generation, lookup and
 * cancellation, invoice lookup, detailed statements, client credit and the overdue-client report.
 * Each instance gets a fresh Contexto through a field initializer, which runs before the
 * constructor, so the services process, the login and the connection string all use the new
 * folder. The constructor seeds two products and one integration sale whose receivable has two
 * parcels, 40.00 and 24.80, and keeps the order code in pedido. VencerPrimeiraParcela moves the
 * first parcel five days into the past, making it overdue for the tests that call it.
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
    public class FinanceiroTest : IDisposable
    {
        private const string Credenciais = "CNPJ=11222333000181&token=token-integracao-exemplo&codigoEmpresa=1";
        /// <summary>
        /// Kept as a field because the boleto tests read generated files under contexto.Pasta.
        /// </summary>
        private readonly Contexto contexto = new Contexto();
        private readonly IDisposable servicos;
        private readonly string conexao;
        private readonly string token;
        /// <summary>
        /// Order code returned in ValorRetorno by the sale call; the boleto and cancellation calls
        /// pass it as codigoPedido.
        /// </summary>
        private readonly int pedido;

        public FinanceiroTest()
        {
            servicos = Contexto.ServicosExternos();
            token = Contexto.Token();
            conexao = WebApi.Helpers.Methods.GetConnectionStringEmpresa(1);
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m), token);
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("DET-1", "Detergente", 2.50m), token);
            // a venda grava o cliente 2 e a conta a receber em duas parcelas (40,00 e 24,80)
            pedido = (int)Contexto.Chamar(HttpMethod.Post, "Api/Venda/Venda?" + Credenciais, VendaIntegracaoTest.Venda())["ValorRetorno"];
        }

        public void Dispose()
        {
            servicos.Dispose();
        }

        /// <summary>
        /// Credentials travel in the query string, and parametros must start with "&amp;" to extend
        /// it; no bearer token is sent.
        /// </summary>
        private static JObject Get(string acao, string parametros)
        {
            return Contexto.Chamar(HttpMethod.Get, $"api/Financeiro/{acao}?{Credenciais}{parametros}");
        }

        /// <summary>
        /// tipoRetorno 0 yields a PDF file and 1 an HTML page, as the boleto test checks; client 2
        /// is the one the sale created.
        /// </summary>
        private JObject Boleto(short tipoRetorno)
        {
            return Get("GerarBoleto", $"&codigoAluno=2&codigoPedido={pedido}&dataVencimento=2027-01-20&tipoRetorno={tipoRetorno}");
        }

        private void VencerPrimeiraParcela()
        {
            // Only parcel 1, worth 40.00, changes; being today minus five days, it shows as 5 days
            // late in the reports.
            clsBase.Executar(conexao, "UPDATE conta_receber_parcela SET dt_parcela = @p0 WHERE cd_conta_receber_parcela = 1", DateTime.Today.AddDays(-5));
        }

        [Fact]
        public void ConsultarDadosFinanceiros_TitulosEmAbertoDoCliente()
        {
            VencerPrimeiraParcela();

            var cliente = Get("ConsultarDadosFinanceiros", "")["Itens"].Single();
            // Worked figures for client 2: open 64.8 = 40 + 24.8 over 2 titles; 1 overdue title
            // worth 40 and 5 days late; 24.8 still to fall due.
            Assert.Equal("2 64.8 2 1 24.8 5 40", string.Join(" ", cliente["CodigoAluno"], cliente["ValorTitulosAberto"], cliente["QuantidadeTitulosAberto"],
                cliente["TotalTituloVencido"], cliente["ValorTotalTituloAVencer"], cliente["TotalDiasAtraso"], cliente["ValorTotalTituloVencido"]));
            // o cliente 1 (registro RA2026001) não tem títulos
            Assert.Empty(Get("ConsultarDadosFinanceiros", "&RegistroAluno=RA2026001")["Itens"]);
        }

        [Fact]
        public void GerarBoleto_PdfEHtmlUmPorParcela()
        {
            // The first boleto is a PDF named 1.pdf and the second an HTML named 2.html, so the
            // file number advances with each boleto generated.
            var pdf = Boleto(0);
            Assert.Equal(1, (int)pdf["CodigoRetorno"]);
            Assert.EndsWith("/arquivo/empresa/1.pdf", (string)pdf["ValorRetorno"]);
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(contexto.Pasta, "arquivo/empresa/1.pdf")));

            var html = Boleto(1);
            Assert.EndsWith("/arquivo/empresa/2.html", (string)html["ValorRetorno"]);
            string pagina = File.ReadAllText(Path.Combine(contexto.Pasta, "arquivo/empresa/2.html"));
            Assert.Contains("Ana Cliente (39053344705)", pagina);
            // The second parcel's value, written with a decimal comma.
            Assert.Contains("24,80", pagina);

            // Both parcels already have a boleto, so a third request is refused.
            Assert.Equal("Ja existe boleto gerado para esse Aluno nesse pedido.", (string)Boleto(1)["MensagemRetorno"]);
        }

        [Fact]
        public void GerarBoleto_ClienteSemEndereco()
        {
            // With client 2's address removed, generation stops with the address message.
            clsBase.Executar(conexao, "DELETE FROM endereco WHERE cd_cliente = 2");

            Assert.Equal("Falha localizando endereço do aluno para geração do boleto.", (string)Boleto(1)["MensagemRetorno"]);
            // Client 1 has no receivable on this order.
            Assert.Equal("Não encontrado financeiro do pedido para o aluno informado.",
                (string)Get("GerarBoleto", $"&codigoAluno=1&codigoPedido={pedido}&dataVencimento=2027-01-20&tipoRetorno=1")["MensagemRetorno"]);
        }

        [Fact]
        public void GerarBoleto_FalhaNaVisualizacaoNaoGuardaNossoNumero()
        {
            // sem o cliente a visualização do boleto falha
            clsBase.Executar(conexao, "UPDATE cliente SET cd_cliente = 9 WHERE cd_cliente = 2");

            // CodigoRetorno 0 marks the failure, and the count shows that no parcel kept a nosso
            // número.
            Assert.Equal(0, (int)Boleto(1)["CodigoRetorno"]);
            Assert.Equal(0, clsBase.Consultar(conexao, "SELECT COUNT(*) FROM conta_receber_parcela WHERE nr_nosso_numero IS NOT NULL").Tables[0].Rows[0][0]);
        }

        [Fact]
        public void ConsultaECancelaBoleto()
        {
            Boleto(1);
            Boleto(1);

            // After two boletos, nosso número 00000000001 exists; consulting it writes a new HTML
            // file named after that number.
            Assert.EndsWith("/arquivo/empresa/00000000001.html", (string)Get("ConsultaBoleto", "&codigoAluno=2&nossoNumero=00000000001&tipoRetorno=1")["ValorRetorno"]);
            Assert.Contains("Ana Cliente", File.ReadAllText(Path.Combine(contexto.Pasta, "arquivo/empresa/00000000001.html")));
            Assert.StartsWith("Nosso Numero não encontrado", (string)Get("ConsultaBoleto", "&codigoAluno=2&nossoNumero=00000000099&tipoRetorno=1")["MensagemRetorno"]);

            // Cancelling by order returns 1, and exactly one parcel is flagged for write-off.
            Assert.Equal(1, (int)Contexto.Chamar(HttpMethod.Put, $"api/Financeiro/CancelarBoleto?{Credenciais}&codigoPedido={pedido}")["CodigoRetorno"]);
            Assert.Equal(1, clsBase.Consultar(conexao, "SELECT COUNT(*) FROM conta_receber_parcela WHERE fg_baixa_solicitada = 1").Tables[0].Rows[0][0]);
        }

        [Fact]
        public void ConsultaNFe_ExigeNossoNumero()
        {
            // A filled nosso número answers 1 even though no boleto was generated in this test; an
            // empty one gives the message.
            Assert.Equal(1, (int)Get("ConsultaNFe", "&codigoAluno=2&nossoNumero=00000000001")["CodigoRetorno"]);
            Assert.Equal("Nosso Número não informado", (string)Get("ConsultaNFe", "&codigoAluno=2&nossoNumero=")["MensagemRetorno"]);
        }

        [Fact]
        public void ConsultarDadosFinanceirosDetalhados_SituacaoPeloVencimento()
        {
            VencerPrimeiraParcela();
            // Positional insert of an attachment for receivable 1; its path shows up in the first
            // item's Anexos.
            clsBase.Executar(conexao, "INSERT INTO conta_receber_anexo VALUES (1, 'nota.pdf')");
            string periodo = "&DataInicial=2026-01-01&DataFinal=2027-12-31";

            var itens = Contexto.Chamar(HttpMethod.Get, "api/Financeiro/ConsultarDadosFinanceirosDetalhados?CNPJ=11222333000181&token=token-integracao-exemploYOUR_TOKEN_SUFFIX&codigoEmpresa=1" + periodo)["Itens"];
            // The first parcel is overdue and the second open; a trailing item with no status
            // carries the success message.
            Assert.Equal(new[] { "VENCIDO", "EM ABERTO", null }, itens.Select(i => (string)i["status_lancamento"]));
            Assert.EndsWith("/empresas/empresa/conta_pagar/nota.pdf", (string)itens[0]["Anexos"][0]["CaminhoArquivo"]);
            Assert.Equal("Requisição executada com sucesso", (string)itens.Last()["MensagemRetorno"]);
            Assert.Equal("Conjunto de informações – Código da empresa / Token / CNPJ inválidos",
                (string)Get("ConsultarDadosFinanceirosDetalhados", periodo)["Itens"].Single()["MensagemRetorno"]);
        }

        [Fact]
        public void ConsultarFinanceiroCliente_SaldoDoCreditoMenosAberto()
        {
            // Both clients get an approved credit of 100.
            clsBase.Executar(conexao, "UPDATE cliente SET vlr_credito = 100, fg_credito_aprovado = 1 WHERE cd_cliente IN (1, 2)");
            VencerPrimeiraParcela();

            var r = Contexto.Chamar(HttpMethod.Get, $"Api/Alunos/consultarFinanceiroCliente?{Credenciais}&codigoCliente=2")["Retorno"];
            // Saldo is credit minus the open amount: 100 − 64.8 = 35.2. The overdue first parcel
            // makes Inadimplente true.
            Assert.Equal("64.8 35.2 True True", string.Join(" ", r["ValorAberto"], r["Saldo"], r["Inadimplente"], r["CreditoAprovado"]));
            // o cliente 1 não tem nada em aberto
            Assert.Equal(100m, (decimal)Contexto.Chamar(HttpMethod.Get, $"Api/Alunos/consultarFinanceiroCliente?{Credenciais}&codigoCliente=1")["Retorno"]["Saldo"]);
        }

        [Fact]
        public void RelatorioClienteInadimplente_SoParcelasVencidas()
        {
            var periodo = new { DataReferenciaInicio = "2026-01-01", DataReferenciaFim = "2027-12-31" };
            string caminho = "api/Relatorios/RelatorioClienteInadimplente?cdempresa=1&CNPJ=11222333000181&token=";

            // Before any parcel is overdue, the report has nothing.
            Assert.Equal("Nenhuma informação encontrada.", (string)Contexto.Chamar(HttpMethod.Post, caminho + "token-integracao-exemplo", periodo, token)["Message"]);
            VencerPrimeiraParcela();
            var r = Contexto.Chamar(HttpMethod.Post, caminho + "token-integracao-exemplo", periodo, token);
            // The five days match the shift made by VencerPrimeiraParcela.
            Assert.Equal("Vencido há 5 dias", (string)r["RelatorioClientesInadinplentes"].Single()["Ocorrencia"]);
            // A wrong integration token fails validation even with a valid bearer login.
            Assert.StartsWith("Falha na validação", (string)Contexto.Chamar(HttpMethod.Post, caminho + "errado", periodo, token)["Message"]);
        }
    }
}
