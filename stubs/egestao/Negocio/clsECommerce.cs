// Stand-in for the business layer's e-commerce settings (egestao.Negocio.clsECommerce): finds a
// company's database in the admin database, and the company's e-commerce platform access data.
using System.Data;

namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
        public DataTable DadosWebService { get; set; } = new DataTable();

        /// <summary>Os dados de acesso ao serviço da plataforma (todas as plataformas quando não informada).</summary>
        public void CarregaDadosWebService(int plataforma)
        {
            DadosWebService = Consultar(ConexaoEmpresa,
                "SELECT cd_dados_integracao_ecommerce, cd_plataforma_ecommerce, ds_login_webservice, ds_senha_webservice, ds_url_webservice FROM dados_integracao_ecommerce " +
                "WHERE @p0 = @p1 OR cd_plataforma_ecommerce = @p0 ORDER BY cd_dados_integracao_ecommerce", plataforma, int.MinValue).Tables[0];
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
        /// A situação financeira de cada cliente com contas a receber em aberto (tipo 1: uma linha por cliente): títulos abertos,
        /// vencidos e a vencer, dias de atraso, crédito e saldo, com os nomes que a integração lê.
        /// </summary>
        public DataSet RetornoContaReceberWebservice(int tipo)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT c.cd_cliente AS CodigoAluno, IFNULL(c.nr_cnpj, c.nr_cpf) AS Documento, " +
                "CAST(IFNULL(MAX(CASE WHEN date(p.dt_parcela) < date('now', 'localtime') THEN julianday(date('now', 'localtime')) - julianday(date(p.dt_parcela)) END), 0) AS INT) AS TotalDiasAtraso, " +
                "SUM(p.vlr_parcela) AS ValorTitulosAberto, COUNT(*) AS QuantidadeTitulosAberto, " +
                "SUM(CASE WHEN date(p.dt_parcela) < date('now', 'localtime') THEN 1 ELSE 0 END) AS TotalTituloVencido, " +
                "SUM(CASE WHEN date(p.dt_parcela) >= date('now', 'localtime') THEN p.vlr_parcela ELSE 0 END) AS ValorTotalTituloAVencer, " +
                "SUM(CASE WHEN date(p.dt_parcela) >= date('now', 'localtime') THEN 1 ELSE 0 END) AS QuantidadeTotalTituloAVencer, " +
                "IFNULL(c.vlr_credito, 0) - SUM(p.vlr_parcela) AS ValorSaldo, " +
                "group_concat(p.nr_parcela || ' ' || date(p.dt_parcela) || ' ' || p.vlr_parcela, '; ') AS Informacoes " +
                "FROM conta_receber_parcela p JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber JOIN cliente c ON c.cd_cliente = cr.cd_cliente " +
                "WHERE p.fg_recebido = 0 GROUP BY c.cd_cliente ORDER BY c.cd_cliente");
            return ds;
        }
    }
}
