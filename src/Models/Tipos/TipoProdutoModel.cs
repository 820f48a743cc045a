namespace WebApi.Models.Tipos
{
    /// <summary>
    /// Product type lookup, with nullable flags for commission and service.
    /// </summary>
    public class TipoProdutoModel
    {
        /// <summary>
        /// Código do tipo de produto
        /// </summary>
        private int? cd_tipo_produto;

        /// <summary>
        /// Descrição do tipo de produto
        /// </summary>
        private string ds_tipo_produto;

        /// <summary>
        /// Flag para indicar que este Tipo de Produto Não calcula comissão
        /// </summary>
        private bool? fg_nao_calcula_comissao_desconto;

        /// <summary>
        ///  Flag para idenficar que o Tipo de Produto é um serviço
        /// </summary>
        private bool? fg_tipo_servico;

        public int? CdTipoProduto
        {
            get
            {
                return this.cd_tipo_produto;
            }
            set
            {
                cd_tipo_produto = value;
            }
        }

        public string TipoProduto
        {
            get
            {
                return this.ds_tipo_produto;
            }
            set
            {
                this.ds_tipo_produto = value;
            }
        }

        /// <summary>
        /// A null flag leaves the decision to whoever consumes it; no default is applied here.
        /// </summary>
        public bool? NaoCalculaComissaoDesconto
        {
            get
            {
                return this.fg_nao_calcula_comissao_desconto;
            }
            set
            {
                this.fg_nao_calcula_comissao_desconto = value;
            }
        }

        /// <summary>
        /// Marks the product type as a service rather than goods.
        /// </summary>
        public bool? TipoServico
        {
            get
            {
                return this.fg_tipo_servico;
            }
            set
            {
                this.fg_tipo_servico = value;
            }
        }
    }
}
