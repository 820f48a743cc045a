// Stand-in for the business layer's product (egestao.Negocio.Segmento.Terceirista.clsProduto):
// products of the company's database (and clsProdutoEcommerce, a product in an e-commerce listing).
using System;
using System.Data;

namespace egestao.Negocio.Segmento.Terceirista
{
    public class clsProduto : clsBase
    {
        public int CodigoProduto { get; set; } = int.MinValue;
        public string NumeroCodigoProduto { get; set; }
        public string NomeProduto { get; set; }
        public string CodigoBarras { get; set; }
        public int CodigoUnidadeMedida { get; set; } = int.MinValue;
        public string DescricaoUnidadeMedida { get; set; }
        public decimal PesoLiquido { get; set; } = decimal.MinValue;
        public decimal Quantidade { get; set; } = decimal.MinValue;
        public decimal PesoEmbalagem { get; set; } = decimal.MinValue;
        public decimal PesoEspecifico { get; set; } = decimal.MinValue;
        public decimal IndicePerda { get; set; } = decimal.MinValue;
        public decimal ValorVenda { get; set; } = decimal.MinValue;
        public decimal ValorPrecoVenda { get; set; } = decimal.MinValue;
        public decimal ValorCustoTotal { get; set; } = decimal.MinValue;
        public decimal ValorCustoMateriaPrima { get; set; } = decimal.MinValue;
        public decimal ValorIcms { get; set; } = decimal.MinValue;
        public decimal Ipi { get; set; } = decimal.MinValue;
        public bool ExcecaoIPI { get; set; }
        public int CodigoNcm { get; set; } = int.MinValue;
        public int CodigoIcmsOrigemMercadoria { get; set; }
        public decimal NumeroCubagemAltura { get; set; } = decimal.MinValue;
        public decimal NumeroCubagemLargura { get; set; } = decimal.MinValue;
        public decimal NumeroCubagemComprimento { get; set; } = decimal.MinValue;
        public decimal MarkupMinimo { get; set; } = decimal.MinValue;
        public decimal PordentagemMarkup { get; set; } = decimal.MinValue;
        public int Ind_Tipo { get; set; }
        public decimal EstoqueMinimo { get; set; }
        public bool Ativo { get; set; } = true;
        public int CodigoTipoProduto { get; set; } = int.MinValue;
        public string DescricaoTipoProduto { get; set; }
        public bool FgTipoServico { get; set; }
        public int CodigoCategoriaProduto { get; set; } = int.MinValue;
        public string DescricaoCategoriaProduto { get; set; }
        public int CodigoSubCategoria { get; set; } = int.MinValue;
        public string DescricaoSubCategoria { get; set; }
        public bool ProdutoKit { get; set; }

        private const string Campos =
            "p.cd_produto, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra, p.cd_categoria_produto, c.ds_categoria_produto, " +
            "p.cd_benchmark, b.ds_benchmark, p.cd_tipo_produto, t.ds_tipo_produto, p.cd_marca, m.ds_marca, p.ind_tipo, p.vlr_preco_venda, " +
            "p.vlr_custo_total, p.vlr_custo_materia_prima, p.nr_perc_markup, p.nr_ipi, p.nr_icms, p.fg_excecao_ipi, u.ds_unidade_medida, " +
            "p.cd_unidade_medida, p.vlr_peso_liquido, p.vlr_peso_bruto, p.vlr_densidade, p.vlr_cubagem_altura, p.vlr_cubagem_largura, " +
            "p.vlr_cubagem_comprimento, p.nr_estoque_minimo, p.vlr_indice_perda, p.cd_icms_origem_mercadoria, p.cd_ncm, p.fg_aplicativo";

        private const string Juncoes =
            " FROM produto p LEFT JOIN categoria_produto c ON c.cd_categoria_produto = p.cd_categoria_produto " +
            "LEFT JOIN benchmark b ON b.cd_benchmark = p.cd_benchmark LEFT JOIN tipo_produto t ON t.cd_tipo_produto = p.cd_tipo_produto " +
            "LEFT JOIN marca m ON m.cd_marca = p.cd_marca LEFT JOIN unidade_medida u ON u.cd_unidade_medida = p.cd_unidade_medida";

