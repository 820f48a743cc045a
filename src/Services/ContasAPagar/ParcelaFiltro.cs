using WebApi.Models.Banco;
using WebApi.Models.ContaContabil;
using WebApi.Models.Tipos;
using System;

namespace WebApi.Services.ContasAPagar
{
    /// <summary>
    /// Filters for the paged parcel search. A null reference, date or text is sent as the unset
    /// marker, so that filter is not applied.
    /// </summary>
    public class ParcelaFiltro
    {
        /// <summary>
        /// Código e dados do fornecedor
        /// </summary>
        public WebApi.Models.Fornecedor.Fornecedor Fornecedor { get; set; }
        /// <summary>
        /// Código e dados da conta contábil
        /// </summary>
        public ContaContabilModel ContaContabil { get; set; }
        /// <summary>
        /// The date bounds are independent. Leaving one null leaves that side open.
        /// </summary>
        public DateTime? DataPagamentoDe { get; set; }
        public DateTime? DataPagamentoAte { get; set; }
        public DateTime? DataVencimentoDe { get; set; }
        public DateTime? DataVencimentoAte { get; set; }
        public string NrDocumento { get; set; }
        /// <summary>
        /// Código e dados do tipo de pagamento na parcela
        /// </summary>
        public TipoDocumentoModel TipoDocumento { get; set; }
        /// <summary>
        /// Código e dados do banco na parcela
        /// </summary>
        public BancoModel Banco { get; set; }
        /// <summary>
        /// The booleans are always sent, so there is no "either" option for paid or anticipated
        /// accounts.
        /// </summary>
        public bool ContasPagas { get; set; }
        public bool ContasAntecipadas { get; set; }
        public string Observacao { get; set; }
    }
}
