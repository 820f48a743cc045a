// Stand-in for the business layer's base class (egestao.Negocio.clsBase, which can't be had):
// the shared SQLite plumbing of every cls class. The admin database's connection string is in
// Web.config ("admin"); a company's is in Session["v_connectionstring"]. A database file that
// does not exist yet is created from the embedded script sql/admin.sql or sql/empresa.sql.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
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
            return ds;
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

        private static string CaminhoArquivo(string dataSource)
        {
            const string marcador = "|DataDirectory|";
            if (dataSource.StartsWith(marcador, StringComparison.OrdinalIgnoreCase))
            {
                string pasta = AppDomain.CurrentDomain.GetData("DataDirectory") as string
                    ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
                dataSource = Path.Combine(pasta, dataSource.Substring(marcador.Length).TrimStart('/', '\\'));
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
}