        /// <summary>A página de produtos que atendem aos filtros informados (valores mínimos e vazios não filtram).</summary>
        public DataSet Pesquisar(string numeroCodigo, bool somenteAplicativo, string nome, decimal preco, int codigoCategoria, int codigoSubcategoria,
            int codigoTipo, int codigoCliente, bool somenteAtivos, int codigoFornecedor, bool somenteKit, int codigoMarca, int pageCount, int pageNumber,
            string ordem, int codigoProduto)
        {
            // com um cliente, o preço é o da tabela de preço do tipo do cliente, quando o produto está nela
            return Consultar(ConexaoEmpresa,
                "SELECT " + Campos.Replace("p.vlr_preco_venda,", "IFNULL((SELECT tp.vlr_preco FROM tabela_preco tp JOIN cliente c ON c.cd_tipo_cliente = tp.cd_tipo_cliente " +
                    "WHERE c.cd_cliente = @p12 AND tp.cd_produto = p.cd_produto), p.vlr_preco_venda) AS vlr_preco_venda,") + Juncoes + " WHERE (IFNULL(@p0, '') = '' OR p.nr_codigo_produto = @p0) AND (@p1 = 0 OR p.fg_aplicativo = 1) " +
                "AND (IFNULL(@p2, '') = '' OR p.ds_produto LIKE '%' || @p2 || '%') AND (@p3 = @p9 OR p.cd_categoria_produto = @p3) " +
                "AND (@p4 = @p9 OR p.cd_benchmark = @p4) AND (@p5 = @p9 OR p.cd_tipo_produto = @p5) AND (@p6 = @p9 OR p.cd_marca = @p6) " +
                "AND (@p7 = @p9 OR p.cd_produto = @p7) AND (@p8 = 0 OR p.fg_ativo = 1) ORDER BY p.ds_produto LIMIT @p10 OFFSET @p11",
                numeroCodigo, somenteAplicativo, nome, codigoCategoria, codigoSubcategoria, codigoTipo, codigoMarca, codigoProduto, somenteAtivos,
                int.MinValue, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount, codigoCliente);
        }

        public DataSet Pesquisar(string numeroCodigo, string nome, string codigoBarras, decimal preco, int codigoCategoria, int codigoSubcategoria,
            int codigoTipo, int codigoCliente, bool somenteAtivos, int codigoFornecedor, bool somenteKit, int pageCount, int pageNumber, string ordem)
        {
            return Pesquisar(numeroCodigo, false, nome, preco, codigoCategoria, codigoSubcategoria, codigoTipo, codigoCliente, somenteAtivos, codigoFornecedor,
                somenteKit, int.MinValue, pageCount, pageNumber, ordem, int.MinValue);
        }

        public DataSet Pesquisar(string numeroCodigo, string nome, string codigoBarras, decimal preco, int codigoCategoria, int codigoSubcategoria,
            int codigoTipo, int codigoCliente, bool somenteAtivos, int codigoFornecedor, bool somenteKit, int pageCount, int pageNumber, string ordem,
            int codigoProduto, int codigoMarca)
        {
            return Pesquisar(numeroCodigo, false, nome, preco, codigoCategoria, codigoSubcategoria, codigoTipo, codigoCliente, somenteAtivos, codigoFornecedor,
                somenteKit, codigoMarca, pageCount, pageNumber, ordem, codigoProduto);
        }

        public DataSet Pesquisar(string numeroCodigo, string nome, string codigoBarras, decimal preco, int codigoCategoria, int codigoSubcategoria,
            int codigoTipo, int codigoCliente, bool somenteAtivos, int codigoFornecedor, bool somenteKit, int pageCount, int pageNumber, string ordem,
            int codigoProduto, string referencia, bool somenteEcommerce)
        {
            return Pesquisar(numeroCodigo, false, nome, preco, codigoCategoria, codigoSubcategoria, codigoTipo, codigoCliente, somenteAtivos, codigoFornecedor,
                somenteKit, int.MinValue, pageCount, pageNumber, ordem, codigoProduto);
        }

        /// <summary>O código interno do produto pelo seu número de código, ou 0 quando não existe.</summary>
        public int PesquisarCodigoProduto(string numeroCodigo)
        {
            DataTable dt = Consultar(ConexaoEmpresa, "SELECT cd_produto FROM produto WHERE nr_codigo_produto = @p0", numeroCodigo).Tables[0];
            return dt.Rows.Count == 0 ? 0 : (int)dt.Rows[0]["cd_produto"];
        }

