using egestao.Negocio;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace WebApi.Helpers
{
    public static class NfeManager
    {
        private static readonly XNamespace nfe = "http://www.portalfiscal.inf.br/nfe";

        /// <summary>
        /// Lê a NF-e assinada (chave, número, série, datas, emitente, destinatário, totais e itens) e a grava, com o XML
        /// da NFe e o do protocolo de autorização, na empresa da sessão; devolve o código da nota gravada.
        /// </summary>
        public static int? IncluirNotaFiscalEletronicaAssinada(int cdEmpresa, string xml, bool ShowNFeXML)
        {
            XDocument documento = XDocument.Parse(xml);
            XElement infNFe = documento.Descendants(nfe + "infNFe").FirstOrDefault()
                ?? throw new ArgumentException("O XML informado não contém uma NF-e (infNFe)");
            XElement protocolo = documento.Descendants(nfe + "protNFe").FirstOrDefault();

            XElement ide = infNFe.Element(nfe + "ide");
            XElement total = infNFe.Element(nfe + "total")?.Element(nfe + "ICMSTot");
            XElement dest = infNFe.Element(nfe + "dest");
            string chave = ((string)infNFe.Attribute("Id") ?? string.Empty).Replace("NFe", "");
            if (chave.Length != 44)
                throw new ArgumentException("A chave de acesso da NF-e é inválida");

            string conexao = clsBase.ConexaoEmpresa;
            int cdNota = clsBase.Inserir(conexao,
                "INSERT INTO nota_fiscal (ds_chave_acesso, nr_nota_fiscal, nr_serie, dt_emissao, dt_saida_entrada, nr_cnpj_emitente, ds_emitente, " +
                "nr_documento_destinatario, vlr_produtos, vlr_total, ds_xml, ds_xml_resposta, dt_inclusao) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                chave, (int)ide.Element(nfe + "nNF"), (int)ide.Element(nfe + "serie"), Data(ide, "dhEmi", "dEmi"), Data(ide, "dhSaiEnt", "dSaiEnt"),
                (string)infNFe.Element(nfe + "emit")?.Element(nfe + "CNPJ"), (string)infNFe.Element(nfe + "emit")?.Element(nfe + "xNome"),
                (string)dest?.Element(nfe + "CNPJ") ?? (string)dest?.Element(nfe + "CPF"), Valor(total, "vProd"), Valor(total, "vNF"),
                infNFe.Parent.ToString(SaveOptions.DisableFormatting), string.Concat(protocolo?.Nodes() ?? Enumerable.Empty<XNode>()), DateTime.Now);

            foreach (XElement det in infNFe.Elements(nfe + "det"))
            {
                XElement prod = det.Element(nfe + "prod");
                clsBase.Executar(conexao,
                    "INSERT INTO nota_fiscal_item (cd_nota_fiscal, nr_item, nr_codigo_produto, ds_produto, nr_ncm, nr_cfop, ds_unidade, nr_quantidade, vlr_unitario, vlr_total) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                    cdNota, (int)det.Attribute("nItem"), (string)prod.Element(nfe + "cProd"), (string)prod.Element(nfe + "xProd"), (string)prod.Element(nfe + "NCM"),
                    (string)prod.Element(nfe + "CFOP"), (string)prod.Element(nfe + "uCom"), Valor(prod, "qCom"), Valor(prod, "vUnCom"), Valor(prod, "vProd"));
            }

            return cdNota;
        }

        private static decimal? Valor(XElement pai, string nome)
        {
            string texto = (string)pai?.Element(nfe + nome);
            return texto == null ? (decimal?)null : decimal.Parse(texto, CultureInfo.InvariantCulture);
        }

        // versão 4.00 traz data e hora (dhEmi), as anteriores só a data (dEmi)
        private static DateTime? Data(XElement ide, string nomeDataHora, string nomeData)
        {
            string texto = (string)ide.Element(nfe + nomeDataHora) ?? (string)ide.Element(nfe + nomeData);
            return texto == null ? (DateTime?)null : DateTimeOffset.Parse(texto, CultureInfo.InvariantCulture).DateTime;
        }
    }
}
