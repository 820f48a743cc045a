// Stand-in for the business layer's person (egestao.Negocio.clsPessoa): a contact of an address,
// with its phones.
using System;
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsPessoa : clsBase
    {
        public int CodigoPessoa { get; set; } = int.MinValue;
        public string Nome { get; set; }
        public string email { get; set; }
        public string RG { get; set; }
        public string CPF { get; set; }
        public int Cargo { get; set; }
        public string DescricaoCargo { get; set; }
        public ArrayList Telefones { get; set; } = new ArrayList();

        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT p.cd_pessoa, p.ds_nome, p.ds_email, p.ds_rg, p.ds_cpf, p.cd_cargo, c.ds_cargo FROM pessoa p LEFT JOIN cargo c ON c.cd_cargo = p.cd_cargo WHERE p.cd_pessoa = @p0;" +
                "SELECT t.cd_telefone, t.cd_tipo_telefone, tt.ds_tipo_telefone, t.nr_ddd, t.nr_ddi, t.ds_telefone FROM telefone t LEFT JOIN tipo_telefone tt ON tt.cd_tipo_telefone = t.cd_tipo_telefone WHERE t.cd_pessoa = @p0 ORDER BY t.cd_telefone",
                codigo);
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow linha = ds.Tables[0].Rows[0];
            CodigoPessoa = (int)linha["cd_pessoa"];
            Nome = Convert.ToString(linha["ds_nome"]);
            email = Convert.ToString(linha["ds_email"]);
            RG = Convert.ToString(linha["ds_rg"]);
            CPF = Convert.ToString(linha["ds_cpf"]);
            Cargo = linha["cd_cargo"] == DBNull.Value ? int.MinValue : (int)linha["cd_cargo"];
            DescricaoCargo = Convert.ToString(linha["ds_cargo"]);
            Telefones = new ArrayList();
            foreach (DataRow t in ds.Tables[1].Rows)
                Telefones.Add(new clsTelefone
                {
                    CodigoTelefone = (int)t["cd_telefone"],
                    TipoTelefone = (int)t["cd_tipo_telefone"],
                    DescricaoTipoTelefone = Convert.ToString(t["ds_tipo_telefone"]),
                    DDD = (int)t["nr_ddd"],
                    DDI = (int)t["nr_ddi"],
                    Telefone = Convert.ToString(t["ds_telefone"])
                });
        }

        /// <summary>As pessoas dos endereços do cliente, do cargo informado quando há um.</summary>
        public DataTable PesquisarPorCargo(int codigoCargo, int codigoCliente, int codigoEndereco)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT p.cd_pessoa, p.ds_nome, p.ds_email, p.cd_cargo FROM pessoa p JOIN endereco e ON e.cd_endereco = p.cd_endereco " +
                "WHERE e.cd_cliente = @p1 AND (@p0 = @p3 OR p.cd_cargo = @p0) AND (@p2 = @p3 OR e.cd_endereco = @p2) ORDER BY p.cd_pessoa",
                codigoCargo, codigoCliente, codigoEndereco, int.MinValue).Tables[0];
        }
    }
}