        public void Carregar(int codigo)
        {
            DataTable dt = Consultar(ConexaoEmpresa, "SELECT " + Campos + ", p.vlr_venda, p.nr_quantidade, p.vlr_markup_minimo, p.fg_ativo, t.fg_tipo_servico, p.fg_produto_kit" + Juncoes + " WHERE p.cd_produto = @p0", codigo).Tables[0];
            if (dt.Rows.Count == 0)
                return;
            DataRow r = dt.Rows[0];
            CodigoProduto = (int)r["cd_produto"];
            NumeroCodigoProduto = Convert.ToString(r["nr_codigo_produto"]);
            NomeProduto = Convert.ToString(r["ds_produto"]);
            CodigoBarras = Convert.ToString(r["ds_codigo_barra"]);
            CodigoUnidadeMedida = Inteiro(r["cd_unidade_medida"]);
            DescricaoUnidadeMedida = Convert.ToString(r["ds_unidade_medida"]);
            PesoLiquido = Decimal(r["vlr_peso_liquido"]);
            Quantidade = Decimal(r["nr_quantidade"]);
            PesoEmbalagem = Decimal(r["vlr_peso_bruto"]);
            PesoEspecifico = Decimal(r["vlr_densidade"]);
            IndicePerda = Decimal(r["vlr_indice_perda"]);
            ValorVenda = Decimal(r["vlr_venda"]);
            ValorPrecoVenda = Decimal(r["vlr_preco_venda"]);
            // custos sem composição cadastrada valem zero
            ValorCustoTotal = r["vlr_custo_total"] == DBNull.Value ? 0 : (decimal)r["vlr_custo_total"];
            ValorCustoMateriaPrima = r["vlr_custo_materia_prima"] == DBNull.Value ? 0 : (decimal)r["vlr_custo_materia_prima"];
            ValorIcms = Decimal(r["nr_icms"]);
            Ipi = Decimal(r["nr_ipi"]);
            ExcecaoIPI = (bool)r["fg_excecao_ipi"];
            CodigoNcm = Inteiro(r["cd_ncm"]);
            CodigoIcmsOrigemMercadoria = Inteiro(r["cd_icms_origem_mercadoria"]);
            NumeroCubagemAltura = Decimal(r["vlr_cubagem_altura"]);
            NumeroCubagemLargura = Decimal(r["vlr_cubagem_largura"]);
            NumeroCubagemComprimento = Decimal(r["vlr_cubagem_comprimento"]);
            MarkupMinimo = Decimal(r["vlr_markup_minimo"]);
            PordentagemMarkup = Decimal(r["nr_perc_markup"]);
            Ind_Tipo = Inteiro(r["ind_tipo"]);
            EstoqueMinimo = Decimal(r["nr_estoque_minimo"]);
            Ativo = (bool)r["fg_ativo"];
            CodigoTipoProduto = Inteiro(r["cd_tipo_produto"]);
            DescricaoTipoProduto = Convert.ToString(r["ds_tipo_produto"]);
            FgTipoServico = r["fg_tipo_servico"] != DBNull.Value && (bool)r["fg_tipo_servico"];
            CodigoCategoriaProduto = Inteiro(r["cd_categoria_produto"]);
            DescricaoCategoriaProduto = Convert.ToString(r["ds_categoria_produto"]);
            CodigoSubCategoria = Inteiro(r["cd_benchmark"]);
            DescricaoSubCategoria = Convert.ToString(r["ds_benchmark"]);
            ProdutoKit = (bool)r["fg_produto_kit"];
        }

        public string NomeArquivoImagem1 { get; set; }
        public string NomeArquivoImagem2 { get; set; }
        public string NomeArquivoImagem3 { get; set; }
        public string NomeArquivoImagem4 { get; set; }
        public string NomeArquivoImagem5 { get; set; }
        public string NomeArquivoImagem6 { get; set; }
        public string NomeArquivoImagem7 { get; set; }
        public string NomeArquivoImagem8 { get; set; }
        public string NomeArquivoImagem9 { get; set; }
        public string NomeArquivoImagem10 { get; set; }

