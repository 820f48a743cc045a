/*
 * Parses a signed NF-e XML and passes its header values, plus one row per det item, to
 * IncluirNotaFiscal, returning the code that call gives back. Every lookup is qualified with the
 * NF-e namespace. Valor and Data turn optional text into nullable values, so a missing tag becomes
 * null.
 */
using egestao.Negocio;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace WebApi.Helpers
{
    public static class NfeManager
    {
        /// <summary>
        /// Elements outside this namespace are not found; without it there is no infNFe and First
        /// throws.
        /// </summary>
        private static readonly XNamespace nfe = "http://www.portalfiscal.inf.br/nfe";

        /// <summary>
        /// Lê a NF-e assinada (chave, número, série, datas, emitente, destinatário, totais e itens) e a grava, com o XML
        /// da NFe e o do protocolo de autorização, na empresa da sessão; devolve o código da nota gravada.
        /// </summary>
        public static int? IncluirNotaFiscalEletronicaAssinada(int cdEmpresa, string xml, bool ShowNFeXML)
        {
            XDocument documento = XDocument.Parse(xml);
            XElement infNFe = documento.Descendants(nfe + "infNFe").First();
            // protNFe is optional: when it is missing, the protocol text passed along is empty.
            XElement protocolo = documento.Descendants(nfe + "protNFe").FirstOrDefault();

            XElement ide = infNFe.Element(nfe + "ide");
            XElement total = infNFe.Element(nfe + "total")?.Element(nfe + "ICMSTot");
            XElement dest = infNFe.Element(nfe + "dest");
            // The Id attribute carries the key with an "NFe" prefix, so "NFe123" becomes "123"; a
            // missing Id gives an empty key.
            string chave = ((string)infNFe.Attribute("Id") ?? string.Empty).Replace("NFe", "");

            // The header values are passed by position, so reordering them changes their meaning.
            // The recipient falls back from CNPJ to CPF.
            return new clsNotaFiscalEletronica().IncluirNotaFiscal(
                new object[] { chave, (int)ide.Element(nfe + "nNF"), (int)ide.Element(nfe + "serie"), Data(ide, "dhEmi", "dEmi"), Data(ide, "dhSaiEnt", "dSaiEnt"),
                (string)infNFe.Element(nfe + "emit")?.Element(nfe + "CNPJ"), (string)infNFe.Element(nfe + "emit")?.Element(nfe + "xNome"),
                (string)dest?.Element(nfe + "CNPJ") ?? (string)dest?.Element(nfe + "CPF"), Valor(total, "vProd"), Valor(total, "vNF"),
                infNFe.Parent.ToString(SaveOptions.DisableFormatting), string.Concat(protocolo?.Nodes() ?? Enumerable.Empty<XNode>()) },
                infNFe.Elements(nfe + "det").Select(det =>
                {
                    XElement prod = det.Element(nfe + "prod");
                    // The int cast on nItem throws when the attribute is missing, while the string
                    // casts give null.
                    return new object[] { (int)det.Attribute("nItem"), (string)prod.Element(nfe + "cProd"), (string)prod.Element(nfe + "xProd"), (string)prod.Element(nfe + "NCM"),
                        (string)prod.Element(nfe + "CFOP"), (string)prod.Element(nfe + "uCom"), Valor(prod, "qCom"), Valor(prod, "vUnCom"), Valor(prod, "vProd") };
                }).ToList());
        }

        private static decimal? Valor(XElement pai, string nome)
        {
            string texto = (string)pai?.Element(nfe + nome);
            // The invariant culture reads a dot as the decimal separator: "10.50" becomes 10.50m.
            return texto == null ? (decimal?)null : decimal.Parse(texto, CultureInfo.InvariantCulture);
        }

        // versão 4.00 traz data e hora (dhEmi), as anteriores só a data (dEmi)
        private static DateTime? Data(XElement ide, string nomeDataHora, string nomeData)
        {
            string texto = (string)ide.Element(nfe + nomeDataHora) ?? (string)ide.Element(nfe + nomeData);
            // .DateTime keeps the clock time as written and drops the offset; a date-only value
            // gets midnight.
            return texto == null ? (DateTime?)null : DateTimeOffset.Parse(texto, CultureInfo.InvariantCulture).DateTime;
        }
    }
}
