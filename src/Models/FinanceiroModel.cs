/*
 * Gathers a student's financial summary as a mutable data object. It holds descriptive text
 * blocks, a credit-approval flag, days overdue, paired counts and totals for open, overdue and
 * upcoming titles, a balance, a client credit value, and a return code and message. The empty
 * constructor leaves all values at 0, false or null. No member derives one value from another, so
 * a count and its matching total stay consistent only if the caller fills them together.
 */
using System.Web;

namespace WebApi.Models
{
    public class FinanceiroModel
    {
        private int codigoAluno;
        /// <summary>
        /// The three Informacoes strings are free text, and their format is whatever the caller
        /// puts in them.
        /// </summary>
        private string informacoes;
        private string informacoesAVencer;
        private string informacoes12Meses;
        private string documento;
        /// <summary>
        /// An instance built with the empty constructor reports false here, meaning credit not
        /// approved, until the flag is set.
        /// </summary>
        private bool creditoAprovado;
        private int totalDiasAtraso;
        private decimal valorTitulosAberto;
        private int quantidadeTitulosAberto;
        /// <summary>
        /// ValorSaldo and ValorCreditoCliente are independent decimals; neither is computed from
        /// the title totals.
        /// </summary>
        private decimal valorSaldo;
        private decimal valorCreditoCliente;
        private int totalTituloVencido;
        private decimal valorTotalTituloVencido;
        private decimal valorTotalTituloAVencer;
        private int quantidadeTotalTituloAVencer;
        /// <summary>
        /// Stored as a short, so only values from -32768 to 32767 fit. An int must be cast
        /// explicitly before assignment, and an unchecked cast wraps instead of failing; for
        /// example, (short)40000 gives -25536.
        /// </summary>
        private short codigoRetorno;
        private string mensagemRetorno;

        /// <summary>
        /// Sets neither CodigoRetorno nor MensagemRetorno.
        /// </summary>
        public FinanceiroModel(int aluno, string informacoes, string informacoesAVencer,
                               string informacoes12Meses, string documento, bool creditoAprovado, int totalDiasAtraso,
                               decimal valorTitulosAberto, int quantidadeTitulosAberto, decimal valorSaldo, decimal valorCreditoCliente, int totalTituloVencido,
                               decimal valorTotalTituloVencido, decimal valorTotalTituloAVencer, int quantidadeTotalTituloAVencer)
        {
            // The constructor parameter named aluno feeds codigoAluno; every other parameter
            // carries its field's name.
            this.codigoAluno = aluno;

            this.informacoes = informacoes;
            this.informacoesAVencer = informacoesAVencer;
            this.informacoes12Meses = informacoes12Meses;
            this.documento = documento;
            this.creditoAprovado = creditoAprovado;
            this.totalDiasAtraso = totalDiasAtraso;
            // The count and value pairs do not follow one order. valorTitulosAberto precedes
            // quantidadeTitulosAberto, totalTituloVencido precedes valorTotalTituloVencido, and
            // valorTotalTituloAVencer precedes quantidadeTotalTituloAVencer. An int converts
            // implicitly to decimal, so swapping a pair compiles when both arguments are int, as
            // with 150 and 3. It fails to compile only when the value is a decimal such as 150m.
            this.valorTitulosAberto = valorTitulosAberto;
            this.quantidadeTitulosAberto = quantidadeTitulosAberto;
            this.valorSaldo = valorSaldo;
            this.valorCreditoCliente = valorCreditoCliente;
            this.totalTituloVencido = totalTituloVencido;
            this.valorTotalTituloVencido = valorTotalTituloVencido;
            this.valorTotalTituloAVencer = valorTotalTituloAVencer;
            this.quantidadeTotalTituloAVencer = quantidadeTotalTituloAVencer;
        }

        public FinanceiroModel()
        {
        }

        public int CodigoAluno
        {
            get
            {
                return codigoAluno;
            }

            set
            {
                codigoAluno = value;
            }
        }

        public string Informacoes
        {
            get
            {
                return informacoes;
            }

            set
            {
                informacoes = value;
            }
        }

        public string InformacoesAVencer
        {
            get
            {
                return informacoesAVencer;
            }

            set
            {
                informacoesAVencer = value;
            }
        }

        public string Informacoes12Meses
        {
            get
            {
                return informacoes12Meses;
            }

            set
            {
                informacoes12Meses = value;
            }
        }

        public string Documento
        {
            get
            {
                return documento;
            }

            set
            {
                documento = value;
            }
        }

        public bool CreditoAprovado
        {
            get
            {
                return creditoAprovado;
            }

            set
            {
                creditoAprovado = value;
            }
        }

        public int TotalDiasAtraso
        {
            get
            {
                return totalDiasAtraso;
            }

            set
            {
                totalDiasAtraso = value;
            }
        }

        public decimal ValorTitulosAberto
        {
            get
            {
                return valorTitulosAberto;
            }

            set
            {
                valorTitulosAberto = value;
            }
        }

        public int QuantidadeTitulosAberto
        {
            get
            {
                return quantidadeTitulosAberto;
            }

            set
            {
                quantidadeTitulosAberto = value;
            }
        }

        public decimal ValorSaldo
        {
            get
            {
                return valorSaldo;
            }

            set
            {
                valorSaldo = value;
            }
        }

        public decimal ValorCreditoCliente
        {
            get
            {
                return valorCreditoCliente;
            }

            set
            {
                valorCreditoCliente = value;
            }
        }

        public int TotalTituloVencido
        {
            get
            {
                return totalTituloVencido;
            }

            set
            {
                totalTituloVencido = value;
            }
        }

        public decimal ValorTotalTituloVencido
        {
            get
            {
                return valorTotalTituloVencido;
            }

            set
            {
                valorTotalTituloVencido = value;
            }
        }

        public decimal ValorTotalTituloAVencer
        {
            get
            {
                return valorTotalTituloAVencer;
            }

            set
            {
                valorTotalTituloAVencer = value;
            }
        }

        public int QuantidadeTotalTituloAVencer
        {
            get
            {
                return quantidadeTotalTituloAVencer;
            }

            set
            {
                quantidadeTotalTituloAVencer = value;
            }
        }

        public short CodigoRetorno
        {
            get
            {
                return codigoRetorno;
            }

            set
            {
                codigoRetorno = value;
            }
        }

        /// <summary>
        /// This reads null, and CodigoRetorno reads 0, until they are assigned. As a result, a
        /// return code of 0 cannot be told apart from one that was never set.
        /// </summary>
        public string MensagemRetorno
        {
            get
            {
                return mensagemRetorno;
            }

            set
            {
                mensagemRetorno = value;
            }
        }
    }
}
