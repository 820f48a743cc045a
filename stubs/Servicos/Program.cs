// Stand-in for the outside HTTP services the back end calls (ViaCEP here, Mercado Livre in MercadoLivre.cs, Pipefy in Pipefy.cs), served on 127.0.0.1 for tests and runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Servicos
{
    public static class Program
    {
        /// <summary>
        /// Replies carry only these six fields in this stub; ViaCEP also returns others, such as
        /// ibge and ddd.
        /// </summary>
        static readonly string[] Campos = { "cep", "logradouro", "complemento", "bairro", "localidade", "uf" };
        /// <summary>
        /// Only the json and xml formats are served here, while ViaCEP also offers other formats,
        /// such as piped.
        /// </summary>
        static readonly Regex RotaCep = new Regex("^/ws/([^/]*)/(json|xml)/?$", RegexOptions.IgnoreCase);
        static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);
        static Dictionary<string, string[]> ceps;
        static int porta;

        public static int Main(string[] args)
        {
            porta = args.Length > 0 ? int.Parse(args[0]) : 9100;
            ceps = CarregarCeps(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ceps.csv"));
            Pipefy.Carregar(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pipefy.csv"));

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{porta}/");
            listener.Start();
            Console.WriteLine($"Servicos: {ceps.Count} CEPs, ouvindo em http://127.0.0.1:{porta}/");

            while (true)
            {
                var ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Atender(ctx));
            }
        }

        static Dictionary<string, string[]> CarregarCeps(string arquivo)
        {
            var tabela = new Dictionary<string, string[]>();
            foreach (var linha in File.ReadLines(arquivo, Encoding.UTF8))
            {
                var partes = Array.ConvertAll(linha.Split(';'), p => p.Trim());
                if (partes.Length != Campos.Length || !Regex.IsMatch(partes[0], "^[0-9]{8}$")) continue;
                tabela[partes[0]] = partes;
            }
            return tabela;
        }

        static void Atender(HttpListenerContext ctx)
        {
            int status = 200;
            string tipo = "text/plain", corpo = "";
            byte[] bytes = null;
            try
            {
                string caminho = ctx.Request.Url.AbsolutePath;
                var m = RotaCep.Match(caminho);
                if (caminho.StartsWith("/pipefy/", StringComparison.OrdinalIgnoreCase)) (status, tipo, bytes) = Pipefy.Atender(ctx.Request, MercadoLivre.Ler(ctx.Request));
                else if (!caminho.StartsWith("/ws/", StringComparison.OrdinalIgnoreCase)) (status, tipo, bytes) = MercadoLivre.Atender(ctx.Request, porta);
                else if (!m.Success) { status = 404; corpo = "Not Found"; }
                else if (ctx.Request.HttpMethod != "GET") { status = 405; corpo = "Method Not Allowed"; }
                else if (!Regex.IsMatch(m.Groups[1].Value, "^[0-9]{8}$")) { status = 400; corpo = "Bad Request"; }
                else
                {
                    bool xml = m.Groups[2].Value.ToLowerInvariant() == "xml";
                    ceps.TryGetValue(m.Groups[1].Value, out var linha);
                    tipo = xml ? "application/xml" : "application/json";
                    corpo = xml ? ComoXml(linha) : ComoJson(linha);
                }
            }
            catch (Exception e) { status = 500; tipo = "text/plain"; corpo = e.Message; bytes = null; }
            if (bytes == null) { bytes = Utf8.GetBytes(corpo); tipo += "; charset=utf-8"; }

            Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.HttpMethod} {ctx.Request.Url.PathAndQuery} -> {status}");
            var resp = ctx.Response;
            try
            {
                resp.StatusCode = status;
                resp.ContentType = tipo;
                resp.ContentLength64 = bytes.Length;
                resp.OutputStream.Write(bytes, 0, bytes.Length);
                resp.Close();
            }
            catch (Exception) { try { resp.Abort(); } catch (Exception) { } } // e.g. already answered by HttpListener
        }

        static string ValorCampo(string[] linha, int i) =>
            i == 0 ? linha[0].Substring(0, 5) + "-" + linha[0].Substring(5) : linha[i];

        static string ComoJson(string[] linha)
        {
            if (linha == null) return "{\"erro\": true}";
            var sb = new StringBuilder("{");
            for (int i = 0; i < Campos.Length; i++)
                sb.Append(i > 0 ? "," : "").Append(Json(Campos[i])).Append(':').Append(Json(ValorCampo(linha, i)));
            return sb.Append('}').ToString();
        }

        static string ComoXml(string[] linha)
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><xmlcep>");
            if (linha == null) sb.Append("<erro>true</erro>");
            else
                for (int i = 0; i < Campos.Length; i++)
                    sb.Append('<').Append(Campos[i]).Append('>').Append(Xml(ValorCampo(linha, i))).Append("</").Append(Campos[i]).Append('>');
            return sb.Append("</xmlcep>").ToString();
        }

        internal static string Json(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20 || c == '\u2028' || c == '\u2029') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }

        static string Xml(string s) =>
            s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
    }
}
