/*
 * Carries one payable document as a mutable data object. It holds supplier identity, issue,
 * expense and due dates, a payment type from the nested eTipoDocumento enum, accounting
 * classification strings, an amount, notes, and a group of extra fields for barcode and tax-style
 * payments. Callers fill it all at once through the twenty-argument constructor or piecemeal
 * through setters after the empty constructor. The class validates nothing and derives no value
 * from another, so any check on dates, amount or type is left to the caller.
 */
using System;
using System.Web;

namespace WebApi.Models
{
    public class DocumentoPagamentoModel
    {
        private int v_IDPagamento;
        /// <summary>
        /// The taxpayer number is kept as a string, which keeps leading zeros and any punctuation
        /// exactly as supplied.
        /// </summary>
        private string v_CPFCNPJFornecedor;
        private string v_NomeFornecedor;
        /// <summary>
        /// Every DateTime field here is non-nullable, so a date that was never set reads as
        /// DateTime.MinValue rather than null. A caller that needs to detect "no date" must test
        /// for that value.
        /// </summary>
        private DateTime v_DataEmissao;
        private DateTime v_DataDespesa;
        private eTipoDocumento v_tipoDocumento;
        private string v_NumeroDocumento;
        private string v_CaminhoArquivoDocumento;
        private string v_ContaContabil;
        private string v_CentroCusto;
        private string v_Funcao;
        private string v_Natureza;
        private string v_EmpresaFavorecida;
        private decimal v_ValorPagamento;
        private DateTime v_DataVencimento;
        private string v_Observacoes;

        #region Campos Pix
        /// <summary>
        /// Nothing in this class ties the four fields of this region to a particular
        /// eTipoDocumento, so the caller decides when they are filled.
        /// </summary>
        private string v_CodigoBarras;
        private string v_CodigoReceita;
        private DateTime v_DataCompetenciaDarf;
        private string v_NumeroReferencia;
        #endregion 

        #region enums

        /// <summary>
        /// The values are fixed explicitly from 0 to 8, so the stored numbers stay stable if
        /// members are reordered. They match PagamentoModel.TipoDocumento number for number, but
        /// the two are distinct types, so moving a value between them needs a cast through int. For
        /// example, (PagamentoModel.TipoDocumento)(int)eTipoDocumento.Cheque gives Cheque (5).
        /// Casting an int outside 0–8 gives an unnamed value without any error.
        /// </summary>
        public enum eTipoDocumento
        {
            Boleto = 0,
            CartaoCredito = 1,
            CartaoDebito = 2,
            Dinheiro = 3,
            Transferencia = 4,
            Cheque = 5,
            PagSeguro = 6,
            PayPal = 7,
            OutroGateway = 8,
        }

        #endregion

        /// <summary>
        /// Assigns each argument to its field by position, in the same order as the field
        /// declarations. Several neighbouring parameters are plain strings (contacontabil,
        /// centrocusto, funcao, natureza, empresafavorecida), and four are DateTime. Passing two of
        /// these in swapped order therefore compiles and silently stores each value under the wrong
        /// property.
        /// </summary>
        public DocumentoPagamentoModel(int idpagamento, string cpfcnpjfornecedor, string nomefornecedor, DateTime dataemissao,
                                       DateTime datadespesa, eTipoDocumento tipodocumento, string numerodocumento, string caminhoarquivodocumento,
                                       string contacontabil, string centrocusto, string funcao, string natureza, string empresafavorecida,
                                       decimal valorpagamento, DateTime datavencimento, string observacoes, string codigobarras, string codigoreceita,
                                       DateTime datacompetenciadarf, string numeroreferencia)
        {
            this.v_IDPagamento = idpagamento;
            this.v_CPFCNPJFornecedor = cpfcnpjfornecedor;
            this.v_NomeFornecedor = nomefornecedor;
            this.v_DataEmissao = dataemissao;
            this.v_DataDespesa = datadespesa;
            this.v_tipoDocumento = tipodocumento;
            this.v_NumeroDocumento = numerodocumento;
            this.v_CaminhoArquivoDocumento = caminhoarquivodocumento;
            this.v_ContaContabil = contacontabil;
            this.v_CentroCusto = centrocusto;
            this.v_Funcao = funcao;
            this.v_Natureza = natureza;
            this.v_EmpresaFavorecida = empresafavorecida;
            this.v_ValorPagamento = valorpagamento;
            this.v_DataVencimento = datavencimento;
            this.v_Observacoes = observacoes;
            this.v_CodigoBarras = codigobarras;
            this.v_CodigoReceita = codigoreceita;
            this.v_DataCompetenciaDarf = datacompetenciadarf;
            this.v_NumeroReferencia = numeroreferencia;
        }

