/*
 * Carries one sale: order codes, freight, dates, products, the customer, payments, accounting and
 * billing codes, and a return code and message. Each property is a plain pass-through. The
 * four-argument constructor fills the order code and the three nested parts, and everything else
 * is assigned afterwards through the properties. Several property names differ from their fields,
 * so any mapping must use the property names.
 */
using System;
using System.Collections.Generic;

namespace WebApi.Models
{
    public class VendaModel
    {
        private int codigoPedido;
        private string codigoPedidoEcommerce;
        private decimal valorfrete;
        /// <summary>
        /// DateTime is not nullable, so an unset date reads DateTime.MinValue (year 1) rather than
        /// null. This holds for all three dates in this class, so check for that value before using
        /// them.
        /// </summary>
        private DateTime dataentrega;
        private string cnpjtransportadora;
        /// <summary>
        /// A bare int, and the class attaches no meaning or range to its values.
        /// </summary>
        private int tipofrete;
        /// <summary>
        /// The three nested references start null with the empty constructor, so they must be
        /// assigned before they are iterated or read.
        /// </summary>
        private List<ProdutosModel> dadosProduto;
        private ClienteModel dadosCliente;
        private List<PagamentoModel> dadosPagamento;
        /// <summary>
        /// A short, so its values must stay within -32768 to 32767.
        /// </summary>
        private short codigoRetorno;
        private string mensagemRetorno;
        private int codigocondicaofaturamento;
        private int codigoformapagamento;
        private int codigoexecutivoconta;
        private int codigocentrocusto;
        private int codigocontacontabil;
        private int codigousuario;
        private int codigobanco;
        private DateTime datacompetencia;
        private DateTime dataemissao;
        private int interno;
        private bool feira;

        /// <summary>
        /// Three arguments go through their properties and dadosCliente is written to its field
        /// directly. Both routes store the same reference because the setters do nothing else. The
        /// lists are stored as passed, not copied, so later changes made through the caller's
        /// references show through here.
        /// </summary>
        public VendaModel(int codigoPedido, List<ProdutosModel> dadosProduto, ClienteModel dadosCliente, List<PagamentoModel> dadosPagamento)
        {
            CodigoPedido = codigoPedido;
            DadosProduto = dadosProduto;
            this.dadosCliente = dadosCliente;
            DadosPagamento = dadosPagamento;
        }

        public VendaModel()
        {
        }

        public int CodigoPedido
        {
            get
            {
                return codigoPedido;
            }

            set
            {
                codigoPedido = value;
            }
        }

        public string CodigoPedidoEcommerce
        {
            get
            {
                return codigoPedidoEcommerce;
            }

            set
            {
                codigoPedidoEcommerce = value;
            }
        }

        public decimal ValorFrete
        {
            get
            {
                return valorfrete;
            }

            set
            {
                valorfrete = value;
            }
        }

        /// <summary>
        /// Exposes dataentrega under the name DataPrevistaEntrega.
        /// </summary>
        public DateTime DataPrevistaEntrega
        {
            get
            {
                return dataentrega;
            }

            set
            {
                dataentrega = value;
            }
        }

        public string CNPJTransportadora
        {
            get
            {
                return cnpjtransportadora;
            }

            set
            {
                cnpjtransportadora = value;
            }
        }

        public int TipoFrete
        {
            get
            {
                return tipofrete;
            }

            set
            {
                tipofrete = value;
            }
        }

        /// <summary>
        /// Wraps codigocondicaofaturamento, and the property spelling CodigoCondicacaoFaturamento
        /// is the name callers and serializers see.
        /// </summary>
        public int CodigoCondicacaoFaturamento
        {
            get
            {
                return codigocondicaofaturamento;
            }

            set
            {
                codigocondicaofaturamento = value;
            }
        }

        public int CodigoBanco
        {
            get
            {
                return codigobanco;
            }

            set
            {
                codigobanco = value;
            }
        }

        public DateTime DataEmissao
        {
            get
            {
                return dataemissao;
            }

            set
            {
                dataemissao = value;
            }
        }

        public DateTime DataCompetencia
        {
            get
            {
                return datacompetencia;
            }

            set
            {
                datacompetencia = value;
            }
        }

        public int CodigoFormaPagamento
        {
            get
            {
                return codigoformapagamento;
            }

            set
            {
                codigoformapagamento = value;
            }
        }

        public int CodigoUsuario
        {
            get
            {
                return codigousuario;
            }

            set
            {
                codigousuario = value;
            }
        }

        /// <summary>
        /// Wraps codigocontacontabil under the shorter name ContaContabil. CentroCusto wraps
        /// codigocentrocusto in the same way.
        /// </summary>
        public int ContaContabil
        {
            get
            {
                return codigocontacontabil;
            }

            set
            {
                codigocontacontabil = value;
            }
        }

        public int CodigoExecutivoConta
        {
            get
            {
                return codigoexecutivoconta;
            }

            set
            {
                codigoexecutivoconta = value;
            }
        }

        /// <summary>
        /// A plain bool, false unless it is set.
        /// </summary>
        public bool Feira
        {
            get
            {
                return feira;
            }

            set
            {
                feira = value;
            }
        }

        public int CentroCusto
        {
            get
            {
                return codigocentrocusto;
            }

            set
            {
                codigocentrocusto = value;
            }
        }

        public List<ProdutosModel> DadosProduto
        {
            get
            {
                return dadosProduto;
            }

            set
            {
                dadosProduto = value;
            }
        }

        public ClienteModel DadosCliente
        {
            get
            {
                return dadosCliente;
            }

            set
            {
                dadosCliente = value;
            }
        }

        public List<PagamentoModel> DadosPagamento
        {
            get
            {
                return dadosPagamento;
            }

            set
            {
                dadosPagamento = value;
            }
        }

        /// <summary>
        /// Stores whatever short is assigned, and no pairing with MensagemRetorno is enforced here.
        /// </summary>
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
