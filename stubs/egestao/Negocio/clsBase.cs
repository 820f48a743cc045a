// Stand-in for the business layer's base class (egestao.Negocio.clsBase, which can't be had):
// the shared SQLite plumbing of every cls class. The admin database's connection string is in
// Web.config ("admin"); a company's is in Session["v_connectionstring"]. A database file that
// does not exist yet is created from the embedded script sql/admin.sql or sql/empresa.sql.
// Also the sign-in token service (a plain stand-in: a random token kept in the admin database)
// and Encrypt (AES, Base64 out).
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Mono.Data.Sqlite;

namespace egestao.Negocio
{
    public class clsBase
    {
        private static readonly object travaCriacao = new object();

        public static string ConexaoAdmin
        {
            get { return ConfigurationManager.ConnectionStrings["admin"].ConnectionString; }
        }

        public static string ConexaoEmpresa
        {
            get { return Convert.ToString(HttpContext.Current.Session["v_connectionstring"]); }
        }

        /// <summary>A pasta de |DataDirectory| (App_Data no site; a pasta que um teste escolhe).</summary>
        public static string PastaDados
        {
            get
            {
                return AppDomain.CurrentDomain.GetData("DataDirectory") as string
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            }
        }

        public static SqliteConnection AbrirConexao(string conexao)
        {
            var builder = new SqliteConnectionStringBuilder(conexao);
            string arquivo = CaminhoArquivo(builder.DataSource);
            lock (travaCriacao)
            {
                if (!File.Exists(arquivo))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(arquivo)));
                    string script = conexao == ConexaoAdmin ? "admin.sql" : "empresa.sql";
                    using (var nova = new SqliteConnection("Data Source=" + arquivo))
                    using (var comando = nova.CreateCommand())
                    {
                        nova.Open();
                        comando.CommandText = LerScript(script);
                        comando.ExecuteNonQuery();
                    }
                }
            }
            var cn = new SqliteConnection("Data Source=" + arquivo);
            cn.Open();
            return cn;
        }

        public static DataSet Consultar(string conexao, string sql, params object[] valores)
        {
            var ds = new DataSet();
            using (var cn = AbrirConexao(conexao))
            using (var comando = CriarComando(cn, sql, valores))
            using (var adapter = new SqliteDataAdapter(comando))
            {
                adapter.Fill(ds);
            }
            // o SQLite devolve inteiros como Int64; o negócio lê códigos como Int32
            foreach (DataTable tabela in ds.Tables)
                foreach (DataColumn coluna in tabela.Columns.Cast<DataColumn>().ToList())
                    if (coluna.DataType == typeof(long))
                        ParaInt32(tabela, coluna);
            return ds;
        }

        /// <summary>O valor para o banco: nulo quando é o MinValue que marca "não informado".</summary>
        protected static object Nulo(int valor) => valor == int.MinValue ? null : (object)valor;
        protected static object Nulo(decimal valor) => valor == decimal.MinValue ? null : (object)valor;
        protected static object Vazio(string valor) => string.IsNullOrWhiteSpace(valor) ? null : valor;
        /// <summary>O valor lido do banco: o MinValue que marca "não informado" quando é nulo.</summary>
        protected static int Inteiro(object valor) => valor == DBNull.Value ? int.MinValue : (int)valor;
        protected static decimal Decimal(object valor) => valor == DBNull.Value ? decimal.MinValue : (decimal)valor;

        /// <summary>Dá às colunas calculadas (somas, que o SQLite devolve como inteiro ou real) o tipo decimal.</summary>
        protected static DataTable Decimais(DataTable tabela, params string[] colunas)
        {
            return Tipo(tabela, typeof(decimal), colunas);
        }

        /// <summary>Dá às colunas calculadas o tipo informado (o SQLite devolve expressões como inteiro, real ou texto).</summary>
        protected static DataTable Tipo(DataTable tabela, Type tipo, params string[] colunas)
        {
            foreach (string nome in colunas)
                Converter(tabela, tabela.Columns[nome], tipo);
            return tabela;
        }

        private static void ParaInt32(DataTable tabela, DataColumn coluna)
        {
            Converter(tabela, coluna, typeof(int));
        }

        private static void Converter(DataTable tabela, DataColumn coluna, Type tipo)
        {
            var nova = new DataColumn(coluna.ColumnName + "_convertida", tipo);
            int posicao = coluna.Ordinal;
            tabela.Columns.Add(nova);
            foreach (DataRow linha in tabela.Rows)
                linha[nova] = linha[coluna] == DBNull.Value ? DBNull.Value : Convert.ChangeType(linha[coluna], tipo);
            tabela.Columns.Remove(coluna);
            nova.ColumnName = coluna.ColumnName;
            nova.SetOrdinal(posicao);
        }

        public static int Executar(string conexao, string sql, params object[] valores)
        {
            using (var cn = AbrirConexao(conexao))
            using (var comando = CriarComando(cn, sql, valores))
            {
                return comando.ExecuteNonQuery();
            }
        }

        /// <summary>Executa o comando e devolve o código gerado (last_insert_rowid).</summary>
        public static int Inserir(string conexao, string sql, params object[] valores)
        {
            using (var cn = AbrirConexao(conexao))
            using (var comando = CriarComando(cn, sql + "; SELECT last_insert_rowid();", valores))
            {
                return Convert.ToInt32(comando.ExecuteScalar());
            }
        }

        // valores são ligados como @p0, @p1, ...
        private static SqliteCommand CriarComando(SqliteConnection cn, string sql, object[] valores)
        {
            var comando = cn.CreateCommand();
            comando.CommandText = sql;
            for (int i = 0; i < valores.Length; i++)
                comando.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
            return comando;
        }

        public static string GetIp()
        {
            return HttpContext.Current.Request.UserHostAddress;
        }

        public static RespostaToken GenerateLoginToken(int codigoUsuario, string ip)
        {
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            string token = Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Executar(ConexaoAdmin, "INSERT INTO login_token (ds_token, cd_usuario_admin, ds_ip, dt_criacao) VALUES (@p0, @p1, @p2, @p3)",
                token, codigoUsuario, ip, DateTime.Now);
            return new RespostaToken(HttpStatusCode.OK, true, "Token gerado", token);
        }

        public static RespostaToken ValidateLoginToken(string token)
        {
            if (string.IsNullOrEmpty(token))
                return new RespostaToken(HttpStatusCode.Unauthorized, false, "Token não informado", null);
            DataSet ds = Consultar(ConexaoAdmin, "SELECT cd_usuario_admin FROM login_token WHERE ds_token = @p0", token);
            if (ds.Tables[0].Rows.Count == 0)
                return new RespostaToken(HttpStatusCode.Unauthorized, false, "Token inválido", null);
            return new RespostaToken(HttpStatusCode.OK, true, "Token válido", token);
        }

        /// <summary>AES-CBC com IV aleatório à frente; a chave é o texto recebido (SHA-256 dele quando usarHash).</summary>
        public static string Encrypt(string valor, string chave, bool usarHash)
        {
            byte[] bytesChave = Encoding.UTF8.GetBytes(chave);
            if (usarHash)
                using (var sha = SHA256.Create())
                    bytesChave = sha.ComputeHash(bytesChave);
            using (var aes = Aes.Create())
            {
                aes.Key = bytesChave;
                aes.GenerateIV();
                byte[] dados = Encoding.UTF8.GetBytes(valor);
                using (var cifra = aes.CreateEncryptor())
                using (var saida = new MemoryStream())
                {
                    saida.Write(aes.IV, 0, aes.IV.Length);
                    byte[] cifrado = cifra.TransformFinalBlock(dados, 0, dados.Length);
                    saida.Write(cifrado, 0, cifrado.Length);
                    return Convert.ToBase64String(saida.ToArray());
                }
            }
        }

        private static string CaminhoArquivo(string dataSource)
        {
            const string marcador = "|DataDirectory|";
            if (dataSource.StartsWith(marcador, StringComparison.OrdinalIgnoreCase))
            {
                dataSource = Path.Combine(PastaDados, dataSource.Substring(marcador.Length).TrimStart('/', '\\'));
            }
            return dataSource;
        }

        private static string LerScript(string nome)
        {
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(nome))
            using (var leitor = new StreamReader(stream))
            {
                return leitor.ReadToEnd();
            }
        }
    }

    /// <summary>Resposta do serviço de token de login, na forma que os chamadores leem.</summary>
    public class RespostaToken
    {
        public RespostaToken(HttpStatusCode codigo, bool status, string mensagem, string token)
        {
            ResponseCode = codigo;
            DeserializedClass = new DadosToken { ResponseStatus = status, ResponseMessage = mensagem, UserToken = token };
        }

        public HttpStatusCode ResponseCode { get; }
        public DadosToken DeserializedClass { get; }
    }

    public class DadosToken
    {
        public bool ResponseStatus { get; set; }
        public string ResponseMessage { get; set; }
        public string UserToken { get; set; }
    }
}
