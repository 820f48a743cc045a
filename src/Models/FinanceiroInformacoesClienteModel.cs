/*
 * Holds a customer's financial summary as plain auto-properties: open amount, credit limit,
 * approval and check flags, the check date, balance and a default flag. Saldo is stored, not
 * computed.
 */
using System;
using System.Web;

namespace WebApi.Models
{
    public class FinanceiroInformacoesClienteModel
    {
        public FinanceiroInformacoesClienteModel()
        {
        }

        public decimal ValorAberto { get; set; }
        public decimal ValorCredito { get; set; }
        public bool CreditoAprovado { get; set; }
        public bool CreditoVerificado { get; set; }
        /// <summary>
        /// Reads DateTime.MinValue when never set.
        /// </summary>
        public DateTime DataVerificaoCredito { get; set; }
        public decimal Saldo { get; set; }
        public bool Inadimplente { get; set; }
    }
}
