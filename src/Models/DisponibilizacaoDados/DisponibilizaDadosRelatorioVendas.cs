/*
 * Carries one row of a sales report: the selling company and an associated company, customer
 * identification and names, the account executive, billing and payment terms, order and requested
 * delivery dates, and the ordered product with its category data. It also holds quantities, unit
 * price, discounts, totals, the invoice number and the billing date. Every value sits in a private
 * field that is read and written through a matching get/set property with no added logic. Unlike
 * DisponibilizaDadosFaturamento there is no constructor, so strings, nullable numbers and dates
 * all start as null, and any value the filling code leaves unset stays null.
 */
namespace WebApi.Models.DisponibilizacaoDados
{
    /// <summary>
    /// A plain holder with no methods beyond accessors, and no member reads or writes any other
    /// member, so consistency between related values is up to the code that fills it.
    /// </summary>
    public class DisponibilizaDadosRelatorioVendas
    {
        private string empresa;

        private string empresacoligada;

        /// <summary>
        /// Being nullable, an absent order code reads as null, which is distinct from a code of
        /// zero.
        /// </summary>
        private int? codigopedidovenda;

        private string documentocliente;

        private string razaosocial;

        private string nomefantasia;

        private string nomeexecutivoconta;

        private string condicaofaturamento;

        private string formapagamento;

        /// <summary>
        /// The file has no using directives, so date fields are written with System.DateTime in
        /// full.
        /// </summary>
        private System.DateTime? datapedido;

        private System.DateTime? dataentregasolicitada;

        private string enviodeselo;

        private string ordemcompradocliente;

        private string statusdopedidodevenda;

        private string codigoproduto;

        private string descricaoproduto;

        /// <summary>
        /// QuantidadeSolicitada and QuantidadeAtendida are independent: nothing checks that the
        /// served quantity stays within the requested one, or that either is non-negative.
        /// </summary>
        private int? quantidadesolicitada;

        /// <summary>
        /// ValorUnitario, the three discount percentages, ValorDescontoTotal and ValorTotalLiquido
        /// are stored side by side with no arithmetic between them. Setting a unit price or a
        /// discount does not recompute the totals, so a row can hold totals that do not match its
        /// other values.
        /// </summary>
        private decimal? valorunitario;

        /// <summary>
        /// No scale is fixed for the percentage fields: whether 10 means ten percent or a factor of
        /// ten is decided by the code that fills them, since this class neither reads nor converts
        /// them.
        /// </summary>
        private decimal? percentualdescontonopedido;

        private decimal? percentualdescontocliente;

        private decimal? percentualdescontoadicional;

        private decimal? valordescontototal;

        private decimal? valortotalliquido;

        private int? quantidadeatendida;

        /// <summary>
        /// Stored as a string rather than a bool, so whatever text the source supplies is kept as
        /// is, and no member turns it into a yes/no value.
        /// </summary>
        private string bonificado;

        /// <summary>
        /// Held as text, so the invoice number keeps any characters exactly as assigned, leading
        /// zeros included.
        /// </summary>
        private string numeronfe;

        /// <summary>
        /// Null when unset, including rows where no billing date was assigned.
        /// </summary>
        private System.DateTime? datafaturamento;

        private string pedidovendasite;

        private string tipoproduto;

        private string marca;

        private string categoriaproduto;

        private string subcategoriaproduto;

        /// <summary>
        /// Each accessor pair below reads or writes its backing field directly, with no validation,
        /// trimming or change notification, so values come back exactly as assigned, null included.
        /// </summary>
        public string Empresa
        {
            get
            {
                return this.empresa;
            }
            set
            {
                this.empresa = value;
            }
        }

        public string EmpresaColigada
        {
            get
            {
                return this.empresacoligada;
            }
            set
            {
                this.empresacoligada = value;
            }
        }

        public int? CodigoPedidoVenda
        {
            get
            {
                return this.codigopedidovenda;
            }
            set
            {
                this.codigopedidovenda = value;
            }
        }

        public string DocumentoCliente
        {
            get
            {
                return this.documentocliente;
            }
            set
            {
                this.documentocliente = value;
            }
        }

        public string RazaoSocial
        {
            get
            {
                return this.razaosocial;
            }
            set
            {
                this.razaosocial = value;
            }
        }

        public string NomeFantasia
        {
            get
            {
                return this.nomefantasia;
            }
            set
            {
                this.nomefantasia = value;
            }
        }

        public string NomeExecutivoConta
        {
            get
            {
                return this.nomeexecutivoconta;
            }
            set
            {
                this.nomeexecutivoconta = value;
            }
        }

