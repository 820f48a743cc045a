using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using WebApi.Models.PedidoVenda;
using WebApi.Models.ResponseAPI;

namespace WebApi.Helpers
{
    public static class FileManager
    {
        public static Response SalvarEtiquetaPedidoVenda(EnvioEtiquetaPedidoVenda m, string pastaEmpresa)
        {
            Response retorno = new Response();
            try
            {
                string dataTimeAgora = DateTime.Now.ToString();
                string fileName = $"{m.CdPedidoVenda}_{Regex.Replace(dataTimeAgora, "[^0-9a-zA-Z ]", "-").Replace(" ", "_H")}.{m.ExtensaoArquivo.ToString()}";
                string caminho = ConfigurationManager.AppSettings["egestao.sistema.caminho.fisico"] + "EMPRESAS/" + pastaEmpresa.ToUpper() + "/ETIQUETAS";
                Response pastaEmpresaRetorno = CheckDirectory(caminho, true);
                if (pastaEmpresaRetorno.Status)
                    DeleteFile(caminho, $"{m.CdPedidoVenda}_*");
                if (!pastaEmpresaRetorno.Status) throw new Exception(pastaEmpresaRetorno.Message);
                if (m.EtiquetaBase64 != null)
                    retorno = SaveBase64File(m.EtiquetaBase64, caminho, fileName);
                else if (m.LinkDownloadEtiqueta != null)
                    retorno = DownloadFile(m.LinkDownloadEtiqueta, caminho, fileName);
                else throw new Exception("Nenhuma fonte de arquivo foi fornecida (URL de download ou string base64)");

                return retorno;
            }
            catch (Exception)
            {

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
        public static string ConvertFileToBase64(string filePath)
        {

            byte[] bytes = File.ReadAllBytes(filePath);
            return Convert.ToBase64String(bytes);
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

                result.Status = createIfNotExists || exists.Value;
                result.Message = $"O diretório {(createIfNotExists && !exists.Value ? "especificado foi criado" : exists.Value ? "existe" : "não existe")}";
            }
            catch (Exception ex)
            {

                result.Message = !exists.HasValue ? "Não foi possível checar o diretório, " + ex.Message : "Não foi possível criar o repositório, " + ex.Message;
            }
            return result;
        }

        public static void DeleteFile(string directoryPath, string fileNamePattern)
        {
            string[] files = Directory.GetFiles(directoryPath, fileNamePattern, SearchOption.TopDirectoryOnly);
            foreach (var file in files)
            {
                File.Delete(file);
            }
        }
    }
}
