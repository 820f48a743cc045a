// Stand-in for the Mercado Livre API (api.mercadolibre.com): resource store, picture upload (id and size) and NF-e invoice_data.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Servicos
{
    static class MercadoLivre
    {
        const string Json = "application/json; charset=utf-8";
        const string NsNfe = "http://www.portalfiscal.inf.br/nfe";
        static readonly Regex RotaUpload = new Regex("^/pictures/items/upload$", RegexOptions.IgnoreCase);
        static readonly Regex RotaNota = new Regex("^/shipments/([^/]+)/invoice_data$");
        static readonly ConcurrentDictionary<string, byte[]> recursos = new ConcurrentDictionary<string, byte[]>();
        static readonly ConcurrentDictionary<string, byte[]> notas = new ConcurrentDictionary<string, byte[]>();

        public static (int status, string tipo, byte[] corpo) Atender(HttpListenerRequest req, int porta)
        {
            string metodo = req.HttpMethod.ToUpperInvariant(), caminho = req.Url.AbsolutePath;
            if (caminho.Length > 1) caminho = caminho.TrimEnd('/'); // the back end posts to ".../invoice_data/?siteId=MLB"
            byte[] corpo = Ler(req);
            Match m;

            if (metodo == "POST" && RotaUpload.IsMatch(caminho)) return Upload(req, corpo, porta);
            if (metodo == "POST" && (m = RotaNota.Match(caminho)).Success) return ReceberNota(req, corpo, m.Groups[1].Value);
            if (metodo == "GET" && (m = RotaNota.Match(caminho)).Success)
                return notas.TryGetValue(m.Groups[1].Value, out var xml) ? (200, "application/xml; charset=utf-8", xml) : NaoEncontrado();
            if (metodo == "PUT")
            {
                if (!JsonValido(corpo)) return Erro(400, "body is not valid json");
                // PUT replaces the stored body under the exact path and GET returns it unchanged
                // in this stub; the real API updates only the sent fields of an existing resource
                // and answers 404 for one it does not have.
                recursos[caminho] = corpo;
                return (200, Json, corpo);
            }
            if (metodo == "GET" && recursos.TryGetValue(caminho, out var recurso)) return (200, Json, recurso);
            return NaoEncontrado();
        }

        // POST /pictures/items/upload: multipart/form-data with a part named "file".
        static (int, string, byte[]) Upload(HttpListenerRequest req, byte[] corpo, int porta)
        {
            if (!Autorizado(req)) return Erro(401, "invalid access token");
            var arquivo = ParteArquivo(req.ContentType, corpo);
            if (arquivo == null || arquivo.Length == 0) return Erro(400, "file is required");

            string id;
            using (var sha1 = SHA1.Create())
                id = BitConverter.ToString(sha1.ComputeHash(arquivo)).Replace("-", "").Substring(0, 16).ToLowerInvariant() + "-F";
            string tamanho = Dimensoes(arquivo) ?? arquivo.Length.ToString();
            string url = $"http://127.0.0.1:{porta}/pictures/{id}";
            // The reply lists one variation at the upload's own size in this stub, while the real
            // upload answers with several resized variations of the picture.
            return (201, Json, Utf8($"{{\"id\":{Program.Json(id)},\"max_size\":{Program.Json(tamanho)},\"variations\":[{{\"size\":{Program.Json(tamanho)},\"url\":{Program.Json(url)}}}]}}"));
        }

        // POST /shipments/{id}/invoice_data?siteId=MLB: an NF-e nfeProc document.
        static (int, string, byte[]) ReceberNota(HttpListenerRequest req, byte[] corpo, string envio)
        {
            if (!Autorizado(req)) return Erro(401, "invalid access token");
            string chave = ChaveNfe(corpo);
            if (chave == null) return Erro(400, "invalid invoice xml");
            notas[envio] = corpo;
            return (200, Json, Utf8($"{{\"shipment_id\":{Program.Json(envio)},\"fiscal_key\":{Program.Json(chave)},\"status\":\"received\"}}"));
        }

        /// <summary>
        /// Any header of the form Bearer plus a non-blank token passes in this stub; the real API
        /// answers 401 for a token it did not issue or that has expired.
        /// </summary>
        static bool Autorizado(HttpListenerRequest req) =>
            Regex.IsMatch(req.Headers["Authorization"] ?? "", @"^\s*Bearer\s+\S", RegexOptions.IgnoreCase);

        static (int, string, byte[]) NaoEncontrado() => Erro(404, "resource not found");

        static (int, string, byte[]) Erro(int status, string mensagem) =>
            (status, Json, Utf8($"{{\"message\":{Program.Json(mensagem)},\"status\":{status}}}"));

        static byte[] Utf8(string s) => new UTF8Encoding(false).GetBytes(s);

        internal static byte[] Ler(HttpListenerRequest req)
        {
            if (!req.HasEntityBody) return new byte[0];
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        static bool JsonValido(byte[] corpo)
        {
            if (corpo.Length == 0) return false;
            try
            {
                using (var leitor = JsonReaderWriterFactory.CreateJsonReader(corpo, XmlDictionaryReaderQuotas.Max))
                    while (leitor.Read()) { }
                return true;
            }
            catch (Exception e) when (e is XmlException || e is FormatException || e is ArgumentException) { return false; }
        }

        // The 44-digit access key from <infNFe Id="NFe...">, or null when the XML is broken or has no key.
        static string ChaveNfe(byte[] corpo)
        {
            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                var config = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var leitor = XmlReader.Create(new MemoryStream(corpo), config)) doc.Load(leitor);
                var inf = doc.GetElementsByTagName("infNFe", NsNfe);
                if (inf.Count == 0) return null;
                var m = Regex.Match(((XmlElement)inf[0]).GetAttribute("Id").Trim(), "^(?:NFe)?([0-9]{44})$");
                return m.Success ? m.Groups[1].Value : null;
            }
            catch (XmlException) { return null; }
        }

        // Bytes of the multipart part named "file", or null.
        static byte[] ParteArquivo(string contentType, byte[] corpo)
        {
            var mb = Regex.Match(contentType ?? "", "^\\s*multipart/form-data\\s*;.*boundary=(?:\"([^\"]+)\"|([^;\\s]+))", RegexOptions.IgnoreCase);
            if (!mb.Success) return null;
            string limite = "--" + (mb.Groups[1].Success ? mb.Groups[1].Value : mb.Groups[2].Value);
            byte[] delim = Encoding.ASCII.GetBytes(limite), proxDelim = Encoding.ASCII.GetBytes("\r\n" + limite), fimCab = { 13, 10, 13, 10 };

            int pos = Indice(corpo, delim, 0);
            while (pos >= 0)
            {
                int inicio = pos + delim.Length;
                if (inicio + 1 < corpo.Length && corpo[inicio] == '-' && corpo[inicio + 1] == '-') break; // closing delimiter
                int cab = Indice(corpo, fimCab, inicio);
                if (cab < 0) break;
                int fim = Indice(corpo, proxDelim, cab + 4);
                if (fim < 0) break;
                string cabecalhos = Encoding.UTF8.GetString(corpo, inicio, cab - inicio);
                if (Regex.IsMatch(cabecalhos, "^Content-Disposition:.*;\\s*name=\"?file\"?\\s*(;|$)", RegexOptions.IgnoreCase | RegexOptions.Multiline))
                {
                    var dados = new byte[fim - (cab + 4)];
                    Buffer.BlockCopy(corpo, cab + 4, dados, 0, dados.Length);
                    return dados;
                }
                pos = fim + 2;
            }
            return null;
        }

        static int Indice(byte[] dados, byte[] padrao, int desde)
        {
            for (int i = desde; i <= dados.Length - padrao.Length; i++)
            {
                int j = 0;
                while (j < padrao.Length && dados[i + j] == padrao[j]) j++;
                if (j == padrao.Length) return i;
            }
            return -1;
        }

        static bool EhPng(byte[] b) => b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R';
        static bool EhJpeg(byte[] b) => b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8;

        // "<width>x<height>" read from the PNG IHDR chunk or the JPEG SOFn segment, or null.
        static string Dimensoes(byte[] b)
        {
            int Be16(int i) => (b[i] << 8) | b[i + 1];
            if (EhPng(b)) return $"{((long)Be16(16) << 16) | (uint)Be16(18)}x{((long)Be16(20) << 16) | (uint)Be16(22)}";
            if (!EhJpeg(b)) return null;
            int p = 2;
            while (p + 3 < b.Length && b[p] == 0xFF)
            {
                int marca = b[p + 1];
                if (marca == 0xFF) { p++; continue; }
                if (marca == 0x01 || (marca >= 0xD0 && marca <= 0xD8)) { p += 2; continue; }
                if (marca == 0xD9 || marca == 0xDA) break;
                bool sof = marca >= 0xC0 && marca <= 0xCF && marca != 0xC4 && marca != 0xC8 && marca != 0xCC;
                if (sof && p + 8 < b.Length) return $"{Be16(p + 7)}x{Be16(p + 5)}";
                p += 2 + Be16(p + 2);
            }
            return null;
        }
    }
}