        /// <summary>Grava os arquivos das imagens do produto (as da loja, não as do aplicativo).</summary>
        public void AlterarImagem(int codigoUsuario)
        {
            Executar(ConexaoEmpresa, "INSERT OR REPLACE INTO produto_imagem (nr_codigo_produto, fg_aplicativo, ds_imagem_1, ds_imagem_2, ds_imagem_3, ds_imagem_4, " +
                "ds_imagem_5, ds_imagem_6, ds_imagem_7, ds_imagem_8, ds_imagem_9, ds_imagem_10) VALUES (@p0, 0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                NumeroCodigoProduto, NomeArquivoImagem1, NomeArquivoImagem2, NomeArquivoImagem3, NomeArquivoImagem4, NomeArquivoImagem5, NomeArquivoImagem6,
                NomeArquivoImagem7, NomeArquivoImagem8, NomeArquivoImagem9, NomeArquivoImagem10);
        }

        public void Inserir(int codigoUsuario)
        {
            CodigoProduto = Inserir(ConexaoEmpresa,
                "INSERT INTO produto (nr_codigo_produto, ds_produto, ds_codigo_barra, cd_unidade_medida, vlr_peso_liquido, nr_quantidade, vlr_peso_bruto, " +
                "vlr_densidade, vlr_indice_perda, vlr_venda, vlr_preco_venda, cd_ncm, cd_icms_origem_mercadoria, vlr_cubagem_altura, vlr_cubagem_largura, " +
                "vlr_cubagem_comprimento, vlr_markup_minimo, nr_perc_markup, ind_tipo, nr_estoque_minimo, cd_usuario_inclusao) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20)",
                Valores(codigoUsuario));
        }

        public void Alterar(int codigoUsuario)
        {
            object[] valores = Valores(codigoUsuario);
            Array.Resize(ref valores, valores.Length + 1);
            valores[valores.Length - 1] = CodigoProduto;
            if (Executar(ConexaoEmpresa,
                "UPDATE produto SET nr_codigo_produto = @p0, ds_produto = @p1, ds_codigo_barra = @p2, cd_unidade_medida = @p3, vlr_peso_liquido = @p4, " +
                "nr_quantidade = @p5, vlr_peso_bruto = @p6, vlr_densidade = @p7, vlr_indice_perda = @p8, vlr_venda = @p9, vlr_preco_venda = @p10, cd_ncm = @p11, " +
                "cd_icms_origem_mercadoria = @p12, vlr_cubagem_altura = @p13, vlr_cubagem_largura = @p14, vlr_cubagem_comprimento = @p15, " +
                "vlr_markup_minimo = @p16, nr_perc_markup = @p17, ind_tipo = @p18, nr_estoque_minimo = @p19, cd_usuario_alteracao = @p20 WHERE cd_produto = @p21",
                valores) == 0)
                throw new Exception("Produto não encontrado");
        }

        // os valores mínimos são o "não informado" do negócio e vão ao banco como nulos
        private object[] Valores(int codigoUsuario)
        {
            return new object[]
            {
                NumeroCodigoProduto, NomeProduto, CodigoBarras, Nulo(CodigoUnidadeMedida), Nulo(PesoLiquido), Nulo(Quantidade), Nulo(PesoEmbalagem),
                Nulo(PesoEspecifico), Nulo(IndicePerda), Nulo(ValorVenda), Nulo(ValorPrecoVenda), Nulo(CodigoNcm), CodigoIcmsOrigemMercadoria,
                Nulo(NumeroCubagemAltura), Nulo(NumeroCubagemLargura), Nulo(NumeroCubagemComprimento), Nulo(MarkupMinimo), Nulo(PordentagemMarkup),
                Ind_Tipo, EstoqueMinimo, codigoUsuario
            };
        }

    }

    /// <summary>O produto numa publicação de e-commerce da empresa.</summary>
    public class clsProdutoEcommerce : clsBase
    {
        public int codigoProduto { get; set; } = int.MinValue;
        public int codigoDadosIntegracaoEcommerce { get; set; } = int.MinValue;
        public bool flagHabilitado { get; set; }

        public int Gravar(int codigoUsuario)
        {
            return Inserir(ConexaoEmpresa,
                "INSERT INTO produto_dado_integracao_ecommerce (cd_produto, cd_dados_integracao_ecommerce, fg_habilitado, cd_usuario) VALUES (@p0, @p1, @p2, @p3)",
                codigoProduto, codigoDadosIntegracaoEcommerce, flagHabilitado, codigoUsuario);
        }
    }
}
