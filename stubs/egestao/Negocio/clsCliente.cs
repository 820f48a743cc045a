// Stand-in for the business layer's customer (egestao.Negocio.clsCliente): customers of the
// company's database with their addresses, contacts (pessoa), phones and account executives.
using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace egestao.Negocio
{
    public class clsCliente : clsBase
    {
        public enum ApuracaoFiscal
        {
            Normal = 0,
            SimplesNacional = 2,
            Consumidor = 3
        }

        public int Codigo { get; set; } = int.MinValue;
        public string CNPJ { get; set; }
        public string CPF { get; set; }
        public string RazaoSocial { get; set; }
        public string NomeFantasia { get; set; }
        public string InscricaoEstadual { get; set; }
        public int CodigoRegiao { get; set; } = int.MinValue;
        public int TipoCliente { get; set; } = int.MinValue;
        public int IndTipo { get; set; }
        public int CodigoUsuario { get; set; } = int.MinValue;
        public string Observacoes { get; set; }
        public int CodigoContaContabil { get; set; } = int.MinValue;
        public int CentroCusto { get; set; } = int.MinValue;
        public int CondicaoFaturamento { get; set; } = int.MinValue;
        public short TipoDolar { get; set; }
        public DataTable ExecutivosConta { get; set; } = new DataTable();
        public bool VendaConsumo { get; set; }
        public bool NaoContribuinteICMS { get; set; }
        public ApuracaoFiscal ModeloApuracaoFiscal { get; set; }
        public int CodigoTransportadora { get; set; } = int.MinValue;
        public bool TipoFrete { get; set; }
        public ArrayList Endereco { get; set; } = new ArrayList();
        public string InscricaoMunicipal { get; set; }
        public DateTime DataEmpresa { get; set; }
        public int CodigoPais { get; set; } = int.MinValue;
        public int TipoAtividade { get; set; }
        public int Indexado { get; set; }
        public bool Ativo { get; set; } = true;
        public bool UtilizaEstoqueTerceirista { get; set; }
        public bool GeraBoletoBancario { get; set; }
        public bool PreFaturamento { get; set; }
        public bool UtilizaControleB2B { get; set; }
        public bool Bloqueado { get; set; }
        public bool TomadorServico { get; set; }
        public bool RetemISS { get; set; }
        public bool NaoContribuinteICMSST { get; set; }
        public bool Terceirista { get; set; }
        public bool IsentoIPI { get; set; }
        public bool IsentoICMS { get; set; }
        public bool IsentoPisCofins { get; set; }
        public bool CreditoVerificado { get; set; }
        public bool CreditoAprovado { get; set; }
        public bool Laudo { get; set; }
        public bool Retencao { get; set; }
        public bool Puxada { get; set; }
        public bool FaturamentoMesSubsequente { get; set; }
        public bool EfetuaDescontoSTeIPI { get; set; }
        public bool EnviaProtesto { get; set; }
        public bool ApresentaImpostoRecolhidoSubstituicaoNFe { get; set; }
        public bool RestricaoCaminhao { get; set; }
        public decimal ValorCredito { get; set; } = decimal.MinValue;
        public DateTime DataVerificaoCredito { get; set; }

        private const string CamposCliente =
            "c.*, tc.ds_tipo_cliente, r.ds_regiao, cf.ds_condicao_faturamento, cc.ds_centro_custo, ct.nr_conta_contabil, ct.ds_conta_contabil, td.ds_tipo_documento " +
            "FROM cliente c LEFT JOIN tipo_cliente tc ON tc.cd_tipo_cliente = c.cd_tipo_cliente LEFT JOIN regiao r ON r.cd_regiao = c.cd_regiao " +
            "LEFT JOIN condicao_faturamento cf ON cf.cd_condicao_faturamento = c.cd_condicao_faturamento LEFT JOIN centro_custo cc ON cc.cd_centro_custo = c.cd_centro_custo " +
            "LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = c.cd_conta_contabil LEFT JOIN tipo_documento td ON td.cd_tipo_documento = c.cd_tipo_documento";

        /// <summary>
        /// Quatro tabelas: o cliente (por código ou CPF/CNPJ), seus telefones, seus endereços e seus executivos de conta.
        /// </summary>
        public DataSet Pesquisar(int codigo, string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cpf, string cnpj,
            int codigoExecutivo, bool somenteAtivos, string registro = null)
        {
            string filtro = !string.IsNullOrEmpty(registro) ? "c.nr_registro = @p3"
                : codigo != int.MinValue ? "c.cd_cliente = @p0"
                : !string.IsNullOrEmpty(cpf) ? "c.nr_cpf = @p1"
                : !string.IsNullOrEmpty(cnpj) ? "c.nr_cnpj = @p2" : "0 = 1";
            return Consultar(ConexaoEmpresa,
                "SELECT " + CamposCliente + " WHERE " + filtro + ";" +
                "SELECT t.* FROM telefone t JOIN pessoa p ON p.cd_pessoa = t.cd_pessoa JOIN endereco e ON e.cd_endereco = p.cd_endereco JOIN cliente c ON c.cd_cliente = e.cd_cliente WHERE " + filtro + ";" +
                "SELECT e.cd_endereco FROM endereco e JOIN cliente c ON c.cd_cliente = e.cd_cliente WHERE " + filtro + " ORDER BY e.cd_endereco;" +
                "SELECT x.cd_executivo_conta, x.ds_nome, x.ds_email, x.nr_perc_comissao FROM executivo_conta x " +
                "JOIN cliente_executivo_conta ce ON ce.cd_executivo_conta = x.cd_executivo_conta JOIN cliente c ON c.cd_cliente = ce.cd_cliente WHERE " + filtro,
                codigo, cpf, cnpj, registro);
        }

        /// <summary>
        /// A página de clientes que atendem aos filtros informados (nulos, vazios e mínimos não filtram);
        /// o CNPJ ou CPF vem na coluna doc.
        /// </summary>
        public DataSet Pesquisar(string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cpf, string cnpj, int codigoInterno,
            bool somenteAtivos, int codigoExecutivo, bool paginar, int codigoRegiao, int codigoTipo, string ordem, int pageNumber, int pageCount, string registro)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT " + CamposCliente.Replace("c.*,", "c.cd_cliente, c.ds_razao_social, c.ds_nome_fantasia, IFNULL(c.nr_cnpj, c.nr_cpf) AS doc, c.nr_inscricao_estadual, " +
                    "c.ds_observacoes, c.cd_tipo_cliente, c.ind_tipo_dolar, c.cd_condicao_faturamento, c.cd_regiao, c.cd_conta_contabil, c.cd_centro_custo, c.cd_usuario, " +
                    "c.fg_venda_consumo, c.fg_nao_contribuinte_icms, c.ind_apuracao_fiscal, c.cd_tipo_documento, c.cd_transportadora, c.fg_frete, c.fg_restricao_caminhao, c.nr_perc_desconto,") +
                " WHERE (IFNULL(@p0, '') = '' OR c.ds_razao_social LIKE '%' || @p0 || '%') AND (IFNULL(@p1, '') = '' OR c.ds_nome_fantasia LIKE '%' || @p1 || '%') " +
                "AND (IFNULL(@p2, '') = '' OR c.nr_cpf = @p2) AND (IFNULL(@p3, '') = '' OR c.nr_cnpj = @p3) AND (@p4 = @p8 OR c.cd_cliente = @p4) " +
                "AND (@p5 = 0 OR c.fg_ativo = 1) AND (@p6 = @p8 OR EXISTS (SELECT 1 FROM cliente_executivo_conta ce WHERE ce.cd_cliente = c.cd_cliente AND ce.cd_executivo_conta = @p6)) " +
                "ORDER BY c.ds_razao_social LIMIT @p7 OFFSET @p9",
                razaoSocial, nomeFantasia, cpf, cnpj, codigoInterno, somenteAtivos, codigoExecutivo, paginar ? pageCount : -1, int.MinValue,
                paginar ? (Math.Max(pageNumber, 1) - 1) * pageCount : 0);
        }

        /// <summary>Carrega os dados do cliente usados na montagem de carga.</summary>
        public void carregar(int codigo)
        {
            DataTable dt = Consultar(ConexaoEmpresa, "SELECT cd_cliente, ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_cpf, fg_restricao_caminhao, vlr_credito, " +
                "dt_verificacao_credito, fg_credito_verificado, fg_credito_aprovado FROM cliente WHERE cd_cliente = @p0", codigo).Tables[0];
            if (dt.Rows.Count == 0)
                return;
            DataRow r = dt.Rows[0];
            Codigo = codigo;
            RazaoSocial = r["ds_razao_social"] as string;
            NomeFantasia = r["ds_nome_fantasia"] as string;
            CNPJ = r["nr_cnpj"] as string;
            CPF = r["nr_cpf"] as string;
            RestricaoCaminhao = r["fg_restricao_caminhao"] != DBNull.Value && (bool)r["fg_restricao_caminhao"];
            ValorCredito = r["vlr_credito"] == DBNull.Value ? decimal.MinValue : (decimal)r["vlr_credito"];
            DataVerificaoCredito = r["dt_verificacao_credito"] == DBNull.Value ? DateTime.MinValue : (DateTime)r["dt_verificacao_credito"];
            CreditoVerificado = (bool)r["fg_credito_verificado"];
            CreditoAprovado = (bool)r["fg_credito_aprovado"];
        }

        /// <summary>O valor em aberto do cliente (nulo quando não há) e se ele tem parcela vencida sem recebimento.</summary>
        public DataTable VerificaFinanceiro(int codigo)
        {
            DataTable dt = Consultar(ConexaoEmpresa,
                "SELECT SUM(p.vlr_parcela) AS vlr_aberto, MAX(date(p.dt_parcela) < date('now', 'localtime')) AS fg_inadimplente FROM conta_receber_parcela p " +
                "JOIN conta_receber cr ON cr.cd_conta_receber = p.cd_conta_receber WHERE cr.cd_cliente = @p0 AND p.fg_recebido = 0", codigo).Tables[0];
            if (dt.Rows[0]["fg_inadimplente"] == DBNull.Value)
                dt.Rows[0]["fg_inadimplente"] = 0;
            return Tipo(Decimais(dt, "vlr_aberto"), typeof(bool), "fg_inadimplente");
        }

        /// <summary>Grava o cliente novo (integração) com seus endereços, pessoas, telefones e executivos; devolve o código.</summary>
        public int Inserir()
        {
            return InserirBack();
        }

        /// <summary>Grava o cliente novo com seus endereços, pessoas, telefones e executivos; devolve o código.</summary>
        public int InserirBack()
        {
            Codigo = Inserir(ConexaoEmpresa,
                "INSERT INTO cliente (ds_razao_social, ds_nome_fantasia, nr_cnpj, nr_cpf, nr_inscricao_estadual, ds_observacoes, cd_tipo_cliente, ind_tipo, " +
                "ind_tipo_dolar, cd_condicao_faturamento, cd_regiao, cd_conta_contabil, cd_centro_custo, cd_usuario, fg_venda_consumo, fg_nao_contribuinte_icms, " +
                "ind_apuracao_fiscal, cd_transportadora, fg_frete, fg_ativo, dt_inclusao) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20)",
                Valores().Concat(new object[] { Ativo, DateTime.Now }).ToArray());
            GravarFilhos();
            return Codigo;
        }

        public void Alterar()
        {
            object[] valores = Valores();
            Array.Resize(ref valores, valores.Length + 1);
            valores[valores.Length - 1] = Codigo;
            if (Executar(ConexaoEmpresa,
                "UPDATE cliente SET ds_razao_social = @p0, ds_nome_fantasia = @p1, nr_cnpj = @p2, nr_cpf = @p3, nr_inscricao_estadual = @p4, ds_observacoes = @p5, " +
                "cd_tipo_cliente = @p6, ind_tipo = @p7, ind_tipo_dolar = @p8, cd_condicao_faturamento = @p9, cd_regiao = @p10, cd_conta_contabil = @p11, " +
                "cd_centro_custo = @p12, cd_usuario = @p13, fg_venda_consumo = @p14, fg_nao_contribuinte_icms = @p15, ind_apuracao_fiscal = @p16, " +
                "cd_transportadora = @p17, fg_frete = @p18 WHERE cd_cliente = @p19",
                valores) == 0)
                throw new Exception("Cliente não encontrado");
            GravarFilhos();
        }

        private object[] Valores()
        {
            return new object[]
            {
                RazaoSocial, NomeFantasia, Vazio(CNPJ), Vazio(CPF), InscricaoEstadual, Observacoes, Nulo(TipoCliente), IndTipo, TipoDolar, Nulo(CondicaoFaturamento),
                Nulo(CodigoRegiao), Nulo(CodigoContaContabil), Nulo(CentroCusto), Nulo(CodigoUsuario), VendaConsumo, NaoContribuinteICMS,
                (int)ModeloApuracaoFiscal, Nulo(CodigoTransportadora), TipoFrete
            };
        }

        // endereços, pessoas e telefones sem código são inseridos, os demais alterados; os executivos são regravados
        private void GravarFilhos()
        {
            foreach (clsEndereco e in Endereco)
            {
                object[] endereco = { Codigo, e.TipoEndereco, e.Endereco, e.Numero, e.Bairro, e.Complemento, e.CEP, e.UF, e.Cidade, e.Codigo };
                if (e.Codigo == int.MinValue)
                    e.Codigo = Inserir(ConexaoEmpresa, "INSERT INTO endereco (cd_cliente, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, ds_complemento, nr_cep, ds_uf, ds_cidade) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", endereco);
                else
                    Executar(ConexaoEmpresa, "UPDATE endereco SET cd_tipo_endereco = @p1, ds_endereco = @p2, nr_numero = @p3, ds_bairro = @p4, ds_complemento = @p5, " +
                        "nr_cep = @p6, ds_uf = @p7, ds_cidade = @p8 WHERE cd_endereco = @p9 AND cd_cliente = @p0", endereco);

                e.GravarPessoas();
            }

            Executar(ConexaoEmpresa, "DELETE FROM cliente_executivo_conta WHERE cd_cliente = @p0", Codigo);
            foreach (DataRow executivo in ExecutivosConta.Rows)
                Executar(ConexaoEmpresa, "INSERT OR IGNORE INTO cliente_executivo_conta (cd_cliente, cd_executivo_conta) VALUES (@p0, @p1)", Codigo, Convert.ToInt32(executivo["cd_executivo_conta"]));
        }
    }
}