        /// <summary>
        /// Leaves every field at its default: IDPagamento and ValorPagamento are 0, strings are
        /// null, dates are DateTime.MinValue, and tipoDocumento is Boleto because Boleto is the
        /// enum's 0.
        /// </summary>
        public DocumentoPagamentoModel()
        {
        }

        public int IDPagamento
        {
            get
            {
                return v_IDPagamento;
            }

            set
            {
                v_IDPagamento = value;
            }
        }

        public string CPFCNPJFornecedor
        {
            get
            {
                return v_CPFCNPJFornecedor;
            }

            set
            {
                v_CPFCNPJFornecedor = value;
            }
        }

        public string NomeFornecedor
        {
            get
            {
                return v_NomeFornecedor;
            }

            set
            {
                v_NomeFornecedor = value;
            }
        }

        public DateTime DataEmissao
        {
            get
            {
                return v_DataEmissao;
            }

            set
            {
                v_DataEmissao = value;
            }
        }

        public DateTime DataDespesa
        {
            get
            {
                return v_DataDespesa;
            }

            set
            {
                v_DataDespesa = value;
            }
        }

        public eTipoDocumento tipoDocumento
        {
            get
            {
                return v_tipoDocumento;
            }

            set
            {
                v_tipoDocumento = value;
            }
        }

        public string NumeroDocumento
        {
            get
            {
                return v_NumeroDocumento;
            }

            set
            {
                v_NumeroDocumento = value;
            }
        }

        public string CaminhoArquivoDocumento
        {
            get
            {
                return v_CaminhoArquivoDocumento;
            }

            set
            {
                v_CaminhoArquivoDocumento = value;
            }
        }

        public string ContaContabil
        {
            get
            {
                return v_ContaContabil;
            }

            set
            {
                v_ContaContabil = value;
            }
        }

        public string CentroCusto
        {
            get
            {
                return v_CentroCusto;
            }

            set
            {
                v_CentroCusto = value;
            }
        }

        public string Funcao
        {
            get
            {
                return v_Funcao;
            }

            set
            {
                v_Funcao = value;
            }
        }

        public string Natureza
        {
            get
            {
                return v_Natureza;
            }

            set
            {
                v_Natureza = value;
            }
        }

        public string EmpresaFavorecida
        {
            get
            {
                return v_EmpresaFavorecida;
            }

            set
            {
                v_EmpresaFavorecida = value;
            }
        }

        /// <summary>
        /// Held as decimal, so an amount such as 0.10 keeps exact cents with no binary rounding. No
        /// sign or range check is applied.
        /// </summary>
        public decimal ValorPagamento
        {
            get
            {
                return v_ValorPagamento;
            }

            set
            {
                v_ValorPagamento = value;
            }
        }

        public DateTime DataVencimento
        {
            get
            {
                return v_DataVencimento;
            }

            set
            {
                v_DataVencimento = value;
            }
        }

        public string Observacoes
        {
            get
            {
                return v_Observacoes;
            }

            set
            {
                v_Observacoes = value;
            }
        }

        public string CodigoBarras
        {
            get
            {
                return v_CodigoBarras;
            }

            set
            {
                v_CodigoBarras = value;
            }
        }

        public string CodigoReceita
        {
            get
            {
                return v_CodigoReceita;
            }

            set
            {
                v_CodigoReceita = value;
            }
        }

        /// <summary>
        /// Like the other dates, this reads DateTime.MinValue until set. Nothing here compares it
        /// with DataEmissao or DataVencimento.
        /// </summary>
        public DateTime DataCompetenciaDarf
        {
            get
            {
                return v_DataCompetenciaDarf;
            }

            set
            {
                v_DataCompetenciaDarf = value;
            }
        }

        public string NumeroReferencia
        {
            get
            {
                return v_NumeroReferencia;
            }

            set
            {
                v_NumeroReferencia = value;
            }
        }

        
    }
}
