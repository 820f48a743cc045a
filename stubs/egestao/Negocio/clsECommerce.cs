// Stand-in for the business layer's e-commerce settings (egestao.Negocio.clsECommerce): finds a
// company's database in the admin database, and the company's e-commerce platform access data.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        public DataTable DadosWebService { get; set; } = new DataTable();
        public DataTable PlataformasEcommerce { get; set; } = new DataTable();

        /// <summary>Os dados de acesso ao serviço da plataforma (todas as plataformas quando não informada).</summary>
        public void CarregaDadosWebService(int plataforma)
        {
            DadosWebService = Consultar(ConexaoEmpresa,
                "SELECT cd_dados_integracao_ecommerce, cd_plataforma_ecommerce, ds_login_webservice, ds_senha_webservice, ds_url_webservice, ds_chave_webservice, " +
                "ds_indentificador_webservice, ds_refresh_token, cd_centro_custo FROM dados_integracao_ecommerce " +
                "WHERE @p0 = @p1 OR cd_plataforma_ecommerce = @p0 ORDER BY cd_dados_integracao_ecommerce", plataforma, int.MinValue).Tables[0];
        }

        /// <summary>As plataformas de e-commerce, com as credenciais de parceiro da empresa em cada uma.</summary>
        public void CarregaPlataformas()
        {
            PlataformasEcommerce = Consultar(ConexaoEmpresa,
                "SELECT cd_plataforma_ecommerce, ds_plataforma, ds_parceiro_id, ds_parceiro_code FROM plataforma_ecommerce ORDER BY cd_plataforma_ecommerce").Tables[0];
        }

        /// <summary>
        /// Grava os dados de acesso de cada linha (cd_dados_integracao_ecommerce 0 inclui, outro altera a linha) com as colunas
        /// de dados_integracao_ecommerce que a tabela traz.
        /// </summary>
        public static void Incluir(DataTable dados, int codigoUsuario)
        {
            foreach (DataRow r in dados.Rows)
            {
                object[] valores = { r["ds_url_webservice"], r["ds_login_webservice"], r["ds_chave_webservice"], Convert.ToString(r["ds_indentificador_webservice"]),
                    r["ds_refresh_token"], r["cd_plataforma_ecommerce"], r["cd_centro_custo"], codigoUsuario, r["cd_dados_integracao_ecommerce"] };
                if (Convert.ToInt32(r["cd_dados_integracao_ecommerce"]) == 0)
                    Inserir(ConexaoEmpresa, "INSERT INTO dados_integracao_ecommerce (ds_url_webservice, ds_login_webservice, ds_chave_webservice, " +
                        "ds_indentificador_webservice, ds_refresh_token, cd_plataforma_ecommerce, cd_centro_custo, cd_usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", valores);
                else
                    Executar(ConexaoEmpresa, "UPDATE dados_integracao_ecommerce SET ds_url_webservice = @p0, ds_login_webservice = @p1, ds_chave_webservice = @p2, " +
                        "ds_indentificador_webservice = @p3, ds_refresh_token = @p4, cd_plataforma_ecommerce = @p5, cd_centro_custo = @p6, cd_usuario = @p7 " +
                        "WHERE cd_dados_integracao_ecommerce = @p8", valores);
            }
        }

        /// <summary>Os arquivos do tipo e situação que a empresa recebe pela integração (do nome, quando informado).</summary>
        public DataTable ExisteArquivo(int codigoEmpresa, int tipo, int situacao, string nome)
        {
            return Consultar(ConexaoAdmin, "SELECT cd_empresa_admin, ind_tipo, ind_situacao, ds_nome FROM arquivo_empresa " +
                "WHERE cd_empresa_admin = @p0 AND ind_tipo = @p1 AND ind_situacao = @p2 AND (IFNULL(@p3, '') = '' OR ds_nome = @p3)", codigoEmpresa, tipo, situacao, nome).Tables[0];
        }

        /// <summary>
        /// As publicações do produto nas plataformas (da plataforma e da publicação quando informadas), com o estoque atual do
        /// produto.
        /// </summary>
        public DataTable SelecionaPublicacoes(int codigoProduto, int plataforma, int codigoPublicacao)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT pd.cd_produto_dado_integracao_ecommerce, pd.cd_produto, p.nr_codigo_produto, pd.cd_dados_integracao_ecommerce, d.cd_plataforma_ecommerce, " +
                "pd.fg_habilitado, (SELECT IFNULL(SUM(nr_quantidade), 0) FROM wms_lancamento WHERE cd_produto = pd.cd_produto) AS nr_estoque " +
                "FROM produto_dado_integracao_ecommerce pd JOIN produto p ON p.cd_produto = pd.cd_produto " +
                "JOIN dados_integracao_ecommerce d ON d.cd_dados_integracao_ecommerce = pd.cd_dados_integracao_ecommerce " +
                "WHERE pd.cd_produto = @p0 AND (@p1 = @p3 OR d.cd_plataforma_ecommerce = @p1) AND (@p2 = @p3 OR pd.cd_produto_dado_integracao_ecommerce = @p2) " +
                "ORDER BY pd.cd_produto_dado_integracao_ecommerce", codigoProduto, plataforma, codigoPublicacao, int.MinValue).Tables[0];
        }

        /// <summary>A linha da empresa no banco administrativo, com o ds_banco dela (vazia quando a empresa não existe).</summary>
        public DataTable PesquisarStringConexao(int codigoEmpresa)
        {
            return Consultar(ConexaoAdmin, "SELECT cd_empresa_admin, ds_nome_empresa, ds_banco FROM empresa_admin WHERE cd_empresa_admin = @p0", codigoEmpresa).Tables[0];
        }

        /// <summary>Todas as empresas do banco administrativo, com a conexão de cada uma.</summary>
        public DataTable PesquisaTodasEmpresas()
        {
            return Consultar(ConexaoAdmin, "SELECT cd_empresa_admin, ds_nome_empresa, ds_banco, ds_banco AS ds_banco_oledb FROM empresa_admin ORDER BY cd_empresa_admin").Tables[0];
        }

        /// <summary>
        /// A situação financeira do cliente informado (sem ele, de cada cliente) com contas a receber em aberto, uma linha por
        /// cliente: títulos abertos, vencidos e a vencer, dias de atraso, crédito e saldo, com os nomes que a integração lê.
        /// </summary>
        public DataSet RetornoContaReceberWebservice(int codigoCliente)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT c.cd_cliente AS CodigoAluno, IFNULL(c.nr_cnpj, c.nr_cpf) AS Documento, " +
                "CAST(IFNULL(MAX(CASE WHEN date(p.dt_parcela) < date('now', 'localtime') THEN julianday(date('now', 'localtime')) - julianday(date(p.dt_parcela)) END), 0) AS INT) AS TotalDiasAtraso, " +
                "SUM(p.vlr_parcela) AS ValorTitulosAberto, COUNT(*) AS QuantidadeTitulosAberto, " +
                "SUM(CASE WHEN date(p.dt_parcela) < date('now', 'localtime') THEN 1 ELSE 0 END) AS TotalTituloVencido, " +
                "SUM(CASE WHEN date(p.dt_parcela) < date('now', 'localtime') THEN p.vlr_parcela ELSE 0 END) AS ValorTotalTituloVencido, " +
                "SUM(CASE WHEN date(p.dt_parcela) >= date('now', 'localtime') THEN p.vlr_parcela ELSE 0 END) AS ValorTotalTituloAVencer, " +
                "SUM(CASE WHEN date(p.dt_parcela) >= date('now', 'localtime') THEN 1 ELSE 0 END) AS QuantidadeTotalTituloAVencer, " +
                "IFNULL(c.vlr_credito, 0) - SUM(p.vlr_parcela) AS ValorSaldo, IFNULL(c.vlr_credito, 0) AS ValorCreditoCliente, c.fg_credito_aprovado AS CreditoAprovado, " +
                "group_concat(p.nr_parcela || ' ' || date(p.dt_parcela) || ' ' || p.vlr_parcela, '; ') AS Informacoes " +
                "FROM conta_receber_parcela p JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = cr.cd_cliente " +
                "WHERE p.fg_recebido = 0 AND (@p0 = @p1 OR c.cd_cliente = @p0) GROUP BY c.cd_cliente ORDER BY c.cd_cliente", codigoCliente, int.MinValue);
            return ds;
        }
    }
}
