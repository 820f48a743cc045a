/*
 * Describes one financial entry in detail. It covers the provider and taker, the cost center, the
 * movement type, the due and settlement dates, the expected and settled amounts with discount and
 * interest, the status, document and bank codes, and ledger-account data. It also carries a list
 * of attachments and a return code and message. The long constructor fills every field in one call
 * and starts the attachment list empty. The parameterless one leaves every field at its default.
 * Properties are plain get/set pairs with no checks or derived values.
 */
using System.Collections.Generic;
using System.Web;

namespace WebApi.Models
{
    public class FinanceiroDetalhadoModel
    {
        private string v_identificador_prestador;
        private string v_razao_social_prestador;
        private string v_identificador_tomador;
        private string v_razao_social_tomador;
        private string v_cd_centro_custo;
        private string v_ds_centro_custo;
        private string v_tipo_movimentacao;
        private string v_data_vencimento;
        private decimal v_valor_previsto;
        private decimal v_desconto;
        private decimal v_multa_juros;
        private decimal v_valor_efetivado;
        private string v_data_efetivacao;
        private string v_status_lancamento;
        private string v_codigo_tipo_documento;
        private string v_codigo_pipefy;
        private string v_documento_cliente;
        private string v_observacoes;
        private string v_codigo_banco;
        private string v_agencia;
        private string v_conta_corrente;
        private string v_codigo_interno_conta_contabil;
        private string v_codigo_conta_contabil;
        private string v_conta_contabil;
        private int v_codigoRetorno;
        private string v_MensagemRetorno;
        private long v_cd_identificador;
        private long v_cd_identificador_unico;
        private List<AnexoModel> v_lista_anexo;        

        /// <summary>
        /// Its 28 arguments are positional, and many neighbours share the type string or decimal,
        /// so two swapped arguments still compile. The order is: unique id, entry id, provider id
        /// and name, taker id and name, cost center code and description, movement type, due date,
        /// expected amount, discount, interest, settled amount, settlement date, status, document
        /// type, Pipefy code, customer document, notes, bank, branch, account, internal ledger
        /// code, ledger code, ledger account, return code, message.
        /// </summary>
        public FinanceiroDetalhadoModel(long codigo_identificador_lancamento_unico, long codigo_identificador_lancamento, string identificador_prestador, string razao_social_prestador, string identificador_tomador, string razao_social_tomador, string cd_centro_custo, string ds_centro_custo, string tipo_movimentacao, string data_vencimento, decimal valor_previsto, decimal desconto, decimal multa_juros, decimal valor_efetivado, string data_efetivacao, string status_lancamento, string codigo_tipo_documento, string codigo_pipefy, string documento_cliente, string observacoes, string codigo_banco, string agencia, string conta_corrente, string codigo_interno_conta_contabil, string codigo_conta_contabil, string conta_contabil, int codigo_retorno, string mensagem_retorno)
        {
            // The unique id comes first and the plain entry id second; both are long.
            v_cd_identificador_unico = codigo_identificador_lancamento_unico;
            v_cd_identificador = codigo_identificador_lancamento;
            v_identificador_prestador = identificador_prestador;
            v_razao_social_prestador = razao_social_prestador;
            v_identificador_tomador = identificador_tomador;
            v_razao_social_tomador = razao_social_tomador;
            v_cd_centro_custo = cd_centro_custo;
            v_ds_centro_custo = ds_centro_custo;
            v_tipo_movimentacao = tipo_movimentacao;
            // Dates are kept as strings in whatever format the caller passes; nothing here parses
            // them or checks their range.
            v_data_vencimento = data_vencimento;
            // The four amounts are stored exactly as given. Nothing computes the settled value
            // from the others: 100 expected, 5 discount and 2 interest does not make
            // valor_efetivado 97 unless the caller passes 97.
            v_valor_previsto = valor_previsto;
            v_desconto = desconto;
            v_multa_juros = multa_juros;
            v_valor_efetivado = valor_efetivado;
            v_data_efetivacao = data_efetivacao;
            v_status_lancamento = status_lancamento;
            v_codigo_tipo_documento = codigo_tipo_documento;
            v_codigo_pipefy = codigo_pipefy;
            v_documento_cliente = documento_cliente;
            v_observacoes = observacoes;
            v_codigo_banco = codigo_banco;
            v_agencia = agencia;
            v_conta_corrente = conta_corrente;
            v_codigo_interno_conta_contabil = codigo_interno_conta_contabil;
            v_codigo_conta_contabil = codigo_conta_contabil;
            v_conta_contabil = conta_contabil;
            // The return code is an int here, while the Classe* result types use short.
            v_codigoRetorno = codigo_retorno;
            v_MensagemRetorno = mensagem_retorno;
            // Each instance built this way gets its own empty list, and attachments are added
            // through Anexos.
            v_lista_anexo = new List<AnexoModel>();
        }

