/*
 * Exposes two integration endpoints that a caller identifies with a company code, CNPJ and token:
 * one checks whether a product code exists, and the other stores an uploaded base64 image for a
 * product. After checking their parameters, both put the company's connection string into the
 * session entry v_connectionstring, load system configuration and check the token against the CNPJ
 * through Methods.ValidaTokenCNPJ before touching products or files. ConsultarProduto reports
 * every outcome inside a ClasseRetorno. CargaImagem answers missing parameters and a failed token
 * check with 400, and other failures with 200 and a pipe-separated text. When an image is saved
 * under a product-and-slot name, SalvaImagem records it in one of ten image slots on the product,
 * and VerificarCaminho keeps each written file inside the company's folder.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using WebApi.Helpers;
using WebApi.Models;
using lormero.Paginas.Externo;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using System.IO;

namespace WebApi.Controllers
{
    public class integracaoArquivoController : ApiController
    {
        /// <summary>
        /// CargaImagem replaces this with a fresh instance before calling ExisteArquivo;
        /// ConsultarProduto and SalvaImagem create their own local instances instead.
        /// </summary>
        lormero.Negocio.clsECommerce objEcommerce = new lormero.Negocio.clsECommerce();
        /// <summary>
        /// Writes the service log entries used by both endpoints and by SalvaImagem.
        /// </summary>
        lormeRoIntegracaoSystax objLog = new lormeRoIntegracaoSystax();

        /// <summary>
        /// Answers a GET with a ClasseRetorno in which CodigoRetorno 1 means the product was found
        /// and 0 covers every failure, so the HTTP status itself does not signal the outcome.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetorno ConsultarProduto(string CNPJ, string token, int codigoEmpresa, string nr_codigo_produto)
        {
            ClasseRetorno result = new ClasseRetorno();
            result.ValorRetornoComplementar = string.Empty;

            #region TESTA PARAMETROS
            // Parameters are checked in the order token, CNPJ, company code, product code, and
            // only the first missing one is reported.
            if (string.IsNullOrEmpty(token))
            {
                result.CodigoRetorno = 0;
                result.MensagemRetorno = "Token não informado";
                result.ValorRetorno = string.Empty;
                result.ValorRetornoComplementar = string.Empty;
                return result;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                result.CodigoRetorno = 0;
                result.MensagemRetorno = "CNPJ não informado";
                result.ValorRetorno = string.Empty;
                result.ValorRetornoComplementar = string.Empty;
                return result;
            }

            // A missing company code is recognised only by Int32.MinValue; zero or any other value
            // passes this check.
            if (codigoEmpresa == Int32.MinValue)
            {
                result.CodigoRetorno = 0;
                result.MensagemRetorno = "Código da Empresa não informado";
                result.ValorRetorno = string.Empty;
                result.ValorRetornoComplementar = string.Empty;
                return result;
            }

            if (string.IsNullOrEmpty(nr_codigo_produto))
            {
                result.CodigoRetorno = 0;
                result.MensagemRetorno = "nr_codigo_produto não informado";
                result.ValorRetorno = string.Empty;
                result.ValorRetornoComplementar = string.Empty;
                return result;
            }
            #endregion


            #region Procura BANCO
            lormero.Negocio.Segmento.Terceirista.clsProduto _clsProduto;
            DataSet dsProduto;

            try
            {
                lormero.Negocio.clsECommerce ecommerce = new lormero.Negocio.clsECommerce();
                // The company row supplies ds_banco. An empty table is turned into an exception so
                // that the same catch logs it and returns its message.
                DataTable dtEmpresa = ecommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtEmpresa.Rows.Count == 0)
                    throw new Exception("Não existe empresa para o código");

                // The connection string goes into the session entry v_connectionstring ahead of
                // the configuration load and product search that follow; CargaImagem and
                // SalvaImagem fill the same entry.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
            }
            catch (Exception er)
            {
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 2, DateTime.Now, "Consulta de Produto.", string.Empty, string.Empty, er.Message, "Produto: " + nr_codigo_produto.ToString());

                result.CodigoRetorno = 0;
                result.MensagemRetorno = er.Message;
                result.ValorRetorno = string.Empty;
                result.ValorRetornoComplementar = string.Empty;

                return result;
            }

            lormero.Negocio.clsConfiguracaoSistema configSistema = new lormero.Negocio.clsConfiguracaoSistema();
            configSistema.Carregar();

            // The token check needs the loaded configuration, so it can only run after the company
            // lookup and Carregar. A failure is logged and reported with code 0.
            if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
            {
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 1, DateTime.Now, "Consulta de Produto.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", "Produto: " + nr_codigo_produto.ToString());

                result.CodigoRetorno = 0;
                result.MensagemRetorno = "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.";
                result.ValorRetorno = string.Empty;
                result.ValorRetornoComplementar = string.Empty;

                return result;
            }

            _clsProduto = new lormero.Negocio.Segmento.Terceirista.clsProduto();

            // Only the product code and the two boolean arguments carry concrete values here;
            // every other filter is passed as an empty string or a MinValue, which is the same
            // call SalvaImagem makes.
            dsProduto = _clsProduto.Pesquisar(nr_codigo_produto, string.Empty, string.Empty, decimal.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, true, int.MinValue, false, int.MinValue, int.MinValue, string.Empty);

            // Presence is judged only from the row count of the first table. ValorRetorno carries
            // a status text such as 404 - Not Found, while the response itself is still a normal
            // reply.
            if (dsProduto.Tables[0].Rows.Count > 0)
            {
                result.CodigoRetorno = 1;
                result.MensagemRetorno = "Produto Encontrado com sucesso";
                result.ValorRetorno = "200 - OK";
            }
            else
            {
                result.CodigoRetorno = 0;
                result.MensagemRetorno = "Produto não foi encontrado ";
                result.ValorRetorno = "404 - Not Found";
            }

            return result;
            #endregion
       }

        /// <summary>
        /// empresa carries the image as base64 text and also becomes the file name when
        /// ExisteArquivo returns no row. count selects the product image slot, from 1 to 10, when
        /// SalvaImagem is reached.
        /// </summary>
        public async Task<HttpResponseMessage> CargaImagem(string CNPJ, string token, int codigoEmpresa, string nr_codigo_produto, int count, string empresa)
        {
            string arquivo = string.Empty;
            Int32 idx = 1;
            HttpResponseMessage result;

            // Files go under an Arquivo folder of the site root, in a subfolder named after the
            // company code; for example, company 15 writes into Arquivo/15/.
            string path = HttpContext.Current.Server.MapPath("~/") + "/Arquivo/";
            #region TESTA PARAMETROS
            if (string.IsNullOrEmpty(token))
            {
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 2, DateTime.Now, "Token não informado.", string.Empty, string.Empty, "Erro no token.", "Arquivo: " + arquivo.ToString());
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Token não informado");
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 2, DateTime.Now, "CNPJ não informado.", string.Empty, string.Empty, "Erro no CNPJ.", "Arquivo: " + arquivo.ToString());
                return Request.CreateResponse(HttpStatusCode.BadRequest, "CNPJ não informado");
            }

            if (string.IsNullOrEmpty(codigoEmpresa.ToString()))
            {
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 2, DateTime.Now, "Código da Empresa não informado.", string.Empty, string.Empty, "Erro no Código da Empresa.", "Arquivo: " + arquivo.ToString());
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Código da Empresa não informado");
            }

            if (string.IsNullOrEmpty(nr_codigo_produto))
            {
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 2, DateTime.Now, "nr_codigo_produto não informado.", string.Empty, string.Empty, "Erro no nr_codigo_produto.", "Arquivo: " + arquivo.ToString());
                return Request.CreateResponse(HttpStatusCode.BadRequest, "nr_codigo_produto não informado");
            }
            #endregion

            try
            {
                // Unlike ConsultarProduto, this endpoint takes the connection string from
                // Methods.GetConnectionStringEmpresa. Any exception from it lands in the catch
                // below and becomes a 200 error reply.
                HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(codigoEmpresa);
                lormero.Negocio.clsConfiguracaoSistema configSistema = new lormero.Negocio.clsConfiguracaoSistema();
                configSistema.Carregar();

                if (!Methods.ValidaTokenCNPJ(token, CNPJ, configSistema))
                {
                    objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 2, DateTime.Now, "Token ou CNPJ inválidos.", string.Empty, string.Empty, "Conjunto de informações – Código da empresa / Token / CNPJ inválidos", "Arquivo: " + arquivo.ToString());
                    return Request.CreateResponse(HttpStatusCode.BadRequest, "Falha na validação das informações, verifique o CNPJ e/ou o TOKEN informados.");
                }

                byte[] bytesArquivo;
                lormero.Negocio.clsArquivo _clsArquivo = new lormero.Negocio.clsArquivo();
                // Convert.FromBase64String throws FormatException on text that is not valid
                // base64, and the outer catch reports that as an upload error.
                var bytesImagem = Convert.FromBase64String(empresa);
                bytesArquivo = Convert.FromBase64String(empresa);

                if (bytesImagem.Length == bytesArquivo.Length)
                {
                    _clsArquivo.CodigoCliente = codigoEmpresa;
                    // Tamanho records the decoded byte count, not the length of the base64 text.
                    _clsArquivo.Tamanho = Convert.ToInt64(bytesArquivo.Length, System.Globalization.CultureInfo.CurrentCulture);
                    _clsArquivo.FTPBanco = new lormero.Negocio.clsConfiguracaoAmbiente().FTPBanco;

                    string md5 = _clsArquivo.GerarMD5;

                    this.objEcommerce = new lormero.Negocio.clsECommerce();
                    // With no row, the image is saved under the base64 text as its name and no
                    // product record is touched. With rows, it is saved under the product code and
                    // slot and then recorded by SalvaImagem.
                    DataTable dtArquivo = this.objEcommerce.ExisteArquivo(codigoEmpresa, 2, 1, string.Empty);

                    if (dtArquivo.Rows.Count == 0)
                    {
                        Directory.CreateDirectory(path + codigoEmpresa.ToString() + "/");
                        string filePath = path + codigoEmpresa.ToString() + "/" + empresa + ".png";

                        // Finds a free name by appending a counter: if X.png exists, X-1.png is
                        // tried, then X-2.png, and so on until a name is missing.
                        while (true)
                        {
                            FileInfo infoArquivo = new FileInfo(filePath);
                            if ((infoArquivo.Exists))
                            {
                                filePath = path + codigoEmpresa.ToString() + "/" + empresa + "-" + idx.ToString() + ".png";
                                idx = idx + 1;
                            }
                            else
                            {
                                break;
                            }
                        }

                        // Throws when the chosen name resolves outside the company folder, before
                        // anything is written; the catch then returns the upload error reply.
                        VerificarCaminho(path + codigoEmpresa.ToString() + "/", filePath);

                        // FileMode.CreateNew throws if the file exists by the time it is opened,
                        // so an existing file is never overwritten.
                        using (FileStream fileStream = new FileStream(filePath, FileMode.CreateNew))
                        using (BinaryWriter BWriter = new BinaryWriter(fileStream))
                        {
                            BWriter.Write(bytesImagem);
                        }

                        result = Request.CreateResponse(HttpStatusCode.OK, string.Format("Arquivo|Salvo com sucesso!|N/A"));
                        objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 0, DateTime.Now, "Upload para Produto.", string.Empty, result.ToString(), "Tipo: ERP | Tipo de Imagem: Produto | Arquivo: " + arquivo.ToString());
                    }
                    else
                    {
                        Directory.CreateDirectory(path + codigoEmpresa.ToString() + "/");

                        // Example: product 123 with count 2 gives 123-2.png, then 123-2-1.png and
                        // 123-2-2.png if those names are taken.
                        String nomeArquivo = nr_codigo_produto + "-" + count.ToString() + ".png";

                        string filePath = path + codigoEmpresa.ToString() + "/" + nomeArquivo;

                        while (true)
                        {
                            FileInfo infoArquivo = new FileInfo(filePath);
                            if ((infoArquivo.Exists))
                            {
                                filePath = path + codigoEmpresa.ToString() + "/" + nr_codigo_produto + "-" + count.ToString() + "-" + idx.ToString() + ".png";
                                idx = idx + 1;
                            }
                            else
                            {
                                break;
                            }
                        }

                        VerificarCaminho(path + codigoEmpresa.ToString() + "/", filePath);

                        using (FileStream fileStream = new FileStream(filePath, FileMode.CreateNew))
                        using (BinaryWriter BWriter = new BinaryWriter(fileStream))
                        {
                            BWriter.Write(bytesImagem);
                        }

                        // The success reply is built before SalvaImagem runs. If SalvaImagem
                        // throws, the catch replaces this reply with the error reply, while the
                        // file stays on disk.
                        result = Request.CreateResponse(HttpStatusCode.OK, string.Format("Arquivo|Salvo com sucesso!|N/A"));

                        // Only the file name, not the folder, is stored in the product's image
                        // slot.
                        SalvaImagem(codigoEmpresa, nr_codigo_produto, Path.GetFileName(filePath), count);

                        objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 0, DateTime.Now, "Upload para Produto.", string.Empty, result.ToString(), "Tipo: ERP | Tipo de Imagem: Produto | Arquivo: " + nomeArquivo + arquivo.ToString());
                    }
                }
                else
                {
                    objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 1, DateTime.Now, "Arquivo Divergente.", string.Empty, string.Empty, string.Empty, "Arquivo: " + empresa + ".png ");
                    result = Request.CreateResponse(HttpStatusCode.OK, string.Format("Arquivo|Arquivo Divergente|N/A"));
                }
            }
            catch (Exception error)
            {
                // Every exception inside the try, including those from VerificarCaminho and
                // SalvaImagem, is logged and answered with HTTP 200 and the text Arquivo|Erro ao
                // executar o upload|N/A.
                objLog.RegistroLogServico(string.Empty, codigoEmpresa, "INTEGRACAO UPLOAD ARQUIVOS", 1, DateTime.Now, "Erro ao executar upload.", string.Empty, string.Empty, error.Message, "Arquivo: " + arquivo.ToString());
                result = Request.CreateResponse(HttpStatusCode.OK, string.Format("Arquivo|Erro ao executar o upload|N/A"));
            }
            return result;
        }

        /// <summary>
        /// Records arquivo in slot count of the product's ten image names and keeps the names
        /// already stored in the other slots, then saves them with AlterarImagem. Every failure is
        /// raised as an exception for CargaImagem to report.
        /// </summary>
        private void SalvaImagem(int codigoEmpresa, string nr_codigo_produto, string arquivo, int count)
        {
            #region Procura BANCO
            lormero.Negocio.Segmento.Terceirista.clsProduto _clsProduto;
            DataSet dsProduto;

            try
            {
                lormero.Negocio.clsECommerce ecommerce = new lormero.Negocio.clsECommerce();
                // The connection string is looked up again here, so from this point the session
                // entry holds ds_banco rather than the value GetConnectionStringEmpresa supplied.
                DataTable dtEmpresa = ecommerce.PesquisarStringConexao(codigoEmpresa);

                if (dtEmpresa.Rows.Count == 0)
                    throw new Exception("Não existe empresa para o código");

                System.Web.HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
            }
            catch (Exception er)
            {
                objLog.RegistroLogServico("INTEGRACAO UPLOAD ARQUIVOS", codigoEmpresa, "Carga de Imagem", 2, DateTime.Now, "Erro consulta ao banco.", string.Empty, string.Empty, er.Message, "Arquivo: " + arquivo.ToString());
                // The original exception is only logged; the caller sees a new exception with a
                // fixed message.
                throw new Exception("Erro a Procurar a Empresa");
            }

            _clsProduto = new lormero.Negocio.Segmento.Terceirista.clsProduto();

            dsProduto = _clsProduto.Pesquisar(nr_codigo_produto, string.Empty, string.Empty, decimal.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, true, int.MinValue, false, int.MinValue, int.MinValue, string.Empty);

            if (dsProduto.Tables[0].Rows.Count > 0)
            {
                lormero.Negocio.clsAtributoEcommerce _clsAtributoEcommerce = new lormero.Negocio.clsAtributoEcommerce();

                // The stored names are read from the first row. With no row, Rows[0] throws and
                // CargaImagem reports an upload error.
                DataTable dtImagens = _clsAtributoEcommerce.SelecionaImagemProduto(Convert.ToString(nr_codigo_produto));

                // Index 0 holds ds_caminho_arquivo and index i-1 holds ds_caminho_arquivoi, so
                // ds_caminho_arquivo3 goes to index 2. Absent columns and empty values leave a
                // slot null.
                var caminhosImagens = new string[10];

                caminhosImagens[0] = dtImagens.Rows[0]["ds_caminho_arquivo"].ToString();

                for (int i = 2; i <= 10; i++)
                {
                    var campoCaminho = "ds_caminho_arquivo" + i.ToString();

                    if (dtImagens.Columns.Contains(campoCaminho))
                    {
                        if (dtImagens.Rows[0][campoCaminho].ToString() != string.Empty)
                        {
                            caminhosImagens[i - 1] = dtImagens.Rows[0][campoCaminho].ToString();
                        }
                    }
                }

                // count picks the slot: count 3 overwrites index 2, the third image. A count below
                // 1 or above 10 makes this index throw.
                caminhosImagens[count - 1] = arquivo.ToString();

                _clsProduto.NumeroCodigoProduto = nr_codigo_produto;
                // cd_produto is taken from the first product row found by the search above.
                _clsProduto.CodigoProduto = Convert.ToInt32(dsProduto.Tables[0].Rows[0]["cd_produto"], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem1 = Convert.ToString(caminhosImagens[0], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem2 = Convert.ToString(caminhosImagens[1], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem3 = Convert.ToString(caminhosImagens[2], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem4 = Convert.ToString(caminhosImagens[3], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem5 = Convert.ToString(caminhosImagens[4], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem6 = Convert.ToString(caminhosImagens[5], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem7 = Convert.ToString(caminhosImagens[6], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem8 = Convert.ToString(caminhosImagens[7], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem9 = Convert.ToString(caminhosImagens[8], System.Globalization.CultureInfo.CurrentCulture);
                _clsProduto.NomeArquivoImagem10 = Convert.ToString(caminhosImagens[9], System.Globalization.CultureInfo.CurrentCulture);

                // A failed save is logged with its real message and rethrown with a fixed one.
                try
                {
                    _clsProduto.AlterarImagem(1);
                }
                catch (Exception ex)
                {
                    objLog.RegistroLogServico("INTEGRACAO UPLOAD ARQUIVOS", codigoEmpresa, "Carga de Imagem", 2, DateTime.Now, "Salvar Arquivo Banco.", string.Empty, string.Empty, ex.Message, "Arquivo: " + arquivo.ToString());
                    throw new Exception("Erro ao Salvar o arquivo.");
                }
            }
            else
            {
                // A product code with no rows ends here with an exception, which CargaImagem turns
                // into its upload error reply.
                throw new Exception("Senha contem menos de 4 caracteres");
            }
            #endregion
        }

        /// <summary>
        /// Resolves both paths to full form and requires the file path to begin with the folder
        /// path plus a trailing separator, compared without case. For example, with folder
        /// Arquivo/15, a name such as ../x.png resolves into Arquivo itself and is rejected. The
        /// added separator stops a sibling folder such as 150 from passing as 15.
        /// </summary>
        private static void VerificarCaminho(string pasta, string filePath)
        {
            string pastaCompleta = Path.GetFullPath(pasta);
            if (!pastaCompleta.EndsWith(Path.DirectorySeparatorChar.ToString()))
                pastaCompleta += Path.DirectorySeparatorChar;

            string arquivoCompleto = Path.GetFullPath(filePath);
            if (!arquivoCompleto.StartsWith(pastaCompleta, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Nome de arquivo inválido");
        }

        /// <summary>
        /// Replaces accented vowels and ç with plain letters, removes tabs and newlines, turns the
        /// degree and ordinal signs into colons, deletes the listed ampersand sequences, and turns
        /// acute accents and single quotes into spaces.
        /// </summary>
        private string RetiraEspeciais(string Campo)
        {
            Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
            Campo = Campo.Replace("Ã", "A").Replace("ã", "a")
            .Replace("Â", "A").Replace("â", "a")
            .Replace("Á", "A").Replace("á", "a")
            .Replace("À", "A").Replace("à", "a")
            .Replace("Ä", "A").Replace("ä", "a");
            Campo = Campo.Replace("Ê", "E").Replace("ê", "e")
            .Replace("É", "E").Replace("é", "e")
            .Replace("È", "E").Replace("è", "e")
            .Replace("Ë", "E").Replace("ë", "e");
            Campo = Campo.Replace("Î", "I").Replace("î", "i")
            .Replace("Í", "I").Replace("í", "i")
            .Replace("Ì", "I").Replace("ì", "i")
            .Replace("Ï", "I").Replace("ï", "i");
            Campo = Campo.Replace("Õ", "O").Replace("õ", "o")
            .Replace("Ô", "O").Replace("ô", "o")
            .Replace("Ó", "O").Replace("ó", "o")
            .Replace("Ò", "O").Replace("ò", "o")
            .Replace("Ö", "O").Replace("ö", "o");
            Campo = Campo.Replace("Û", "U").Replace("û", "u")
            .Replace("Ú", "U").Replace("ú", "u")
            .Replace("Ù", "U").Replace("ù", "u")
            .Replace("Ü", "U").Replace("ü", "u");
            Campo = Campo.Replace("\t", "").Replace("\n", "");
            Campo = Campo.Replace("°", ":");
            Campo = Campo.Replace("º", ":");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;&amp;", "");

            // Because the doubled forms are replaced first, two marks in a row become one space,
            // not two.
            Campo = Campo.Replace("´´", " ").Replace("´", " ");
            Campo = Campo.Replace("''", " ").Replace("'", " ");

            return Campo;
        }
    }
}
