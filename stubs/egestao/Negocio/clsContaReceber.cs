// Stand-in for the business layer's receivables (egestao.Negocio.clsContaReceber and
// clsContaReceberVencimento): an account receivable of a customer with its instalments, and the bank
// slips (boletos) of the instalments; VisualizarBoleto is a plain stand-in for the slip renderer that
// fills an HTML slip with the instalment's values.
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Net;

namespace egestao.Negocio
{
    public class clsContaReceber : clsBase
    {
        public int CodigoCliente { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CentroCusto { get; set; } = int.MinValue;
        public string NumeroDocumento { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataDespesa { get; set; }
        public decimal ValorTotal { get; set; }
        public string Observacao { get; set; }
        public int PedidoVenda { get; set; } = int.MinValue;
        public string CodigoAutorizacao { get; set; }
        public string TID { get; set; }
        public string NSU { get; set; }
        public ArrayList ContaReceberVencimento { get; set; } = new ArrayList();

        /// <summary>Grava a conta e suas parcelas; devolve o código da conta.</summary>
        public int Inserir(int codigoUsuario)
        {
            int codigoContaReceber = Inserir(ConexaoEmpresa,
                "INSERT INTO conta_receber (cd_cliente, cd_conta_contabil, cd_centro_custo, nr_documento, dt_emissao, dt_despesa, vlr_total, ds_observacao, " +
                "cd_pedido_venda, ds_codigo_autorizacao, ds_tid, ds_nsu, cd_usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                CodigoCliente, Nulo(CodigoContaContabil), Nulo(CentroCusto), NumeroDocumento, DataEmissao, DataDespesa, ValorTotal, Observacao,
                Nulo(PedidoVenda), CodigoAutorizacao, TID, NSU, codigoUsuario);
            foreach (clsContaReceberVencimento v in ContaReceberVencimento)
                Executar(ConexaoEmpresa,
                    "INSERT INTO conta_receber_parcela (cd_conta_receber, nr_parcela, dt_parcela, vlr_parcela, fg_recebido, fg_documento_recebido, nr_sequencial_baixa, " +
                    "cd_banco, cd_tipo_documento) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    codigoContaReceber, v.NumeroParcela, v.DataParcela, v.ValorParcela, v.Recebido, v.DocumentoRecebido, v.SequencialBaixaTitulo,
                    Nulo(v.CodigoBanco), Nulo(v.CodigoTipoDocumento));
            return codigoContaReceber;
        }

        /// <summary>
        /// As parcelas (com a conta) filtradas pelo cliente, pelo pedido de venda e pelo nosso número quando informados, na
        /// ordem pedida; as de boleto com baixa solicitada ficam de fora.
        /// </summary>
        public DataSet Pesquisar(int codigoCliente, int codigoContaReceber, DateTime vencimentoDe, DateTime vencimentoAte, DateTime emissaoDe, DateTime emissaoAte,
            DateTime recebimentoDe, DateTime recebimentoAte, bool recebidas, bool todas, string numeroDocumento, decimal valor, short situacao, string observacao,
            int pageCount, int pageNumber, string ordem, int codigoPedidoVenda, int codigoExecutivo, DateTime competenciaDe, DateTime competenciaAte, bool agrupar,
            bool exportar, string razaoSocial, int codigoBanco, string nossoNumero, bool antecipadas, bool protestadas, bool renegociadas, int codigoTipoDocumento,
            int codigoCentroCusto, int codigoContaContabil, int codigoEmpresa, DateTime inclusaoDe, DateTime inclusaoAte, int codigoUsuario)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT p.cd_conta_receber_parcela, p.cd_conta_receber, c.cd_cliente, c.cd_pedido_venda, c.nr_documento, p.nr_parcela, p.dt_parcela, p.vlr_parcela, " +
                "p.nr_nosso_numero, p.ds_carteira, p.cd_banco, p.fg_recebido FROM conta_receber_parcela p JOIN conta_receber c ON c.cd_conta_receber = p.cd_conta_receber " +
                "WHERE (@p0 = @p3 OR c.cd_cliente = @p0) AND (@p1 = @p3 OR c.cd_pedido_venda = @p1) AND (IFNULL(@p2, '') = '' OR CAST(p.nr_nosso_numero AS INTEGER) = CAST(@p2 AS INTEGER)) " +
                "AND p.fg_baixa_solicitada = 0 ORDER BY " + (ordem?.Trim() == "nr_nosso_numero" ? "p.nr_nosso_numero, " : "") + "p.cd_conta_receber_parcela LIMIT @p4 OFFSET @p5",
                codigoCliente, codigoPedidoVenda, nossoNumero, int.MinValue, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        /// <summary>A carteira de cobrança do banco para a parcela.</summary>
        public DataTable SelecionaBoleto(int codigoBanco, int codigoParcela)
        {
            return Consultar(ConexaoEmpresa, "SELECT ds_carteira FROM banco WHERE cd_banco = @p0", codigoBanco).Tables[0];
        }

        /// <summary>Registra o boleto da parcela: vencimento, banco, nosso número, endereço de cobrança e carteira.</summary>
        public void AtualizaBoletoIndividual(int codigoParcela, DateTime vencimento, int codigoBanco, string nossoNumero, int codigoEndereco, string carteira, int instrucao)
        {
            Executar(ConexaoEmpresa, "UPDATE conta_receber_parcela SET dt_parcela = @p1, cd_banco = @p2, nr_nosso_numero = @p3, cd_endereco_cobranca = @p4, ds_carteira = @p5 " +
                "WHERE cd_conta_receber_parcela = @p0", codigoParcela, vencimento, Nulo(codigoBanco), nossoNumero, codigoEndereco, carteira);
        }

        /// <summary>O HTML do boleto da parcela com seus valores (pagador, endereço, vencimento, valor, nosso número) e a linha digitável.</summary>
        public string VisualizarBoleto(int codigoBanco, int codigoCliente, DateTime vencimento, decimal valor, string nossoNumero, string carteira, int codigoParcela,
            bool reimpressao, decimal desconto, int codigoContaReceber, int codigoEmpresa, bool email, string pastaEmpresa, string logotipo, string urlSistema,
            int instrucao, string caminhoFisico, int codigoUsuario, string mensagem, out string html, out string identificador)
        {
            DataTable dados = Consultar(ConexaoEmpresa,
                "SELECT c.ds_razao_social, IFNULL(c.nr_cnpj, c.nr_cpf) AS documento, e.ds_endereco, e.nr_numero, e.ds_bairro, e.ds_cidade, e.ds_uf, e.nr_cep, b.ds_banco, " +
                "p.nr_parcela, p.vlr_parcela, cfg.ds_razao_social AS cedente, cfg.nr_cnpj AS cnpj_cedente FROM conta_receber_parcela p " +
                "JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = cr.cd_cliente " +
                "LEFT JOIN endereco e ON e.cd_endereco = p.cd_endereco_cobranca LEFT JOIN banco b ON b.cd_banco = @p1 LEFT JOIN configuracao_sistema cfg " +
                "WHERE p.cd_conta_receber_parcela = @p0", codigoParcela, codigoBanco).Tables[0];
            if (dados.Rows.Count == 0)
            {
                html = identificador = string.Empty;
                return "Parcela não encontrada";
            }
            DataRow r = dados.Rows[0];
            decimal montante = (decimal)r["vlr_parcela"];
            var br = new CultureInfo("pt-BR");
            identificador = $"{codigoBanco:000}9{carteira}{nossoNumero}{(vencimento - new DateTime(1997, 10, 7)).Days:0000}{montante * 100:0000000000}";
            string H(object valor) => WebUtility.HtmlEncode(Convert.ToString(valor, br));
            html = "<html><head><meta charset=\"utf-8\"></head><body><form>" +
                $"<h2>{H(r["ds_banco"])} | {codigoBanco:000}</h2><p>{H(identificador)}</p>" +
                $"<table border=\"1\"><tr><td>Beneficiário</td><td>{H(r["cedente"])} ({H(r["cnpj_cedente"])})</td></tr>" +
                $"<tr><td>Pagador</td><td>{H(r["ds_razao_social"])} ({H(r["documento"])})</td></tr>" +
                $"<tr><td>Endereço</td><td>{H(r["ds_endereco"])}, {H(r["nr_numero"])} - {H(r["ds_bairro"])} - {H(r["ds_cidade"])}/{H(r["ds_uf"])} - {H(r["nr_cep"])}</td></tr>" +
                $"<tr><td>Vencimento</td><td>{vencimento.ToString("dd/MM/yyyy", br)}</td></tr><tr><td>Valor</td><td>{montante.ToString("N2", br)}</td></tr>" +
                $"<tr><td>Nosso número</td><td>{H(carteira)}/{H(nossoNumero)}</td></tr><tr><td>Parcela</td><td>{H(r["nr_parcela"])}</td></tr></table></form></body></html>";
            return string.Empty;
        }

        /// <summary>Registra a solicitação de baixa (cancelamento) do boleto do nosso número.</summary>
        public void solicitacaoBaixaBoleto(int codigoBanco, string nossoNumero, int codigoUsuario)
        {
            if (Executar(ConexaoEmpresa, "UPDATE conta_receber_parcela SET fg_baixa_solicitada = 1 WHERE nr_nosso_numero = @p0 AND cd_banco = @p1", nossoNumero, codigoBanco) == 0)
                throw new Exception("Boleto não encontrado: " + nossoNumero);
        }

    }

    public class clsContaReceberVencimento : clsBase
    {
        public string NumeroParcela { get; set; }
        public DateTime DataParcela { get; set; }
        public decimal ValorParcela { get; set; }
        public bool Recebido { get; set; }
        public bool DocumentoRecebido { get; set; }
        public int SequencialBaixaTitulo { get; set; }
        public int CodigoBanco { get; set; } = int.MinValue;
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
    }
}