        /// <summary>
        /// This constructor leaves Anexos null and every number at 0, so code that reads Anexos on
        /// such an instance has to allow for null.
        /// </summary>
        public FinanceiroDetalhadoModel()
        {
        }

        public long Codigo_Identificador_lancamento_unico { get => v_cd_identificador_unico; set => v_cd_identificador_unico = value; }
        public long Codigo_Identificador_lancamento { get => v_cd_identificador; set => v_cd_identificador = value; }
        public string identificador_prestador { get => v_identificador_prestador; set => v_identificador_prestador = value; }
        public string razao_social_prestador { get => v_razao_social_prestador; set => v_razao_social_prestador = value; }
        public string identificador_tomador { get => v_identificador_tomador; set => v_identificador_tomador = value; }
        public string razao_social_tomador { get => v_razao_social_tomador; set => v_razao_social_tomador = value; }
        public string cd_centro_custo { get => v_cd_centro_custo; set => v_cd_centro_custo = value; }
        public string ds_centro_custo { get => v_ds_centro_custo; set => v_ds_centro_custo = value; }
        public string tipo_movimentacao { get => v_tipo_movimentacao; set => v_tipo_movimentacao = value; }
        public string data_vencimento { get => v_data_vencimento; set => v_data_vencimento = value; }
        public decimal valor_previsto { get => v_valor_previsto; set => v_valor_previsto = value; }
        public decimal desconto { get => v_desconto; set => v_desconto = value; }
        public decimal multa_juros { get => v_multa_juros; set => v_multa_juros = value; }
        public decimal valor_efetivado { get => v_valor_efetivado; set => v_valor_efetivado = value; }
        public string data_efetivacao { get => v_data_efetivacao; set => v_data_efetivacao = value; }
        public string status_lancamento { get => v_status_lancamento; set => v_status_lancamento = value; }
        public string codigo_tipo_documento { get => v_codigo_tipo_documento; set => v_codigo_tipo_documento = value; }
        public string codigo_pipefy { get => v_codigo_pipefy; set => v_codigo_pipefy = value; }
        public string documento_cliente { get => v_documento_cliente; set => v_documento_cliente = value; }
        public string observacoes { get => v_observacoes; set => v_observacoes = value; }
        public string codigo_banco { get => v_codigo_banco; set => v_codigo_banco = value; }
        public string agencia { get => v_agencia; set => v_agencia = value; }
        public string conta_corrente { get => v_conta_corrente; set => v_conta_corrente = value; }
        public string codigo_interno_conta_contabil { get => v_codigo_interno_conta_contabil; set => v_codigo_interno_conta_contabil = value; }
        public string codigo_conta_contabil { get => v_codigo_conta_contabil; set => v_codigo_conta_contabil = value; }
        public string conta_contabil { get => v_conta_contabil; set => v_conta_contabil = value; }
        /// <summary>
        /// The setter replaces the whole list reference, and it accepts null.
        /// </summary>
        public List<AnexoModel> Anexos { get => v_lista_anexo; set => v_lista_anexo = value; }
        public int CodigoRetorno { get => v_codigoRetorno; set => v_codigoRetorno = value; }
        public string MensagemRetorno { get => v_MensagemRetorno; set => v_MensagemRetorno = value; }
    }
}
