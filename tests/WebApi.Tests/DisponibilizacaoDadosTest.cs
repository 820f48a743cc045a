/*
 * Exercises the data-provision reports (sales, billing, financial, clients, stock) and the
 * e-commerce stock lookup through the full Web API pipeline. The constructor builds a fresh
 * database folder with Contexto, starts the external services process, logs in, and seeds two
 * products, one integration sale, one supplier and one payable account. Each test then queries the
 * reports against that seed. Relatorio sends the filter as a JSON body on a GET, with the company
 * credentials in the query string and the login token as bearer. Dispose stops the services
 * process when this instance started it.
 */
using System;
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class DisponibilizacaoDadosTest : IDisposable
    {
        /// <summary>
        /// Default report credentials, with the CNPJ written with its punctuation; the validation
        /// test sends it as bare digits instead.
        /// </summary>
        private const string Credenciais = "cdempresa=1&CNPJ=11.222.333/0001-81&token=token-integracao-exemplo";
        private readonly IDisposable servicos;
        private readonly string token;

        public DisponibilizacaoDadosTest()
        {
            // Only its side effects are used: DataDirectory and the current directory point at a
            // new folder, and HttpContext.Current gets a request with a session.
            new Contexto();
            servicos = Contexto.ServicosExternos();
            // Runs after Contexto, so the login goes to the database in the new folder.
            token = Contexto.Token();
            // ARZ-5 is inserted first; the stock and e-commerce tests refer to it as product 1.
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("ARZ-5", "Arroz", 24.90m), token);
            Contexto.Chamar(HttpMethod.Post, "api/Produto/InserirProduto?cdEmpresa=1", ProdutoTest.Produto("DET-1", "Detergente", 2.50m), token);
            // venda do cliente 2 (dois itens, duas parcelas a receber) e conta a pagar do fornecedor 1 (duas parcelas)
            Contexto.Chamar(HttpMethod.Post, "Api/Venda/Venda?CNPJ=11222333000181&token=token-integracao-exemplo&codigoEmpresa=1", VendaIntegracaoTest.Venda());
            Contexto.Chamar(HttpMethod.Post, "Api/Fornecedor/InserirFornecedor?cdempresa=1", FornecedorTest.Fornecedor(cnpj: "60701190000104"), token);
            Contexto.Chamar(HttpMethod.Post, "Api/Pagamentos/InserirContaPagar?cdempresa=1", ContaPagarTest.Conta(), token);
        }

        public void Dispose()
        {
            servicos.Dispose();
        }

        private JObject Relatorio(string nome, object filtro, string credenciais = Credenciais)
        {
            // The report name is appended to the action prefix, so "Vendas" calls
            // disponibilizaDadosVendas.
            return Contexto.Chamar(HttpMethod.Get, $"api/DisponibilizacaoDados/disponibilizaDados{nome}?{credenciais}", filtro, token);
        }

        [Fact]
        public void Vendas_ItensDoPedidoPorDocumentoEPagina()
        {
            // Filtering by the customer's CPF returns both sale items in order: ARZ-5 with 2 units
            // and DET-1 with 6.
            var itens = Relatorio("Vendas", new { Cpf = "390.533.447-05" })["RelatorioVendas"];
            Assert.Equal(new[] { "ARZ-5 2 Paula Vendas LOJA-1001", "DET-1 6 Paula Vendas LOJA-1001" },
                itens.Select(i => $"{i["CodigoProduto"]} {i["QuantidadeSolicitada"]} {i["NomeExecutivoConta"]} {i["PedidoVendaSite"]}"));

            // With one row per page, page 2 holds the second item, DET-1.
            Assert.Equal("DET-1", (string)Relatorio("Vendas", new { PageNumber = 2, PageCount = 1 })["RelatorioVendas"].Single()["CodigoProduto"]);
            // A CNPJ with no sales gives the not-found message in place of a list.
            Assert.Equal("Informações não encontradas", (string)Relatorio("Vendas", new { Cnpj = "11444777000161" })["Message"]);
        }

        [Fact]
        public void Faturamento_ItensDaNotaPelaMovimentacao()
        {
            string xml = "<nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\"><NFe><infNFe versao=\"4.00\" Id=\"NFe35261211222333000181550010000012341000012345\">" +
                "<ide><nNF>1234</nNF><serie>1</serie><dhEmi>2026-12-13T10:00:00-03:00</dhEmi></ide><emit><CNPJ>11222333000181</CNPJ></emit><dest><CPF>39053344705</CPF></dest>" +
                "<det nItem=\"1\"><prod><cProd>ARZ-5</cProd><xProd>Arroz</xProd><qCom>2.0000</qCom><vUnCom>24.9000</vUnCom><vProd>49.80</vProd></prod></det>" +
                "<total><ICMSTot><vProd>49.80</vProd><vNF>49.80</vNF></ICMSTot></total></infNFe></NFe></nfeProc>";
            // The billing report only has rows once the invoice XML is posted for order 1; its
            // single item is ARZ-5, 2 units, total 49.80.
            Contexto.Chamar(HttpMethod.Post, "Api/Venda/EnviarXML?cdEmpresa=1&cdPedidoVenda=1", new { NfXML = xml }, token);

            var item = Relatorio("Faturamento", new { TipoMovimentacao = "SAIDA" })["RelatorioFaturamento"].Single();
            Assert.Equal("1234 Ana Cliente ARZ-5 49.8", $"{item["NumeroNFe"]} {item["RazaoSocial"]} {item["CodigoProduto"]} {item["ValorTotal"]}");
            // The same invoice does not match an ENTRADA movement.
            Assert.Equal("Informações não encontradas", (string)Relatorio("Faturamento", new { TipoMovimentacao = "ENTRADA" })["Message"]);
        }

        [Fact]
        public void Financeiro_ReceberEPagarPeloTipo()
        {
            // With no filter, all four parcels come back: two receivable from the sale and two
            // payable from the supplier account.
            Assert.Equal(4, Relatorio("Financeiro", null)["RelatorioFinanceiro"].Count());

            // Restricting to PAGAR with an upper bound on the expected date leaves one parcel,
            // worth 150 and not settled ("N").
            var pagar = Relatorio("Financeiro", new { TipoConta = "PAGAR", DataPrevistaAte = "2027-01-31" })["RelatorioFinanceiro"].Single();
            Assert.Equal("Papelaria Central Ltda 150 N 2027-01-10", $"{pagar["RazaoSocial"]} {pagar["ValorPrevisto"]} {pagar["Liquidado"]} {pagar["DataPrevista"]:yyyy-MM-dd}");
        }

        [Fact]
        public void Clientes_ComExecutivosEnderecosPessoasETelefones()
        {
            // The client is found with Ativo true; the last assertion shows that the same code
            // without Ativo returns the not-found message.
            var cliente = Relatorio("Clientes", new { Ativo = true, CodigoCliente = 1 })["RelatorioClientes"].Single();
            Assert.Equal("Paula Vendas", (string)cliente["Executivos"].Single()["NomeExecutivo"]);
            // The client has one address with one contact person, who has one phone.
            var pessoa = cliente["Enderecos"].Single()["Pessoas"].Single();
            Assert.Equal("Marcos Compras 33221100", $"{pessoa["NomePessoa"]} {pessoa["Telefones"].Single()["NumeroTelefone"]}");

            Assert.Equal("Informações não encontradas", (string)Relatorio("Clientes", new { CodigoCliente = 1 })["Message"]);
        }

        [Fact]
        public void Estoque_FisicoPorInventarioEReservadoPelosPedidos()
        {
            // Receives 100 units of product 1 (ARZ-5) into inventory 2, which sets the physical
            // quantity checked below.
            Contexto.Chamar(HttpMethod.Post, "api/Recebimento/EnviarRecebimento?cdempresa=1", new
            {
                ContaContabil = new { CdContaContabil = 3 }, PrazoFaturamento = new { CdCondicaoFaturamento = 2 }, Cliente = new { CdCliente = 1 },
                Inventario = new { CdInventario = 2 }, DtPedido = "2026-12-13", CdUsuario = 1, MateriasPrimas = new object[0],
                Produtos = new[] { new { CdProduto = 1, Quantidade = 100m, ValorUnitario = 20m, DtPrevisaoEntrega = "2026-12-20" } }
            }, token);

            var arroz = Relatorio("Estoque", new { CodigoProduto = "ARZ-5", Inventario = "Terceiros em minha posse - Mercado Bom Preço" })["RelatorioEstoque"].Single();
            // Physical 100 comes from the receipt; reserved 2 comes from the ARZ-5 line of the
            // seeded sale.
            Assert.Equal(new[] { 100m, 2m }, new[] { (decimal)arroz["QuantidadeFisico"], (decimal)arroz["QuantidadeReservada"] });
            // Nothing was received into the other inventory, so the lookup finds nothing.
            Assert.Equal("Informações não encontradas", (string)Relatorio("Estoque", new { CodigoProduto = "ARZ-5", Inventario = "Estoque próprio" })["Message"]);
        }

        [Fact]
        public void ValidacaoDoTokenEDoCnpj()
        {
            const string falha = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
            // A wrong token, an empty token and an unknown company each produce their own message.
            Assert.Equal(falha, (string)Relatorio("Vendas", null, "cdempresa=1&CNPJ=11222333000181&token=errado")["Message"]);
            Assert.Equal("Token não informado", (string)Relatorio("Vendas", null, "cdempresa=1&CNPJ=11222333000181&token=")["Message"]);
            Assert.Equal("Não existe empresa para o código", (string)Relatorio("Vendas", null, "cdempresa=99&CNPJ=11222333000181&token=token-integracao-exemplo")["Message"]);
        }

        [Fact]
        public void AtualizaEstoqueFilialeCommerce_PublicacoesDoProdutoComEstoque()
        {
            // Positional insert into the product-to-e-commerce link table for product 1; product 2
            // has no such row, so its Table1 is empty.
            clsBase.Executar(WebApi.Helpers.Methods.GetConnectionStringEmpresa(1), "INSERT INTO produto_dado_integracao_ecommerce VALUES (1, 1, 1, 1, 1)");

            // This route takes the token in the query string and sends no bearer header.
            var r = Contexto.Chamar(HttpMethod.Get, "api/Empresa/AtualizaEstoqueFilialeCommerce?token=token-integracao-exemplo&codigoEmpresa=1&codigoProduto=1");
            Assert.Equal("token-mercado-livre-exemplo", (string)r["Table"].Single()["ds_login_webservice"]);
            Assert.Equal("ARZ-5 1", $"{r["Table1"].Single()["nr_codigo_produto"]} {r["Table1"].Single()["cd_plataforma_ecommerce"]}");
            Assert.Empty(Contexto.Chamar(HttpMethod.Get, "api/Empresa/AtualizaEstoqueFilialeCommerce?token=token-integracao-exemplo&codigoEmpresa=1&codigoProduto=2")["Table1"]);
            // A wrong token answers HTTP 401 instead of a message body.
            Assert.Equal(401, (int)Contexto.Chamar(HttpMethod.Get, "api/Empresa/AtualizaEstoqueFilialeCommerce?token=x&codigoEmpresa=1&codigoProduto=1")["HttpStatus"]);
        }
    }
}
