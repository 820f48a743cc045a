// Stand-in for the business layer's NF-e client (egestao.Negocio.clsNotaFiscalEletronica): the
// SEFAZ taxpayer registry lookup (ConsCad) answers the retConsCad XML from the registry table
// cadastro_contribuinte of the company's database; an invoice's stored XML is loaded by Carregar.
using System;
using System.Data;
using System.Xml.Linq;

namespace egestao.Negocio
{
    public class clsNotaFiscalEletronica : clsBase
    {
        public string Xml { get; set; }
        public string XmlResposta { get; set; }

        /// <summary>Carrega o XML da nota (e o do protocolo de autorização) guardados na empresa da sessão.</summary>
        public void Carregar(int codigoEmpresa, int codigoNotaFiscal)
        {
            DataRow nota = Consultar(ConexaoEmpresa, "SELECT ds_xml, ds_xml_resposta FROM nota_fiscal WHERE cd_nota_fiscal = @p0", codigoNotaFiscal).Tables[0].Rows[0];
            Xml = Convert.ToString(nota["ds_xml"]);
            XmlResposta = Convert.ToString(nota["ds_xml_resposta"]);
        }

        private static readonly XNamespace nfe = "http://www.portalfiscal.inf.br/nfe";

        public string ConsultaContribuinte(int codigoEmpresa, string inscricaoEstadual, string cnpj, string cpf, int ambiente, string uf)
        {
            DataTable dt = Consultar(ConexaoEmpresa,
                "SELECT * FROM cadastro_contribuinte WHERE nr_cnpj = @p0 AND ds_uf = @p1", cnpj, uf).Tables[0];

            var infCons = new XElement(nfe + "infCons",
                new XElement(nfe + "verAplic", "STAND-IN"),
                new XElement(nfe + "cStat", dt.Rows.Count > 0 ? "111" : "259"),
                new XElement(nfe + "xMotivo", dt.Rows.Count > 0 ? "Consulta cadastro com uma ocorrência" : "Rejeição: CNPJ da consulta não cadastrado como contribuinte na UF"),
                new XElement(nfe + "UF", uf),
                new XElement(nfe + "CNPJ", cnpj),
                new XElement(nfe + "dhCons", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")),
                new XElement(nfe + "cUF", ""));

            if (dt.Rows.Count > 0)
            {
                DataRow r = dt.Rows[0];
                var ender = new XElement(nfe + "ender",
                    new XElement(nfe + "xLgr", r["ds_logradouro"]),
                    new XElement(nfe + "nro", r["nr_numero"]));
                if (r["ds_complemento"] != DBNull.Value)
                    ender.Add(new XElement(nfe + "xCpl", r["ds_complemento"]));
                ender.Add(new XElement(nfe + "xBairro", r["ds_bairro"]),
                    new XElement(nfe + "xMun", r["ds_municipio"]),
                    new XElement(nfe + "CEP", r["nr_cep"]));

                infCons.Add(new XElement(nfe + "infCad",
                    new XElement(nfe + "IE", r["nr_ie"]),
                    new XElement(nfe + "CNPJ", r["nr_cnpj"]),
                    new XElement(nfe + "UF", r["ds_uf"]),
                    new XElement(nfe + "cSit", "1"),
                    new XElement(nfe + "xNome", r["ds_nome"]),
                    new XElement(nfe + "xRegApur", r["ds_regime_apuracao"]),
                    new XElement(nfe + "dIniAtiv", ((DateTime)r["dt_inicio_atividade"]).ToString("yyyy-MM-dd")),
                    ender));
            }

            return new XElement(nfe + "retConsCad", new XAttribute("versao", "2.00"), infCons).ToString(SaveOptions.DisableFormatting);
        }
    }
}
