// Stand-in for the business layer's address (egestao.Negocio.clsEndereco): addresses of the
// company's database with their contacts, and the cities of a state.
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsEndereco : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public int TipoEndereco { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Complemento { get; set; }
        public string CEP { get; set; }
        public string UF { get; set; }
        public string Cidade { get; set; }
        public ArrayList Pessoas { get; set; } = new ArrayList();

        /// <summary>Duas tabelas: o endereço (com o tipo) e os códigos das suas pessoas.</summary>
        public DataSet Selecionar()
        {
            return Consultar(ConexaoEmpresa,
                "SELECT e.cd_endereco, e.cd_tipo_endereco, t.ds_tipo_endereco, e.ds_endereco, e.nr_numero, e.ds_bairro, e.ds_complemento, e.nr_cep, e.ds_uf, e.ds_cidade, " +
                "e.ds_endereco || ', ' || e.nr_numero || ' - ' || e.ds_bairro || ' - ' || e.ds_cidade || '/' || e.ds_uf AS ds_endereco_completo " +
                "FROM endereco e LEFT JOIN tipo_endereco t ON t.cd_tipo_endereco = e.cd_tipo_endereco WHERE e.cd_endereco = @p0;" +
                "SELECT cd_pessoa FROM pessoa WHERE cd_endereco = @p0 ORDER BY cd_pessoa",
                Codigo);
        }

        public void Carregar(int codigo)
        {
            DataTable dt = Consultar(ConexaoEmpresa, "SELECT * FROM endereco WHERE cd_endereco = @p0", codigo).Tables[0];
            if (dt.Rows.Count == 0)
                return;
            DataRow r = dt.Rows[0];
            Codigo = (int)r["cd_endereco"];
            TipoEndereco = r["cd_tipo_endereco"] == System.DBNull.Value ? int.MinValue : (int)r["cd_tipo_endereco"];
            Endereco = r["ds_endereco"] as string;
            Numero = r["nr_numero"] as string;
            Bairro = r["ds_bairro"] as string;
            Complemento = r["ds_complemento"] as string;
            CEP = r["nr_cep"] as string;
            UF = r["ds_uf"] as string;
            Cidade = r["ds_cidade"] as string;
        }

        /// <summary>Os endereços do cliente.</summary>
        public DataTable Pesquisar(int codigoCliente)
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_endereco, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, ds_complemento, nr_cep, ds_uf, ds_cidade " +
                "FROM endereco WHERE cd_cliente = @p0 ORDER BY cd_endereco", codigoCliente).Tables[0];
        }

        /// <summary>Grava as pessoas do endereço e seus telefones: sem código são inseridos, os demais alterados.</summary>
        internal void GravarPessoas()
        {
            foreach (clsPessoa p in Pessoas)
            {
                object[] pessoa = { Codigo, p.Nome, p.email, p.RG, p.CPF, p.Cargo, p.CodigoPessoa };
                if (p.CodigoPessoa == int.MinValue)
                    p.CodigoPessoa = Inserir(ConexaoEmpresa, "INSERT INTO pessoa (cd_endereco, ds_nome, ds_email, ds_rg, ds_cpf, cd_cargo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", pessoa);
                else
                    Executar(ConexaoEmpresa, "UPDATE pessoa SET ds_nome = @p1, ds_email = @p2, ds_rg = @p3, ds_cpf = @p4, cd_cargo = @p5 WHERE cd_pessoa = @p6 AND cd_endereco = @p0", pessoa);

                foreach (clsTelefone t in p.Telefones)
                {
                    object[] telefone = { p.CodigoPessoa, t.TipoTelefone, t.DDD, t.DDI, t.Telefone, t.CodigoTelefone };
                    if (t.CodigoTelefone == int.MinValue)
                        t.CodigoTelefone = Inserir(ConexaoEmpresa, "INSERT INTO telefone (cd_pessoa, cd_tipo_telefone, nr_ddd, nr_ddi, ds_telefone) VALUES (@p0, @p1, @p2, @p3, @p4)", telefone);
                    else
                        Executar(ConexaoEmpresa, "UPDATE telefone SET cd_tipo_telefone = @p1, nr_ddd = @p2, nr_ddi = @p3, ds_telefone = @p4 WHERE cd_telefone = @p5 AND cd_pessoa = @p0", telefone);
                }
            }
        }

        public DataTable PesquisarMunicipios(int codigoUf)
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_municipio, ds_municipio FROM municipio WHERE cd_uf = @p0 ORDER BY ds_municipio", codigoUf).Tables[0];
        }
    }
}
