// Stand-in for the business layer's NF-e client (egestao.Negocio.clsNotaFiscalEletronica): the
// SEFAZ taxpayer registry lookup (ConsCad) answers the retConsCad XML from the registry table
// cadastro_contribuinte of the company's database; an invoice's stored XML is loaded by Carregar,
// a signed invoice with its items is stored by IncluirNotaFiscal.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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

        /// <summary>
        /// Grava na empresa da sessão a nota (chave, número, série, emissão, saída/entrada, CNPJ e nome do emitente, documento do
        /// destinatário, total dos produtos, total da nota, XML da NF-e e do protocolo) e seus itens (número, código e descrição do
        /// produto, NCM, CFOP, unidade, quantidade, valor unitário e total); devolve o código da nota.
        /// </summary>
        public int IncluirNotaFiscal(object[] nota, IEnumerable<object[]> itens)
        {
            int codigo = Inserir(ConexaoEmpresa,
                "INSERT INTO nota_fiscal (ds_chave_acesso, nr_nota_fiscal, nr_serie, dt_emissao, dt_saida_entrada, nr_cnpj_emitente, ds_emitente, " +
                "nr_documento_destinatario, vlr_produtos, vlr_total, ds_xml, ds_xml_resposta, dt_inclusao) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                nota.Concat(new object[] { DateTime.Now }).ToArray());
            foreach (object[] item in itens)
                Executar(ConexaoEmpresa,
                    "INSERT INTO nota_fiscal_item (nr_item, nr_codigo_produto, ds_produto, nr_ncm, nr_cfop, ds_unidade, nr_quantidade, vlr_unitario, vlr_total, cd_nota_fiscal) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                    item.Concat(new object[] { codigo }).ToArray());
            return codigo;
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
