using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.CustomAttributes;

namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Objeto que representa um pedido de venda no sistema
    /// </summary>
    public class PedidoVendaModel
    {
        #region Atributos
        private int? cd_pedido_venda;
        private decimal? valor_total;
        private ExecutivoConta.ExecutivoContaModel executivo_conta;
        private Cliente.ClienteM cliente;
        private Tipos.TipoDocumentoModel forma_pagamento;
        private Tipos.CondicaoFaturamentoModel condicao_faturamento;
        private string nr_ordem_compra;
        private string nr_codigo_proposta;
        private string ds_observacao;
        /// <summary>
        /// Non-nullable, so CodigoBanco reads as 0 when the client does not send it.
        /// </summary>
        private int cd_banco;
        private List<Produtos.ProdutoPedidoVenda> produtos;
        private DateTime? dt_inclusao;
        private DateTime? dt_entrega;
        private DateTime? dt_emissao_faturamento;
        private DateTime? dt_inclusao_de;
        private DateTime? dt_inclusao_ate;
        private int? cd_produto;
        private DateTime? dt_emissao;
        private DateTime? dt_competencia;
        private bool fg_produto_disponivel_estoque;
        private bool fg_liberado;
        /// <summary>
        /// Nullable, unlike the other flags, so "not given" can be told apart from false.
        /// </summary>
        private bool? fg_consolidado;
        private bool fg_liberado_comercial;
        private bool fg_impresso;
        private bool fg_etiqueta_impressa;
        /// <summary>
        /// Nullable, so null can mean "not given", as distinct from true or false.
        /// </summary>
        private bool? fg_faturado;
        private string ds_empresa;
        /// <summary>
        /// Starts null. DescontoCliente stays empty unless someone sets it.
        /// </summary>
        private decimal? nr_perc_desconto_cliente=null;
        private int? cd_empresa_admin;
        private int? usuario;
        /// <summary>
        /// Non-nullable, so the WMS status reads as 0 when it is never set.
        /// </summary>
        private int ind_status_picking_wms;
        private bool feira;
        /// <summary>
        /// Starts as int.MinValue cast to the enum, so a request that leaves IndStatus out carries
        /// this value and not the enum's zero member. [Required] on a non-nullable enum never sees
        /// null, so it cannot catch the missing field; callers test for this sentinel.
        /// </summary>
        private egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda ind_status_pedido_venda = (egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda)int.MinValue;
        #endregion
        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public int? CdPedidoVenda
        {
            get { return cd_pedido_venda; }
            set { cd_pedido_venda = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public decimal? ValorTotal
        {
            get { return this.valor_total; }
            set { this.valor_total = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public decimal? DescontoCliente
        {
            get { return this.nr_perc_desconto_cliente; }
            set { this.nr_perc_desconto_cliente = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o executivo de contas")]
        public ExecutivoConta.ExecutivoContaModel ExecutivoConta
        {
            get { return this.executivo_conta; }
            set { this.executivo_conta = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o cliente do pedido de venda")]
        public Cliente.ClienteM Cliente
        {
            get { return cliente; }
            set { cliente = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public Tipos.TipoDocumentoModel FormaPagamento
        {
            get { return forma_pagamento; }
            set { forma_pagamento = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "A condição de faturamento deve ser informada")]
        public Tipos.CondicaoFaturamentoModel CondicaoFaturamento
        {
            get { return condicao_faturamento; }
            set { condicao_faturamento = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public string OrdemCompra
        {
            get { return nr_ordem_compra; }
            set { nr_ordem_compra = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public string CodigoProposta
        {
            get { return this.nr_codigo_proposta; }
            set { this.nr_codigo_proposta = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public string Observacao
        {
            get { return this.ds_observacao; }
            set { this.ds_observacao = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public int CodigoBanco
        {
            get { return this.cd_banco; }
            set { this.cd_banco = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public DateTime? DataEmissao
        {
            get { return this.dt_emissao; }
            set { this.dt_emissao = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public DateTime? DataCompetencia
        {
            get { return this.dt_competencia; }
            set { this.dt_competencia = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public DateTime? DataInclusaoDe
        {
            get { return this.dt_inclusao_de; }
            set { this.dt_inclusao_de = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public DateTime? DataInclusaoAte
        {
            get { return this.dt_inclusao_ate; }
            set { this.dt_inclusao_ate = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public int? codigoProduto
        {
            get { return this.cd_produto; }
            set { this.cd_produto = value; }
        }

        /// <summary>
        /// Campo obrigatório
        /// </summary>
        [Required(ErrorMessage = "O status do pedido deve ser informado")]
        public egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda IndStatus
        {
            // [Required] on a non-nullable type always passes. The int.MinValue default on the
            // field is what shows the status was left out.
            get { return ind_status_pedido_venda; }
            set { ind_status_pedido_venda = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public DateTime? DataInclusao
        {
            get { return this.dt_inclusao; }
            set { this.dt_inclusao = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "A data de entrega deve ser informada")]
        public DateTime? DataEntrega
        {
            get { return this.dt_entrega; }
            set { this.dt_entrega = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public DateTime? DataEmissaoFaturamento
        {
            get { return this.dt_emissao_faturamento; }
            set { this.dt_emissao_faturamento = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool ProdutoDisponivelEstoque
        {
            get { return this.fg_produto_disponivel_estoque; }
            set { this.fg_produto_disponivel_estoque = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool Liberado
        {
            get { return this.fg_liberado; }
            set { this.fg_liberado = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool? Consolidado
        {
            get { return this.fg_consolidado; }
            set { this.fg_consolidado = value; }

        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool LiberadoComercial
        {
            get { return this.fg_liberado_comercial; }
            set { this.fg_liberado_comercial = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool Impresso
        {
            get { return this.fg_impresso; }
            set { this.fg_impresso = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool EtiquetaImpressa
        {
            get { return this.fg_etiqueta_impressa; }
            set { this.fg_etiqueta_impressa = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [ListRequired(true)]
        public List<Produtos.ProdutoPedidoVenda> Produtos
        {
            // Validated with ListRequired(true) instead of Required, so the rule is checked on the
            // contents of the list.
            get { return this.produtos; }
            set { this.produtos = value; }
        }

        public bool? Faturado
        {
            get { return this.fg_faturado; }
            set { this.fg_faturado = value; }
        }

        /// <summary>
        /// A propriedade deve ser obrigatoriamente populada
        /// </summary>
        [Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public int? Usuario
        {
            get { return this.usuario; }
            set { this.usuario = value; }
        }

        /// <summary>
        /// Status do pedido de venda no wms
        /// </summary>
        public int StatusPedidoWMS
        {
            get { return ind_status_picking_wms; }
            set { ind_status_picking_wms = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public bool Feira
        {
            get { return this.feira; }
            set { this.feira = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public int? CdEmpresaAdmin
        {
            get { return this.cd_empresa_admin; }
            set { this.cd_empresa_admin = value; }
        }

        /// <summary>
        /// Campo não obrigatório
        /// </summary>
        public string NomeEmpresa
        {
            get { return this.ds_empresa; }
            set { this.ds_empresa = value; }
        }
    }
}
