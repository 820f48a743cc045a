using System;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.Http;
using System.Web.SessionState;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WebApi.Tests
{
    /// <summary>
    /// Ambiente de um teste: DataDirectory numa pasta nova (os bancos nascem dos scripts) e um
    /// HttpContext com sessão, como o programa tem numa requisição.
    /// </summary>
    public class Contexto
    {
        public string Pasta { get; } = Path.Combine(Path.GetTempPath(), "webapi-tests-" + Guid.NewGuid().ToString("N"));

        public Contexto()
        {
            Directory.CreateDirectory(Pasta);
            AppDomain.CurrentDomain.SetData("DataDirectory", Pasta);
            // como o programa, que roda em App_Data: os arquivos nos caminhos "./" do Web.config caem na pasta do teste
            Directory.SetCurrentDirectory(Pasta);
            NovaRequisicao();
        }

        /// <summary>Nova requisição com uma sessão vazia.</summary>
        public void NovaRequisicao()
        {
            // o Page do Mono lê a configuração pelo caminho da requisição: a aplicação na raiz, mapeada para a pasta
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var ctx = new HttpContext(new Requisicao(Pasta));
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer(Guid.NewGuid().ToString("N"),
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies,
                SessionStateMode.InProc, false));
            HttpContext.Current = ctx;
            // Fora de um site, o System.Web do Mono troca a configuração por uma que procura o Web.config
            // pelo caminho da requisição e falha; volta à do processo (o Web.config é o .dll.config dos testes).
            var sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            if (sistema.GetValue(null).GetType().Name != "ClientConfigurationSystem")
                sistema.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
        }

        /// <summary>O token do login do administrador da empresa 1.</summary>
        public static string Token()
        {
            return (string)Chamar(HttpMethod.Post, "api/Acesso/login", new { Email = "admin@empresa1.example", Senha = "senha123" })["AdminInfo"]["Admin_usuario_token"];
        }

        /// <summary>Chama a API pelo pipeline do Web API (rotas, AuthFilter, validação), como o programa.</summary>
        public static JObject Chamar(HttpMethod metodo, string caminho, object corpo = null, string token = null)
        {
            var config = new HttpConfiguration { IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always };
            WebApiConfig.Register(config);
            config.EnsureInitialized();
            var requisicao = new HttpRequestMessage(metodo, "http://localhost/" + caminho);
            if (corpo != null)
                requisicao.Content = new StringContent(JToken.FromObject(corpo).ToString(), System.Text.Encoding.UTF8, "application/json");
            if (token != null)
                requisicao.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            using (var servidor = new HttpServer(config))
            using (var invocador = new HttpMessageInvoker(servidor))
            {
                HttpResponseMessage resposta = invocador.SendAsync(requisicao, System.Threading.CancellationToken.None).Result;
                // uma resposta em lista vem em Itens
                var corpoResposta = resposta.Content == null ? JValue.CreateNull() : JToken.Parse(resposta.Content.ReadAsStringAsync().Result);
                var json = corpoResposta as JObject ?? new JObject { ["Itens"] = corpoResposta };
                json["HttpStatus"] = (int)resposta.StatusCode;
                return json;
            }
        }

        /// <summary>
        /// Sobe o substituto dos serviços externos (stubs/Servicos) na porta do Web.config, se ainda não
        /// está no ar; o Dispose o derruba.
        /// </summary>
        public static IDisposable ServicosExternos()
        {
            var url = new Uri(ConfigurationManager.AppSettings["url.viacep"]);
            if (NoAr(url))
                return new System.IO.MemoryStream();
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/Servicos/bin/Debug/net48/Servicos.exe"));
            var processo = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", $"\"{exe}\" {url.Port}") { UseShellExecute = false });
            for (int i = 0; i < 50 && !NoAr(url); i++)
                System.Threading.Thread.Sleep(100);
            return new Parada(processo);
        }

        private static bool NoAr(Uri url)
        {
            try
            {
                using (new System.Net.Sockets.TcpClient(url.Host, url.Port))
                    return true;
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
        }

        private class Requisicao : SimpleWorkerRequest
        {
            private readonly string pasta;
            public Requisicao(string pasta) : base("/", pasta, "default.aspx", "", new StringWriter()) { this.pasta = pasta; }
            public override string MapPath(string caminho) { return Path.Combine(pasta, caminho.TrimStart('/')); }
        }

        private class Parada : IDisposable
        {
            private readonly System.Diagnostics.Process processo;
            public Parada(System.Diagnostics.Process processo) { this.processo = processo; }
            public void Dispose() { processo.Kill(); processo.WaitForExit(); }
        }
    }
}
