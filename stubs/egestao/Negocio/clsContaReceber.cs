// Stand-in for the business layer's receivables (egestao.Negocio.clsContaReceber and
// clsContaReceberVencimento): an account receivable of a customer with its instalments.
using System;
using System.Collections;

namespace egestao.Negocio
{
    public class clsContaReceber : clsBase
    {
        public int CodigoContaReceber { get; set; } = int.MinValue;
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
            CodigoContaReceber = Inserir(ConexaoEmpresa,
                "INSERT INTO conta_receber (cd_cliente, cd_conta_contabil, cd_centro_custo, nr_documento, dt_emissao, dt_despesa, vlr_total, ds_observacao, " +
                "cd_pedido_venda, ds_codigo_autorizacao, ds_tid, ds_nsu, cd_usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                CodigoCliente, Nulo(CodigoContaContabil), Nulo(CentroCusto), NumeroDocumento, DataEmissao, DataDespesa, ValorTotal, Observacao,
                Nulo(PedidoVenda), CodigoAutorizacao, TID, NSU, codigoUsuario);
            foreach (clsContaReceberVencimento v in ContaReceberVencimento)
                Executar(ConexaoEmpresa,
                    "INSERT INTO conta_receber_parcela (cd_conta_receber, nr_parcela, dt_parcela, vlr_parcela, fg_recebido, fg_documento_recebido, nr_sequencial_baixa, " +
                    "cd_banco, cd_tipo_documento) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                    CodigoContaReceber, v.NumeroParcela, v.DataParcela, v.ValorParcela, v.Recebido, v.DocumentoRecebido, v.SequencialBaixaTitulo,
                    Nulo(v.CodigoBanco), Nulo(v.CodigoTipoDocumento));
            return CodigoContaReceber;
        }

        private static object Nulo(int valor) => valor == int.MinValue ? null : (object)valor;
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
