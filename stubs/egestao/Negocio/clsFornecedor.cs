// Stand-in for the business layer's supplier (egestao.Negocio.clsFornecedor): suppliers of the
// company's database with their addresses, contacts and phones.
using System;
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsFornecedor : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public string RazaoSocial { get; set; }
        public string NomeFantasia { get; set; }
        public string IE { get; set; }
        public string CPF { get; set; }
        public string CNPJ { get; set; }
        public int ContaContabil { get; set; } = int.MinValue;
        public int CodigoCondicaoFaturamento { get; set; } = int.MinValue;
        public DateTime DataInicioContrato { get; set; } = DateTime.MinValue;
        public DateTime DataTermino { get; set; } = DateTime.MinValue;
        public bool AceitaPix { get; set; }
        public int CodigoPais { get; set; } = int.MinValue;
        public ArrayList Endereco { get; set; } = new ArrayList();
        public decimal PercentualDolar { get; set; }

        private const string Campos =
            "SELECT f.*, ct.nr_conta_contabil, ct.ds_conta_contabil, cf.ds_condicao_faturamento, p.ds_pais FROM fornecedor f " +
            "LEFT JOIN conta_contabil ct ON ct.cd_conta_contabil = f.cd_conta_contabil LEFT JOIN condicao_faturamento cf ON cf.cd_condicao_faturamento = f.cd_condicao_faturamento " +
            "LEFT JOIN pais p ON p.cd_pais = f.cd_pais";

        /// <summary>A página de fornecedores que atendem aos filtros informados (vazios e mínimos não filtram).</summary>
        public DataSet Pesquisar(int codigo, string razaoSocial, string nomeFantasia, string cnpj, string cpf, int pageCount, int pageNumber, string ordem, int codigoTipo)
        {
            return Consultar(ConexaoEmpresa,
                Campos + " WHERE (@p0 = @p5 OR f.cd_fornecedor = @p0) AND (@p1 = '' OR f.ds_razao_social LIKE '%' || @p1 || '%') " +
                "AND (@p2 = '' OR f.ds_nome_fantasia LIKE '%' || @p2 || '%') AND (@p3 = '' OR f.nr_cnpj = @p3) AND (@p4 = '' OR f.nr_cpf = @p4) " +
                "ORDER BY f.ds_razao_social LIMIT @p6 OFFSET @p7",
                codigo, razaoSocial ?? "", nomeFantasia ?? "", cnpj ?? "", cpf ?? "", int.MinValue, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        /// <summary>Os fornecedores com o CNPJ ou CPF informado (e a razão social, o nome e a IE quando informados).</summary>
        public DataTable Pesquisar(string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cnpj, string cpf)
        {
            return Consultar(ConexaoEmpresa,
                Campos + " WHERE (@p0 = '' OR f.ds_razao_social LIKE '%' || @p0 || '%') AND (@p1 = '' OR f.ds_nome_fantasia LIKE '%' || @p1 || '%') " +
                "AND (@p2 = '' OR f.nr_inscricao_estadual = @p2) AND (@p3 = '' OR f.nr_cnpj = @p3) AND (@p4 = '' OR f.nr_cpf = @p4) ORDER BY f.cd_fornecedor",
                razaoSocial ?? "", nomeFantasia ?? "", inscricaoEstadual ?? "", cnpj ?? "", cpf ?? "").Tables[0];
        }

        public void Inserir(int codigoUsuario)
        {
            Codigo = Inserir(ConexaoEmpresa,
                "INSERT INTO fornecedor (ds_razao_social, ds_nome_fantasia, nr_inscricao_estadual, nr_cpf, nr_cnpj, cd_conta_contabil, cd_condicao_faturamento, " +
                "dt_inicio_contrato, dt_termino, fg_aceita_pix, cd_pais, nr_percentual_dolar, cd_usuario) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                Valores(codigoUsuario));
            GravarEnderecos();
        }

        public void Alterar(int codigoUsuario)
        {
            object[] valores = Valores(codigoUsuario);
            Array.Resize(ref valores, valores.Length + 1);
            valores[valores.Length - 1] = Codigo;
            if (Executar(ConexaoEmpresa,
                "UPDATE fornecedor SET ds_razao_social = @p0, ds_nome_fantasia = @p1, nr_inscricao_estadual = @p2, nr_cpf = @p3, nr_cnpj = @p4, cd_conta_contabil = @p5, " +
                "cd_condicao_faturamento = @p6, dt_inicio_contrato = @p7, dt_termino = @p8, fg_aceita_pix = @p9, cd_pais = @p10, nr_percentual_dolar = @p11, cd_usuario = @p12 " +
                "WHERE cd_fornecedor = @p13", valores) == 0)
                throw new Exception("Fornecedor não encontrado");
            GravarEnderecos();
        }

        private object[] Valores(int codigoUsuario)
        {
            return new object[]
            {
                RazaoSocial, NomeFantasia, IE, Vazio(CPF), Vazio(CNPJ), Nulo(ContaContabil), Nulo(CodigoCondicaoFaturamento),
                DataInicioContrato == DateTime.MinValue ? null : (object)DataInicioContrato, DataTermino == DateTime.MinValue ? null : (object)DataTermino,
                AceitaPix, Nulo(CodigoPais), PercentualDolar, codigoUsuario
            };
        }

        // endereços, pessoas e telefones sem código são inseridos, os demais alterados
        private void GravarEnderecos()
        {
            foreach (clsEndereco e in Endereco)
            {
                object[] endereco = { Codigo, e.TipoEndereco, e.Endereco, e.Numero, e.Bairro, e.Complemento, e.CEP, e.UF, e.Cidade, e.Codigo };
                if (e.Codigo == int.MinValue)
                    e.Codigo = Inserir(ConexaoEmpresa, "INSERT INTO endereco (cd_fornecedor, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, ds_complemento, nr_cep, ds_uf, ds_cidade) " +
                        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", endereco);
                else
                    Executar(ConexaoEmpresa, "UPDATE endereco SET cd_tipo_endereco = @p1, ds_endereco = @p2, nr_numero = @p3, ds_bairro = @p4, ds_complemento = @p5, " +
                        "nr_cep = @p6, ds_uf = @p7, ds_cidade = @p8 WHERE cd_endereco = @p9 AND cd_fornecedor = @p0", endereco);
                e.GravarPessoas();
            }
        }
    }
}
