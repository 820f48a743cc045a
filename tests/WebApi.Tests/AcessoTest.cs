/*
 * Exercises the web API's Acesso and Tools routes end to end: each test sends JSON through
 * Contexto.Chamar and reads fields from the returned JObject. Some tests first change the admin
 * database directly through clsBase so that a rule applies. Login opens a session, and Token pulls
 * its token, which protected routes take as the last Chamar argument. The assertions assume each
 * test starts from the same stored accounts and companies, because one test locks an account,
 * another blocks a company and another changes a password.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using egestao.Negocio;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WebApi.Tests
{
    public class AcessoTest
    {
        /// <summary>
        /// xUnit builds a new AcessoTest for every test, so this Contexto is created once per test;
        /// EsqueciSenha reads its Pasta to find the e-mail that was written.
        /// </summary>
        private readonly Contexto contexto = new Contexto();

        /// <summary>
        /// Posts the credentials with no token and returns the whole response, so tests can check
        /// Status, Message, AdminInfo and EmpresaInfo.
        /// </summary>
        private static JObject Login(string email, string senha)
        {
            return Contexto.Chamar(HttpMethod.Post, "api/Acesso/login", new { Email = email, Senha = senha });
        }

        /// <summary>
        /// Logs in with the shared test password and returns AdminInfo.Admin_usuario_token; the
        /// default account is the one the tests show has two companies. If the response has no
        /// AdminInfo object, the indexing throws and fails the calling test at that point.
        /// </summary>
        private static string Token(string email = "gestor@empresas.example")
        {
            return (string)Login(email, "senha123")["AdminInfo"]["Admin_usuario_token"];
        }

        [Fact]
        public void Login_AdminComUmaEmpresa_EntraNaEmpresa()
        {
            // An account tied to one company is logged straight into it: the response carries the
            // token and that company's EmpresaInfo, with its configuration and the user's profile
            // name.
            var r = Login("admin@empresa1.example", "senha123");

            Assert.True((bool)r["Status"], r.ToString());
            Assert.False(string.IsNullOrEmpty((string)r["AdminInfo"]["Admin_usuario_token"]));
            Assert.Equal("11222333000181", (string)r["EmpresaInfo"]["Configuracao_Empresa"]["NumeroCnpj"]);
            Assert.Equal("Administrador", (string)r["EmpresaInfo"]["PerfilUsuario"]["Nome_usuario"]);
        }

        [Fact]
        public void Login_AdminComVariasEmpresas_DevolveALista()
        {
            // With more than one company, the login stops at the admin level: Lista_Empresas gives
            // the codes in this order, and EmpresaInfo stays null until loginEmpresa picks one.
            var r = Login("gestor@empresas.example", "senha123");

            Assert.Equal("Login Admin realizado com sucesso", (string)r["Message"]);
            Assert.Equal(new[] { "1", "2" }, r["AdminInfo"]["Lista_Empresas"].Select(e => (string)e["Codigo"]));
            Assert.Null(r["EmpresaInfo"]);
        }

        [Fact]
        public void Login_EmailVazioDesconhecidoOuSenhaErrada_Recusa()
        {
            // Three separate refusals: an empty e-mail, an e-mail with no account, and a known
            // account with a wrong password each get their own message.
            Assert.Equal("O e-mail deve ser informado", (string)Login("", "senha123")["Message"]);
            Assert.Equal("Usuario não encontrado / não cadatrado no sistema.", (string)Login("ninguem@x.example", "senha123")["Message"]);
            Assert.Equal("Senha informada incorreta.", (string)Login("gestor@empresas.example", "errada")["Message"]);
        }

        [Fact]
        public void Login_TerceiraSenhaErrada_BloqueiaOUsuario()
        {
            // Two wrong passwords first; the third wrong attempt, below, is the one whose message
            // ends with the lock notice.
            Login("gestor@empresas.example", "errada");
            Login("gestor@empresas.example", "errada");

            Assert.EndsWith("Usuario foi bloquado por informar senha invalida.", (string)Login("gestor@empresas.example", "errada")["Message"]);
            // Once the account is locked, even the correct password is refused with Status false
            // and the lock message.
            var r = Login("gestor@empresas.example", "senha123");
            Assert.False((bool)r["Status"]);
            Assert.Equal("Login do usuario bloquado por tentativas invalidas.", (string)r["Message"]);
        }

        [Fact]
        public void Login_FiltroDeIpOuEmpresaBloqueada_Recusa()
        {
            // Adds an IP filter for admin user 1; the test expects that account's login to be
            // refused with the not-found message plus an error suffix.
            clsBase.Executar(clsBase.ConexaoAdmin, "INSERT INTO usuario_admin_filtro_ip (cd_usuario_admin, nr_filtro_ip) VALUES (1, '10.1.1.1')");
            Assert.Equal("Usuario não encontrado / não cadatrado no sistema. Erro 500.", (string)Login("admin@empresa1.example", "senha123")["Message"]);

            // Blocking company 1 also refuses the account that has companies 1 and 2, with a
            // message that starts with the administrative block text.
            clsBase.Executar(clsBase.ConexaoAdmin, "UPDATE empresa_admin SET fg_bloqueada = 1 WHERE cd_empresa_admin = 1");
            Assert.StartsWith("Empresa com Bloqueio administrativo", (string)Login("gestor@empresas.example", "senha123")["Message"]);
        }

        [Fact]
        public void LoginEmpresa_ComToken_EntraNaEmpresaEscolhida()
        {
            // loginEmpresa needs a token from an earlier admin login; company 2 is chosen with it,
            // and its profile maps function key "2" to the value 1.
            string token = Token();

            var r = Contexto.Chamar(HttpMethod.Post, "api/Acesso/loginEmpresa", new { Email = "gestor@empresas.example", CdEmpresa = 2 }, token);
            Assert.True((bool)r["Status"], r.ToString());
            Assert.Equal("Gestor", (string)r["EmpresaInfo"]["PerfilUsuario"]["Nome_usuario"]);
            Assert.Equal(1, (int)r["EmpresaInfo"]["PerfilUsuario"]["Perfil_funcoes"]["2"]);

            // The same token with a company code that does not exist gives Status false.
            r = Contexto.Chamar(HttpMethod.Post, "api/Acesso/loginEmpresa", new { Email = "gestor@empresas.example", CdEmpresa = 99 }, token);
            Assert.False((bool)r["Status"]);
            Assert.Contains("Não existe empresa para o código", (string)r["Message"]);
        }

        [Fact]
        public void AuthFilter_SemTokenOuTokenDesconhecido_Responde401()
        {
            var corpo = new { Email = "gestor@empresas.example", CdEmpresa = 1 };

            var semToken = Contexto.Chamar(HttpMethod.Post, "api/Acesso/loginEmpresa", corpo);
            var desconhecido = Contexto.Chamar(HttpMethod.Post, "api/Acesso/loginEmpresa", corpo, "nao-existe");

            // HttpStatus is read from the JObject Chamar returns; both cases give 401, and only
            // the unknown token's message is checked.
            Assert.Equal(401, (int)semToken["HttpStatus"]);
            Assert.Equal(401, (int)desconhecido["HttpStatus"]);
            Assert.Equal("Token inválido", (string)desconhecido["Message"]);
        }

        [Fact]
        public void TrocarSenha_ConfereASenhaAntiga()
        {
            string token = Token();
            // The wrong old password is tried first, because once the change succeeds the shared
            // password is no longer the old one.
            var errada = new { Email = "gestor@empresas.example", SenhaAntiga = "errada", Senha = "nova456", LembreteSenha = "nova" };
            var certa = new { Email = "gestor@empresas.example", SenhaAntiga = "senha123", Senha = "nova456", LembreteSenha = "nova" };

            Assert.Equal("Senha informada incorreta.", (string)Contexto.Chamar(HttpMethod.Post, "api/Acesso/trocarSenha", errada, token)["Message"]);
            Assert.True((bool)Contexto.Chamar(HttpMethod.Post, "api/Acesso/trocarSenha", certa, token)["Status"]);
            // The change is proven twice: the new password logs in, and consultaLembrete, called
            // with no token, returns the new reminder.
            Assert.True((bool)Login("gestor@empresas.example", "nova456")["Status"]);
            Assert.Equal("nova", (string)Contexto.Chamar(HttpMethod.Post, "api/Acesso/consultaLembrete", new { Email = "gestor@empresas.example" })["LembreteSenha"]);
        }

        [Fact]
        public void ConsultaLembrete_UsuarioDesconhecido()
        {
            var r = Contexto.Chamar(HttpMethod.Post, "api/Acesso/consultaLembrete", new { Email = "ninguem@x.example" });

            Assert.Equal("Usuário não encontrado.", (string)r["Message"]);
        }

        [Fact]
        public void EsqueciSenha_EnviaSenhaTemporariaPorEmail()
        {
            var r = Contexto.Chamar(HttpMethod.Post, "api/Acesso/esqueciSenha", new { Email = "admin@empresa1.example" });
            Assert.True((bool)r["Status"], r.ToString());

            // Single() requires exactly one .eml file in the email folder under contexto.Pasta, so
            // any other message written there fails the test.
            string eml = File.ReadAllText(Directory.GetFiles(Path.Combine(contexto.Pasta, "email"), "*.eml").Single());
            // The body is everything after the first blank line (CRLF CRLF), base64-decoded as
            // UTF-8; if there is no blank line, IndexOf gives -1 and Substring throws.
            string corpo = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(eml.Substring(eml.IndexOf("\r\n\r\n")).Trim()));
            // The temporary password is the text after the first colon; with no colon, IndexOf
            // gives -1, the start becomes 0 and the whole body is used.
            string senha = corpo.Substring(corpo.IndexOf(':') + 1);
            var login = Login("admin@empresa1.example", senha);
            Assert.True((bool)login["AdminInfo"]["Troca_senha"], login.ToString());
        }

        [Fact]
        public void LogServico_RegistraOuPedeOCampo()
        {
            var log = new { NomeServico = "Teste", Tipo = 1, DataOcorrencia = new DateTime(2026, 12, 1), TituloLog = "titulo" };

            Assert.True((bool)Contexto.Chamar(HttpMethod.Post, "api/Acesso/logServico", log)["Status"]);
            // Reads the title from the first row of the admin database's log_servico table, so the
            // log must be stored there.
            Assert.Equal("titulo", clsBase.Consultar(clsBase.ConexaoAdmin, "SELECT ds_titulo FROM log_servico").Tables[0].Rows[0][0]);
            var semNome = new { Tipo = 1, DataOcorrencia = new DateTime(2026, 12, 1), TituloLog = "titulo" };
            Assert.Equal("O nome do serviço deve ser informado", (string)Contexto.Chamar(HttpMethod.Post, "api/Acesso/logServico", semNome)["Message"]);
        }

        [Fact]
        public void Encrypt_CriptografaCadaValor()
        {
            string token = Token();

            // The same plain value is sent twice; the test expects two results, neither equal to
            // the input and different from each other.
            var r = Contexto.Chamar(HttpMethod.Post, "api/Tools/encrypt", new { Values = new[] { "abc", "abc" } }, token);
            var cifrados = r["Criptografados"].Select(v => (string)v).ToList();
            Assert.Equal(2, cifrados.Count);
            Assert.DoesNotContain("abc", cifrados);
            Assert.NotEqual(cifrados[0], cifrados[1]);
            // An empty Values array is refused with the at-least-one-item message.
            Assert.Equal("O campo Values deve ter ao menos um item",
                (string)Contexto.Chamar(HttpMethod.Post, "api/Tools/encrypt", new { Values = new string[0] }, token)["Message"]);
        }
    }
}
