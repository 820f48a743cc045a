using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using WebApi.Models.PedidoVenda;
using WebApi.Models.ResponseAPI;

namespace WebApi.Helpers
{
    public static class FileManager
    {
        /// <summary>
        /// Saves the order's label in the company's ETIQUETAS folder. Base64 content wins over the
        /// download link. Older labels of the same order are removed only after the new one is
        /// saved.
        /// </summary>
        public static Response SalvarEtiquetaPedidoVenda(EnvioEtiquetaPedidoVenda m, string pastaEmpresa)
        {
            Response retorno = new Response();
            try
            {
                string dataTimeAgora = DateTime.Now.ToString();
                // Every character other than a letter, digit or space becomes "-", and each space
                // becomes "_H". For example, "14:30:00" becomes "14-30-00". The result follows the
                // server culture's format. Two saves in the same second produce the same name, and
                // the later one overwrites the earlier.
                string fileName = $"{m.CdPedidoVenda}_{Regex.Replace(dataTimeAgora, "[^0-9a-zA-Z ]", "-").Replace(" ", "_H")}.{m.ExtensaoArquivo.ToString()}";
                // The configured root is concatenated without a separator, so it must end with
                // one.
                string caminho = ConfigurationManager.AppSettings["egestao.sistema.caminho.fisico"] + "EMPRESAS/" + pastaEmpresa.ToUpper() + "/ETIQUETAS";
                Response pastaEmpresaRetorno = CheckDirectory(caminho, true);
                // A directory failure is raised as an exception, unlike the save helpers, which
                // report errors in Response.
                if (!pastaEmpresaRetorno.Status) throw new Exception(pastaEmpresaRetorno.Message);
                if (m.EtiquetaBase64 != null)
                    retorno = SaveBase64File(m.EtiquetaBase64, caminho, fileName);
                else if (m.LinkDownloadEtiqueta != null)
                    retorno = DownloadFile(m.LinkDownloadEtiqueta, caminho, fileName);
                else throw new Exception("Nenhuma fonte de arquivo foi fornecida (URL de download ou string base64)");
                // as etiquetas anteriores do pedido saem só depois que a nova foi gravada
                if (retorno.Status)
                    DeleteFile(caminho, $"{m.CdPedidoVenda}_*", fileName);

                return retorno;
            }
            catch (Exception)
            {

                // Rethrowing keeps the original stack trace for the caller.
                throw;
            }
        }
        /// <summary>
        /// Recebe uma string em base64 e salva no local especificado em path com o nome especificado em fileName, 
        /// decorrente do processo, caso tenha ocorrido erro, retorna false e uma explicação, caso contrário retorna true e sucesso
        /// </summary>
        /// <param name="base64File">O arquivo em si no padrão base64, sem nenhum encode</param>
        /// <param name="path">Caminho para a gravação do arquivo </param>
        /// <param name="fileName">Nome em que o arquivo será gravado no disco</param>
        public static Response SaveBase64File(string base64File, string path, string fileName)
        {
            Response retorno = new Response();
            try
            {
                // Invalid base64 throws FormatException, which is reported below with Status
                // false. An existing file with the same name is overwritten.
                File.WriteAllBytes(path + "/" + fileName, Convert.FromBase64String(base64File));
                retorno.Status = true;
                retorno.Message = "Arquivo salvo";
            }
            catch (Exception ex)
            {
                retorno.Message = "Erro ao salvar arquivo - " + ex.Message;
            }
            return retorno;
        }

        /// <summary>
        /// Faz o download do arquivo através do url externo informado, salvando no local especificado com o nome do arquivo também informado 
        /// </summary>
        /// <param name="downloadURL">Url externa do arquivo</param>
        /// <param name="path">Caminho para a gravação do arquivo</param>
        /// <param name="fileName">Nome em que o arquivo será gravado no disco</param>
        public static Response DownloadFile(string downloadURL, string path, string fileName)
        {
            Response retorno = new Response();
            try
            {
                // só endereços http(s) externos: nem arquivos locais nem a rede interna do servidor
                Uri url;
                // Requires an absolute http or https URL whose resolved addresses are all
                // external. A DNS failure throws and is reported as a failed Response.
                if (!Uri.TryCreate(downloadURL, UriKind.Absolute, out url) || (url.Scheme != Uri.UriSchemeHttp && url.Scheme != Uri.UriSchemeHttps)
                    || Dns.GetHostAddresses(url.DnsSafeHost).Any(EnderecoInterno))
                    throw new Exception("o endereço não é um endereço externo http ou https");
                using (var client = new WebClient())
                {
                    client.DownloadFile(downloadURL, path + "/" + fileName);
                }
                retorno.Status = true;
                retorno.Message = "Arquivo baixado";
            }
            catch (Exception ex)
            {
                retorno.Message = "Erro ao baixar arquivo na url especificada - " + ex.Message;
            }
            return retorno;
        }
        /// <summary>
        /// Reads the whole file into memory before encoding it.
        /// </summary>
        public static string ConvertFileToBase64(string filePath)
        {

            return Convert.ToBase64String(File.ReadAllBytes(filePath));
        }
        public static Response CheckDirectory(string directoryPath, bool createIfNotExists = false)
        {
            Response result = new Response();
            bool? exists = null;
            try
            {
                exists = Directory.Exists(directoryPath);
                if (createIfNotExists && !exists.Value)
                    Directory.CreateDirectory(directoryPath);

                // Status is true when the directory exists or creation was requested. A creation
                // error lands in the catch, leaving Status false.
                result.Status = createIfNotExists || exists.Value;
                result.Message = $"O diretório {(createIfNotExists && !exists.Value ? "especificado foi criado" : exists.Value ? "existe" : "não existe")}";
            }
            catch (Exception ex)
            {

                // exists has no value only when Directory.Exists itself threw.
                result.Message = !exists.HasValue ? "Não foi possível checar o diretório, " + ex.Message : "Não foi possível criar o repositório, " + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Deletes top-level files matching the wildcard, keeping the file named exceto. A null
        /// exceto deletes every match.
        /// </summary>
        public static void DeleteFile(string directoryPath, string fileNamePattern, string exceto = null)
        {
            string[] files = Directory.GetFiles(directoryPath, fileNamePattern, SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                if (Path.GetFileName(file) != exceto)
                    File.Delete(file);
            }
        }

        private static bool EnderecoInterno(IPAddress ip)
        {
            if (ip.IsIPv4MappedToIPv6) ip = ip.MapToIPv4();
            byte[] b = ip.GetAddressBytes();
            if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
                return IPAddress.IsLoopback(ip) || ip.IsIPv6LinkLocal || ip.IsIPv6SiteLocal || (b[0] & 0xFE) == 0xFC || ip.Equals(IPAddress.IPv6Any);
            // (b[1] & 0xF0) == 16 covers 172.16 to 172.31. (b[1] & 0xC0) == 64 covers 100.64 to
            // 100.127. b[0] >= 224 covers multicast and everything above.
            return b[0] == 0 || b[0] == 10 || b[0] == 127 || (b[0] == 169 && b[1] == 254) || (b[0] == 172 && (b[1] & 0xF0) == 16)
                || (b[0] == 192 && b[1] == 168) || (b[0] == 100 && (b[1] & 0xC0) == 64) || b[0] >= 224;
        }
    }
}
