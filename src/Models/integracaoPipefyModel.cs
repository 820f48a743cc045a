/*
 * Holds one payable document for the Pipefy integration. Every value is a string: number,
 * competence, due date, amount, ledger account, function, nature, type, cost center, barcode,
 * revenue code, DARF competence, reference, notes, discount, Pipefy document and attachment. The
 * only constructor takes all seventeen values in that order and stores them. Only NumeroDocumento
 * is exposed, so the other fields cannot be read or changed from outside the class.
 */
using System.Web;

namespace WebApi.Models
{
    public class integracaoPipefyModel
    {
        private string numeroDocumento;
        private string competencia;
        private string vencimento;
        private string valor;
        private string contaContabil;
        private string funcao;
        private string natureza;
        private string tipoDocumento;
        private string centroCusto;
        private string codigoBarras;
        private string codigoReceita;
        private string competenciaDarf;
        private string numeroReferencia;
        private string observacoes;
        private string desconto;
        private string docpipefy;
        private string anexo;

        /// <summary>
        /// Amounts and dates arrive as text and are kept exactly as passed, with no parsing or
        /// validation.
        /// </summary>
        public integracaoPipefyModel(string NumeroDocumento, string Competencia, string Vencimento, string Valor, string ContaContabil, string Funcao, string Natureza, string TipoDocumento, string CentroCusto, string CodigoBarras, string CodigoReceita, string CompetenciaDarf, string NumeroReferencia, string Observacoes, string desconto, string docpipefy, string Anexo)
        {
            numeroDocumento = NumeroDocumento;
            competencia = Competencia;
            vencimento = Vencimento;
            valor = Valor;
            contaContabil = ContaContabil;
            funcao = Funcao;
            natureza = Natureza;
            tipoDocumento = TipoDocumento;
            centroCusto = CentroCusto;
            codigoBarras = CodigoBarras;
            codigoReceita = CodigoReceita;
            competenciaDarf = CompetenciaDarf;
            numeroReferencia = NumeroReferencia;
            observacoes = Observacoes;
            // The this. prefix is needed because the parameters desconto and docpipefy have the
            // same names as the fields. Without it, each parameter would be assigned to itself and
            // the fields would stay null.
            this.desconto = desconto;
            this.docpipefy = docpipefy;
            anexo = Anexo;
        }

        public string NumeroDocumento
        {
            get { return numeroDocumento; }
            set { numeroDocumento = value; }
        }
    }
}
