// Stand-in for the business layer's customer (egestao.Negocio.clsCliente): customers of the
// company's database with their addresses and account executives.
using System.Data;

namespace egestao.Negocio
{
    public class clsCliente : clsBase
    {
        /// <summary>
        /// Quatro tabelas: o cliente (por código ou CPF/CNPJ), seus telefones, seus endereços e seus executivos de conta.
        /// </summary>
        public DataSet Pesquisar(int codigo, string razaoSocial, string nomeFantasia, string inscricaoEstadual, string cpf, string cnpj,
            int codigoExecutivo, bool somenteAtivos, string registro = null)
        {
            string filtro = codigo != int.MinValue ? "c.cd_cliente = @p0"
                : !string.IsNullOrEmpty(cpf) ? "c.nr_cpf = @p1"
                : !string.IsNullOrEmpty(cnpj) ? "c.nr_cnpj = @p2" : "0 = 1";
            return Consultar(ConexaoEmpresa,
                "SELECT c.* FROM cliente c WHERE " + filtro + ";" +
                "SELECT t.* FROM telefone t JOIN pessoa p ON p.cd_pessoa = t.cd_pessoa JOIN endereco e ON e.cd_endereco = p.cd_endereco JOIN cliente c ON c.cd_cliente = e.cd_cliente WHERE " + filtro + ";" +
                "SELECT e.cd_endereco FROM endereco e JOIN cliente c ON c.cd_cliente = e.cd_cliente WHERE " + filtro + " ORDER BY e.cd_endereco;" +
                "SELECT x.cd_executivo_conta, x.ds_nome, x.ds_email, x.nr_perc_comissao FROM executivo_conta x " +
                "JOIN cliente_executivo_conta ce ON ce.cd_executivo_conta = x.cd_executivo_conta JOIN cliente c ON c.cd_cliente = ce.cd_cliente WHERE " + filtro,
                codigo, cpf, cnpj);
        }
    }
}
