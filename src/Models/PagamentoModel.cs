/*
 * Records one payment's settlement data as a mutable object: installment count, total, payment and
 * due dates, authorization and acquirer identifiers, and a payment type from the nested
 * TipoDocumento enum. The ten-argument constructor writes through the public properties, whose
 * setters store values unchanged. The empty constructor leaves 0, null, DateTime.MinValue and
 * Boleto.
 */
using System;

namespace WebApi.Models
{
    public class PagamentoModel
    {
        private int numeroParcelas;
        private decimal valorTotal;
        private DateTime dataPagamento;
        private DateTime dataVencimento;
        private string codigoAutorizacao;
        private string credenciador;
        private string codigoTid;
        private string nsu;

        #region Campos GateWay PIX

        /// <summary>
        /// This is the only field in the region. Its default is Boleto, the enum's 0, so an
        /// instance never given a type reads as Boleto rather than as unset.
        /// </summary>
        private TipoDocumento tipoDocumento;

        #endregion 

        #region enums
        /// <summary>
        /// The names and numbers match DocumentoPagamentoModel.eTipoDocumento, but this is a
        /// distinct type. Converting between the two takes a cast through int, which keeps the
        /// meaning only while both enums keep these explicit numbers.
        /// </summary>
        public enum TipoDocumento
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

        public PagamentoModel(string formaPagamento, int numeroParcelas, decimal valorTotal, DateTime dataPagamento, 
                              DateTime dataVencimento, string codigoAutorizacao,string credenciador, string codigoTid, string nsu, 
                              TipoDocumento tipoDocumento)
        {
            this.TipoDeDocumento = tipoDocumento;
            this.NumeroParcelas = numeroParcelas;
            this.ValorTotal = valorTotal;
            this.DataPagamento = dataPagamento;
            this.DataVencimento = dataVencimento;
            this.CodigoAutorizacao = codigoAutorizacao;
            this.Credenciador = credenciador;
            this.CodigoTid = codigoTid;
            this.Nsu = nsu;
        }

        public PagamentoModel()
        {
        }

        /// <summary>
        /// Named TipoDeDocumento because a property called TipoDocumento would clash with the
        /// nested enum of that name.
        /// </summary>
        public TipoDocumento TipoDeDocumento
        {
            get
            {
                return tipoDocumento;
            }

            set
            {
                tipoDocumento = value;
            }
        }

        /// <summary>
        /// No check is made that the count is at least 1, or that ValorTotal splits evenly; for
        /// example, 100.00 over 3 installments is left for callers to divide.
        /// </summary>
        public int NumeroParcelas
        {
            get
            {
                return numeroParcelas;
            }

            set
            {
                numeroParcelas = value;
            }
        }

        public decimal ValorTotal
        {
            get
            {
                return valorTotal;
            }

            set
            {
                valorTotal = value;
            }
        }

        public DateTime DataPagamento
        {
            get
            {
                return dataPagamento;
            }

            set
            {
                dataPagamento = value;
            }
        }

        public DateTime DataVencimento
        {
            get
            {
                return dataVencimento;
            }

            set
            {
                dataVencimento = value;
            }
        }

        public string CodigoAutorizacao
        {
            get
            {
                return codigoAutorizacao;
            }

            set
            {
                codigoAutorizacao = value;
            }
        }

        public string Credenciador
        {
            get
            {
                return credenciador;
            }

            set
            {
                credenciador = value;
            }
        }

        public string CodigoTid
        {
            get
            {
                return codigoTid;
            }

            set
            {
                codigoTid = value;
            }
        }

        public string Nsu
        {
            get
            {
                return nsu;
            }

            set
            {
                nsu = value;
            }
        }
    }
}