        public string CondicaoFaturamento
        {
            get
            {
                return this.condicaofaturamento;
            }
            set
            {
                this.condicaofaturamento = value;
            }
        }

        public string FormaPagamento
        {
            get
            {
                return this.formapagamento;
            }
            set
            {
                this.formapagamento = value;
            }
        }

        public System.DateTime? DataPedido
        {
            get
            {
                return this.datapedido;
            }
            set
            {
                this.datapedido = value;
            }
        }

        public System.DateTime? DataEntregaSolicitada
        {
            get
            {
                return this.dataentregasolicitada;
            }
            set
            {
                this.dataentregasolicitada = value;
            }
        }

        public string EnvioDeSelo
        {
            get
            {
                return this.enviodeselo;
            }
            set
            {
                this.enviodeselo = value;
            }
        }

        public string OrdemCompraDoCliente
        {
            get
            {
                return this.ordemcompradocliente;
            }
            set
            {
                this.ordemcompradocliente = value;
            }
        }

        public string StatusDoPedidoDeVenda
        {
            get
            {
                return this.statusdopedidodevenda;
            }
            set
            {
                this.statusdopedidodevenda = value;
            }
        }

        public string CodigoProduto
        {
            get
            {
                return this.codigoproduto;
            }
            set
            {
                this.codigoproduto = value;
            }
        }

        public string DescricaoProduto
        {
            get
            {
                return this.descricaoproduto;
            }
            set
            {
                this.descricaoproduto = value;
            }
        }

        public int? QuantidadeSolicitada
        {
            get
            {
                return this.quantidadesolicitada;
            }
            set
            {
                this.quantidadesolicitada = value;
            }
        }

        public decimal? ValorUnitario
        {
            get
            {
                return this.valorunitario;
            }
            set
            {
                this.valorunitario = value;
            }
        }

        public decimal? PercentualDescontoNoPedido
        {
            get
            {
                return this.percentualdescontonopedido;
            }
            set
            {
                this.percentualdescontonopedido = value;
            }
        }

        public decimal? PercentualDescontoCliente
        {
            get
            {
                return this.percentualdescontocliente;
            }
            set
            {
                this.percentualdescontocliente = value;
            }
        }

        public decimal? PercentualDescontoAdicional
        {
            get
            {
                return this.percentualdescontoadicional;
            }
            set
            {
                this.percentualdescontoadicional = value;
            }
        }

        public decimal? ValorDescontoTotal
        {
            get
            {
                return this.valordescontototal;
            }
            set
            {
                this.valordescontototal = value;
            }
        }

        public decimal? ValorTotalLiquido
        {
            get
            {
                return this.valortotalliquido;
            }
            set
            {
                this.valortotalliquido = value;
            }
        }

        public int? QuantidadeAtendida
        {
            get
            {
                return this.quantidadeatendida;
            }
            set
            {
                this.quantidadeatendida = value;
            }
        }

        public string Bonificado
        {
            get
            {
                return this.bonificado;
            }
            set
            {
                this.bonificado = value;
            }
        }

        public string NumeroNFe
        {
            get
            {
                return this.numeronfe;
            }
            set
            {
                this.numeronfe = value;
            }
        }

        public System.DateTime? DataFaturamento
        {
            get
            {
                return this.datafaturamento;
            }
            set
            {
                this.datafaturamento = value;
            }
        }

        /// <summary>
        /// Held as a string while CodigoPedidoVenda is int?, so the two order identifiers are
        /// stored separately and no member relates them.
        /// </summary>
        public string PedidoVendaSite
        {
            get
            {
                return this.pedidovendasite;
            }
            set
            {
                this.pedidovendasite = value;
            }
        }

        public string TipoProduto
        {
            get
            {
                return this.tipoproduto;
            }
            set
            {
                this.tipoproduto = value;
            }
        }

        public string Marca
        {
            get
            {
                return this.marca;
            }
            set
            {
                this.marca = value;
            }
        }

        public string CategoriaProduto
        {
            get
            {
                return this.categoriaproduto;
            }
            set
            {
                this.categoriaproduto = value;
            }
        }

        /// <summary>
        /// TipoProduto, Marca, CategoriaProduto and SubCategoriaProduto are free strings, and no
        /// member checks that a subcategory belongs to its category.
        /// </summary>
        public string SubCategoriaProduto
        {
            get
            {
                return this.subcategoriaproduto;
            }
            set
            {
                this.subcategoriaproduto = value;
            }
        }
    }
}
