// Stand-in for the business layer's slip routine (egestao.padraoFinancReceberGeraBoleto): makes the
// instalment's slip (the clsContaReceber renderer's HTML) as a PDF named after the instalment in the
// company's folder under the files path it is given.
using System;
using System.Data;
using System.IO;
using egestao.Negocio;
using NReco.PdfGenerator;

namespace egestao
{
    public class padraoFinancReceberGeraBoleto
    {
        public void RotinaBoletoAPI(int codigoCliente, int codigoBanco, DateTime vencimento, decimal valor, string nossoNumero, string carteira, int codigoParcela,
            bool reimpressao, decimal desconto, int codigoContaReceber, int codigoEmpresa, bool email, string pastaEmpresa, string logotipo, string urlSistema,
            int instrucao, string caminhoArquivo)
        {
            DataRow parcela = clsBase.Consultar(clsBase.ConexaoEmpresa,
                "SELECT p.cd_banco, p.nr_nosso_numero, p.ds_carteira, p.dt_parcela, p.vlr_parcela, c.cd_cliente FROM conta_receber_parcela p " +
                "JOIN conta_receber c ON c.cd_conta_receber = p.cd_conta_receber WHERE p.cd_conta_receber_parcela = @p0", codigoParcela).Tables[0].Rows[0];
            string erro = new clsContaReceber().VisualizarBoleto((int)parcela["cd_banco"], (int)parcela["cd_cliente"], (DateTime)parcela["dt_parcela"],
                (decimal)parcela["vlr_parcela"], (string)parcela["nr_nosso_numero"], (string)parcela["ds_carteira"], codigoParcela, reimpressao, desconto,
                codigoContaReceber, codigoEmpresa, email, pastaEmpresa, logotipo, urlSistema, instrucao, caminhoArquivo, int.MinValue, string.Empty,
                out string html, out string identificador);
            if (erro != string.Empty)
                throw new Exception(erro);
            string pasta = caminhoArquivo + pastaEmpresa;
            Directory.CreateDirectory(pasta);
            new HtmlToPdfConverter().GeneratePdf(html, null, Path.Combine(pasta, codigoParcela + ".pdf"));
        }
    }
}
