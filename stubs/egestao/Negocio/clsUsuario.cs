// Stand-in for the business layer's user (egestao.Negocio.clsUsuario): admin login, password
// change and reminder over the admin database, company login over the session's company database.
using System;
using System.Data;
using System.Security.Cryptography;
using System.Text;

namespace egestao.Negocio
{
    public class clsUsuario : clsBase
    {
        // tentativas de senha inválida antes do bloqueio
        private const int MaximoTentativas = 3;

        public clsPessoa Pessoa { get; set; } = new clsPessoa();
        public string Senha { get; set; }
        public string SenhaAntiga { get; set; }
        public string LembreteSenha { get; set; }
        public string Sessao { get; set; }
        public string IP { get; set; }
        public string HostName { get; set; }

        /// <summary>
        /// Seis tabelas: retorno (cd_retorno 0/3 sucesso, 1 não encontrado, 2 senha incorreta, 4 bloqueado),
        /// filtros de IP, empresas, usuário, filtros de MAC, versões dos aplicativos.
        /// </summary>
        public DataSet LoginAdmin()
        {
            var ds = new DataSet();
            var retorno = ds.Tables.Add("retorno");
            retorno.Columns.Add("cd_retorno", typeof(int));
            retorno.Columns.Add("ind_bloqueado", typeof(int));
            retorno.Columns.Add("ind_troca_senha", typeof(int));

            DataTable usuario = Consultar(ConexaoAdmin,
                "SELECT cd_usuario_admin, ds_senha, ind_bloqueado, nr_tentativas, ind_troca_senha FROM usuario_admin WHERE ds_email = @p0",
                Pessoa.email).Tables[0];
            if (usuario.Rows.Count == 0)
            {
                retorno.Rows.Add(1, 0, 0);
                return ds;
            }

            DataRow linha = usuario.Rows[0];
            int codigo = (int)linha["cd_usuario_admin"];
            int trocaSenha = (int)linha["ind_troca_senha"];
            if ((int)linha["ind_bloqueado"] == 1)
            {
                retorno.Rows.Add(4, 1, trocaSenha);
                return ds;
            }
            if ((string)linha["ds_senha"] != Hash(Senha))
            {
                int tentativas = (int)linha["nr_tentativas"] + 1;
                int bloqueado = tentativas >= MaximoTentativas ? 1 : 0;
                Executar(ConexaoAdmin, "UPDATE usuario_admin SET nr_tentativas = @p1, ind_bloqueado = @p2 WHERE cd_usuario_admin = @p0",
                    codigo, tentativas, bloqueado);
                retorno.Rows.Add(2, bloqueado, trocaSenha);
                return ds;
            }

            Executar(ConexaoAdmin,
                "UPDATE usuario_admin SET nr_tentativas = 0, ds_sessao = @p1, ds_ip = @p2, ds_host = @p3, dt_ultimo_login = @p4 WHERE cd_usuario_admin = @p0",
                codigo, Sessao, IP, HostName, DateTime.Now);
            retorno.Rows.Add(trocaSenha == 1 ? 3 : 0, 0, trocaSenha);

            DataSet dados = Consultar(ConexaoAdmin,
                "SELECT nr_filtro_ip FROM usuario_admin_filtro_ip WHERE cd_usuario_admin = @p0;" +
                "SELECT e.* FROM empresa_admin e JOIN usuario_admin_empresa ue ON ue.cd_empresa_admin = e.cd_empresa_admin WHERE ue.cd_usuario_admin = @p0 ORDER BY e.cd_empresa_admin;" +
                "SELECT cd_usuario_admin, ds_email FROM usuario_admin WHERE cd_usuario_admin = @p0;" +
                "SELECT nr_mac_address FROM usuario_admin_filtro_mac WHERE cd_usuario_admin = @p0;" +
                "SELECT nr_forca_venda, nr_fair, nr_dashboard, nr_wms FROM versao_app;",
                codigo);
            while (dados.Tables.Count > 0)
            {
                DataTable tabela = dados.Tables[0];
                dados.Tables.Remove(tabela);
                ds.Tables.Add(tabela);
            }
            return ds;
        }

        /// <summary>Login na empresa da sessão: usuário e funções do perfil.</summary>
        public DataSet Login()
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cd_usuario, ds_usuario, cd_perfil, cd_executivo_conta, cd_usuario_chefe, vlr_comissao FROM usuario WHERE ds_email = @p0;" +
                "SELECT pf.cd_funcao, pf.ind_acesso FROM perfil_funcao pf JOIN usuario u ON u.cd_perfil = pf.cd_perfil WHERE u.ds_email = @p0 ORDER BY pf.cd_funcao;",
                Pessoa.email);
        }

        public string GeraSenha()
        {
            const string caracteres = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnpqrstuvwxyz23456789";
            var bytes = new byte[8];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            var senha = new StringBuilder();
            foreach (byte b in bytes)
                senha.Append(caracteres[b % caracteres.Length]);
            return senha.ToString();
        }

        /// <summary>
        /// Troca a senha do usuário admin. Sem senha temporária, a senha antiga tem de conferir e o
        /// lembrete é gravado; com ela, a nova senha é gravada para ser trocada no próximo login.
        /// </summary>
        public bool TrocaSenha(bool senhaTemporaria)
        {
            DataTable usuario = Consultar(ConexaoAdmin, "SELECT cd_usuario_admin, ds_senha FROM usuario_admin WHERE ds_email = @p0",
                Pessoa.email).Tables[0];
            if (usuario.Rows.Count == 0)
                return false;
            int codigo = (int)usuario.Rows[0]["cd_usuario_admin"];

            if (senhaTemporaria)
                return Executar(ConexaoAdmin,
                    "UPDATE usuario_admin SET ds_senha = @p1, ind_troca_senha = 1, ind_bloqueado = 0, nr_tentativas = 0 WHERE cd_usuario_admin = @p0",
                    codigo, Hash(Senha)) == 1;

            if ((string)usuario.Rows[0]["ds_senha"] != Hash(SenhaAntiga))
                return false;
            return Executar(ConexaoAdmin,
                "UPDATE usuario_admin SET ds_senha = @p1, ds_lembrete_senha = @p2, ind_troca_senha = 0 WHERE cd_usuario_admin = @p0",
                codigo, Hash(Senha), LembreteSenha) == 1;
        }

        /// <summary>O lembrete de senha do usuário, ou vazio quando não há usuário.</summary>
        public string EsqueciSenha()
        {
            DataTable usuario = Consultar(ConexaoAdmin, "SELECT ds_lembrete_senha FROM usuario_admin WHERE ds_email = @p0",
                Pessoa.email).Tables[0];
            return usuario.Rows.Count == 0 ? string.Empty : Convert.ToString(usuario.Rows[0]["ds_lembrete_senha"]);
        }

        private static string Hash(string senha)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(senha ?? string.Empty))).Replace("-", "");
        }
    }
}
