// Stand-in for the business layer's payables (egestao.Negocio.clsContaPagar and
// clsContaPagarVencimento): an account payable to a supplier with its instalments.
using System;
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsContaPagar : clsBase
    {
        public int CodigoContaPagar { get; set; } = int.MinValue;
        public int CodigoFornecedor { get; set; } = int.MinValue;
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public string NumeroDocumento { get; set; }
        public int CentroCusto { get; set; } = int.MinValue;
        public DateTime DataEmissao { get; set; } = DateTime.MinValue;
        public DateTime DataDespesa { get; set; } = DateTime.MinValue;
        public decimal ValorTotal { get; set; } = decimal.MinValue;
        public string Observacao { get; set; }
        public ArrayList ContaPagarVencimento { get; set; } = new ArrayList();

        private const string Juncoes =
            " FROM conta_pagar_parcela pp JOIN conta_pagar cp ON cp.cd_conta_pagar = pp.cd_conta_pagar " +
            "LEFT JOIN fornecedor f ON f.cd_fornecedor = cp.cd_fornecedor LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = cp.cd_conta_contabil " +
            "LEFT JOIN centro_custo cc ON cc.cd_centro_custo = cp.cd_centro_custo LEFT JOIN tipo_documento td ON td.cd_tipo_documento = pp.cd_tipo_documento " +
            "LEFT JOIN banco b ON b.cd_banco = pp.cd_banco ";

        private const string CamposConta =
            "cp.cd_conta_pagar, cp.dt_emissao, cp.dt_despesa, cp.vlr_total, cp.ds_observacao, cp.cd_usuario, f.cd_fornecedor, f.ds_razao_social, f.ds_nome_fantasia, " +
            "IFNULL(f.nr_cnpj, f.nr_cpf) AS cnpjcpf, ct.cd_conta_contabil, ct.nr_conta_contabil, ct.ds_conta_contabil, cc.cd_centro_custo, cc.ds_centro_custo, " +
            "pp.cd_conta_pagar_parcela, pp.cd_tipo_documento, td.ds_tipo_documento, pp.cd_banco, b.ds_banco, pp.vlr_parcela, pp.dt_parcela, pp.dt_pagamento";

        /// <summary>
        /// As parcelas (uma linha cada, com os dados da conta), pagas ou em aberto, filtradas pelo fornecedor,
        /// conta contábil, datas de pagamento e de vencimento, código da conta e número do documento quando informados.
        /// </summary>
        public DataTable Pesquisar(int codigoFornecedor, int codigoContaContabil, DateTime pagamentoDe, DateTime pagamentoAte, DateTime vencimentoDe,
            DateTime vencimentoAte, bool contaPaga, int codigoContaPagar, string numeroDocumento, int codigoTipoDocumento)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cp.nr_documento, pp.nr_parcela AS nr_numero, " + CamposConta + Juncoes +
                "WHERE " + Filtro + " AND (@p9 = @p10 OR cp.cd_conta_pagar = @p9) ORDER BY cp.cd_conta_pagar, pp.dt_parcela",
                codigoFornecedor, codigoContaContabil, pagamentoDe, pagamentoAte, vencimentoDe, vencimentoAte, contaPaga, numeroDocumento ?? "",
                codigoTipoDocumento, codigoContaPagar, int.MinValue, DateTime.MinValue).Tables[0];
        }

        /// <summary>A página de parcelas que atendem aos filtros informados (mínimos e vazios não filtram).</summary>
        public DataSet Pesquisar(int codigoContaPagar, int codigoFornecedor, int codigoContaContabil, DateTime pagamentoDe, DateTime pagamentoAte,
            DateTime vencimentoDe, DateTime vencimentoAte, bool contasPagas, string numeroDocumento, decimal valor, int codigoUsuario, string razaoSocial,
            string cnpj, string cpf, int pageCount, int pageNumber, string ordem, bool exportar, string banco, string nossoNumero, string observacao,
            int codigoTipoDocumento, bool contasAntecipadas, bool agrupar, int codigoCentroCusto, int codigoEmpresa, DateTime emissaoDe,
            DateTime emissaoAte, string situacao)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cp.nr_documento, " + CamposConta + Juncoes +
                "WHERE " + Filtro + " AND (@p9 = @p10 OR cp.cd_conta_pagar = @p9) AND (@p12 = '' OR CAST(pp.cd_banco AS TEXT) = @p12) " +
                "AND (@p13 = '' OR cp.ds_observacao LIKE '%' || @p13 || '%') AND (@p14 = 0 OR pp.dt_pagamento < pp.dt_parcela) " +
                "ORDER BY pp.dt_parcela, pp.cd_conta_pagar_parcela LIMIT @p15 OFFSET @p16",
                codigoFornecedor, codigoContaContabil, pagamentoDe, pagamentoAte, vencimentoDe, vencimentoAte, contasPagas, numeroDocumento ?? "",
                codigoTipoDocumento, codigoContaPagar, int.MinValue, DateTime.MinValue, banco ?? "", observacao ?? "", contasAntecipadas, pageCount,
                (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        // @p0..@p8 e @p10/@p11 (mínimos) dos dois Pesquisar
        private const string Filtro =
            "(@p0 = @p10 OR cp.cd_fornecedor = @p0) AND (@p1 = @p10 OR cp.cd_conta_contabil = @p1) AND (@p2 = @p11 OR pp.dt_pagamento >= @p2) " +
            "AND (@p3 = @p11 OR pp.dt_pagamento <= @p3) AND (@p4 = @p11 OR pp.dt_parcela >= @p4) AND (@p5 = @p11 OR pp.dt_parcela <= @p5) " +
            "AND ((@p6 = 1) = (pp.dt_pagamento IS NOT NULL)) AND (@p7 = '' OR cp.nr_documento = @p7) AND (@p8 = @p10 OR pp.cd_tipo_documento = @p8)";

        public void Inserir(int codigoUsuario)
        {
            CodigoContaPagar = Inserir(ConexaoEmpresa,
                "INSERT INTO conta_pagar (cd_fornecedor, cd_conta_contabil, cd_tipo_documento, nr_documento, cd_centro_custo, dt_emissao, dt_despesa, vlr_total, ds_observacao, cd_usuario) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", Valores(codigoUsuario));
            GravarParcelas();
        }

        public void Alterar(int codigoUsuario)
        {
            object[] valores = Valores(codigoUsuario);
            Array.Resize(ref valores, valores.Length + 1);
            valores[valores.Length - 1] = CodigoContaPagar;
            if (Executar(ConexaoEmpresa,
                "UPDATE conta_pagar SET cd_fornecedor = IFNULL(@p0, cd_fornecedor), cd_conta_contabil = IFNULL(@p1, cd_conta_contabil), cd_tipo_documento = IFNULL(@p2, cd_tipo_documento), nr_documento = @p3, " +
                "cd_centro_custo = @p4, dt_emissao = @p5, dt_despesa = @p6, vlr_total = @p7, ds_observacao = @p8, cd_usuario = @p9 WHERE cd_conta_pagar = @p10",
                valores) == 0)
                throw new Exception("Conta a pagar não encontrada");
            GravarParcelas();
        }

        public void Excluir(int codigoContaPagar, int codigoParcela, int codigoUsuario)
        {
            if (Executar(ConexaoEmpresa, "DELETE FROM conta_pagar_parcela WHERE cd_conta_pagar = @p0 AND cd_conta_pagar_parcela = @p1 AND dt_pagamento IS NULL",
                codigoContaPagar, codigoParcela) == 0)
                throw new Exception("Parcela em aberto não encontrada");
        }

        private object[] Valores(int codigoUsuario)
        {
            return new object[]
            {
                Nulo(CodigoFornecedor), Nulo(CodigoContaContabil), Nulo(CodigoTipoDocumento), NumeroDocumento, Nulo(CentroCusto),
                DataEmissao == DateTime.MinValue ? null : (object)DataEmissao, DataDespesa == DateTime.MinValue ? null : (object)DataDespesa,
                ValorTotal == decimal.MinValue ? null : (object)ValorTotal, Observacao, codigoUsuario
            };
        }

        // parcelas sem código são inseridas, as demais alteradas
        private void GravarParcelas()
        {
            foreach (clsContaPagarVencimento v in ContaPagarVencimento)
            {
                object[] parcela = { CodigoContaPagar, v.NumeroParcela, Nulo(v.CodigoTipoDocumento), Nulo(v.CodigoBanco), v.ValorParcela, v.DataParcela, v.CodigoContaPagarParcela };
                if (v.CodigoContaPagarParcela == int.MinValue)
                    v.CodigoContaPagarParcela = Inserir(ConexaoEmpresa,
                        "INSERT INTO conta_pagar_parcela (cd_conta_pagar, nr_parcela, cd_tipo_documento, cd_banco, vlr_parcela, dt_parcela) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", parcela);
                else
                    Executar(ConexaoEmpresa, "UPDATE conta_pagar_parcela SET nr_parcela = @p1, cd_tipo_documento = @p2, cd_banco = @p3, vlr_parcela = @p4, dt_parcela = @p5 " +
                        "WHERE cd_conta_pagar_parcela = @p6 AND cd_conta_pagar = @p0", parcela);
            }
        }

    }

    public class clsContaPagarVencimento : clsBase
    {
        public int CodigoContaPagarParcela { get; set; } = int.MinValue;
        public int CodigoContaPagar { get; set; } = int.MinValue;
        public string NumeroParcela { get; set; }
        public int CodigoTipoDocumento { get; set; } = int.MinValue;
        public int CodigoBanco { get; set; } = int.MinValue;
        public decimal ValorParcela { get; set; }
        public DateTime DataParcela { get; set; }
    }
}
