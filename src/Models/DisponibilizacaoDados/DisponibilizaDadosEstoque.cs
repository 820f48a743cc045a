/*
 * Holds the filter input and the result row for the Estoque data query. DisponibilizaDadosEstoque
 * takes six text filters plus two paging numbers. Its constructor sets the text filters to
 * string.Empty and both paging numbers to int.MinValue, so an unset filter reads as one of those
 * values rather than null. DisponibilizaDadosRelatorioEstoque is a flat row of string descriptors
 * and nullable decimal amounts with no constructor, so any amount not assigned stays null. Every
 * property on both classes is a direct get/set over its field, with no validation or conversion.
 */
namespace WebApi.Models.DisponibilizacaoDados
{
    /// <summary>
    /// No attributes are applied, so nothing rejects an empty or malformed CodigoProduto, and an
    /// empty string looks the same as an omitted one.
    /// </summary>
    public class DisponibilizaDadosEstoque
    {

        private string nr_codigo_produto;
        private string tipo_produto;
        private string marca;
        private string categoria_produto;
        private string tipo_registro;
        private string inventario;
        private int? page_number;
        private int? page_count;
        public string CodigoProduto { get => nr_codigo_produto; set => nr_codigo_produto = value; }
        public string TipoProduto { get => tipo_produto; set => tipo_produto = value; }
        public string MarcaProduto { get => marca; set => marca = value; }
        public string CategoriaProduto { get => categoria_produto; set => categoria_produto = value; }
        public string TipoRegistro { get => tipo_registro; set => tipo_registro = value; }
        public string Inventario { get => inventario; set => inventario = value; }
        /// <summary>
        /// Nullable, but both start at int.MinValue, so HasValue is true even when no page was
        /// requested.
        /// </summary>
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }
        
        /// <summary>
        /// Runs before property assignment by an initializer or binder, so only the properties set
        /// afterwards leave their defaults.
        /// </summary>
        public DisponibilizaDadosEstoque()
        {
            this.nr_codigo_produto = string.Empty;
            this.tipo_produto = string.Empty;
            this.marca = string.Empty;
            this.categoria_produto = string.Empty;
            this.tipo_registro = string.Empty;
            this.inventario = string.Empty;
            this.page_number = int.MinValue;
            this.page_count = int.MinValue;
        }
    }

    /// <summary>
    /// Flat result row. Unlike the filter class, it has no constructor, so strings and amounts
    /// start null.
    /// </summary>
    public class DisponibilizaDadosRelatorioEstoque
    {
        private string empresa;
        private string empresacoligada;
        private string codigoproduto;
        private string descricaoproduto;
        private string tipoproduto;
        private string marca;
        private string categoriaproduto;
        private string subcategoriaproduto;
        /// <summary>
        /// Quantities and money use decimal?, so an unassigned value (null) stays distinct from 0,
        /// and base-10 fractions such as 0.1 are held exactly.
        /// </summary>
        private decimal? quantidadefisico;
        private decimal? quantidaderetidaqualidade;
        private decimal? quantidadereservada;
        private decimal? valorpadraoproduto;
        private decimal? custoproduto;
        private decimal? custoestoque;
        private decimal? valorfinalproduto;
        /// <summary>
        /// TipoRegistro and Inventario share their names with filter properties in
        /// DisponibilizaDadosEstoque, and here too they are plain strings.
        /// </summary>
        private string tiporegistro;
        private string inventario;

        public string Empresa { get => empresa; 
            set => empresa = value; }
        public string EmpresaColigada { get => empresacoligada; set => empresacoligada = value; }
        public string CodigoProduto { get => codigoproduto; set => codigoproduto = value; }
        public string DescricaoProduto { 
            get => descricaoproduto; 
            set => descricaoproduto = value; }
        public string TipoProduto { 
            get => tipoproduto; 
            set => tipoproduto = value; }
        public string Marca { 
            get => marca; 
            set => marca = value; }
        public string CategoriaProduto { 
            get => categoriaproduto; 
            set => categoriaproduto = value; }
        public string SubCategoriaProduto { get => subcategoriaproduto; set => subcategoriaproduto = value; }
        public decimal? QuantidadeFisico { 
            get => quantidadefisico; 
            set => quantidadefisico = value; }
        public decimal? QuantidadeRetidaQualidade { 
            get => quantidaderetidaqualidade; 
            set => quantidaderetidaqualidade = value; }
        public decimal? QuantidadeReservada { 
            get => quantidadereservada; 
            set => quantidadereservada = value; }
        public decimal? ValorPadraoProduto { 
            get => valorpadraoproduto; 
            set => valorpadraoproduto = value; }
        public decimal? CustoProduto { 
            get => custoproduto; 
            set => custoproduto = value; }
        public decimal? CustoEstoque { 
            get => custoestoque; 
            set => custoestoque = value; }
        public decimal? ValorFinalProduto { get => valorfinalproduto; set => valorfinalproduto = value; }
        public string TipoRegistro { 
            get => tiporegistro; 
            set => tiporegistro = value; }
        public string Inventario { 
            get => inventario; 
            set => inventario = value; }

    }
}
