// Stand-in for the business layer's sales order report (egestao.Paginas.Relatorios.relatorioPedidoVendaDetalhe):
// writes the order's data as HTML and turns it into a PDF (NReco stand-in, wkhtmltopdf).
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using egestao.Negocio;
using egestao.Negocio.Segmento.Terceirista;
using NReco.PdfGenerator;

namespace egestao.Paginas.Relatorios
{
    public class relatorioPedidoVendaDetalhe
    {
        /// <summary>Gera o PDF do pedido da empresa da sessão na pasta da empresa (sob egestao.caminho.fisico, em minúsculas como o link a lê) e devolve o caminho do arquivo.</summary>
        public string geraPedidoVenda(int codigoPedido, int codigoEmpresa, string pastaEmpresa, string segmento, bool gerarArquivo)
        {
            var pedido = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
            pedido.Carregar(codigoPedido);

            var html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"></head><body>");
            html.AppendFormat("<h1>Pedido de venda {0}</h1><p>Cliente: {1} ({2})<br>Data: {3:dd/MM/yyyy}<br>Entrega: {4:dd/MM/yyyy}<br>Condição: {5}<br>Executivo: {6}</p>",
                pedido.CodigoPedidoVenda, Texto(pedido.RazaoSocialCliente), Texto(pedido.CnpjPv ?? pedido.CpfPv), pedido.DataInclusao, pedido.DataEntrega,
                Texto(pedido.DescCondicaoFaturamento), Texto(pedido.NomeExecutivoConta));
            html.Append("<table border=\"1\"><tr><th>Código</th><th>Produto</th><th>Quantidade</th><th>Unitário</th><th>Total</th></tr>");
            foreach (clsPedidoVendaProduto item in pedido.PedidoVendaProduto)
                html.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2:0.##}</td><td>{3:0.00}</td><td>{4:0.00}</td></tr>",
                    Texto(item.Produto.NumeroCodigoProduto), Texto(item.Produto.NomeProduto), item.Quantidade, item.ValorUnitario, item.ValorProduto);
            html.AppendFormat("</table><p>Total: {0:0.00}</p></body></html>", pedido.ValorTotal);

            string pasta = Path.Combine(ConfigurationManager.AppSettings["egestao.caminho.fisico"], "empresas", pastaEmpresa.ToLower(), "pedidos");
            Directory.CreateDirectory(pasta);
            string caminho = Path.Combine(pasta, $"pedido_venda_{codigoPedido}.pdf");
            new HtmlToPdfConverter().GeneratePdf(html.ToString(), null, caminho);
            return caminho;
        }

        private static string Texto(string valor) => WebUtility.HtmlEncode(valor ?? string.Empty);
    }
}
