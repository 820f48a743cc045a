using egestao.Negocio;
using egestao.Negocio.eGestaoLog;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using WebApi.Models;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Tipos;

namespace WebApi.Helpers
{
    public static class Methods
    {
        /// <summary>
        /// String de conexão (ds_banco) da empresa no banco administrativo
        /// </summary>
        public static string GetConnectionStringEmpresa(int cdEmpresa)
        {
            DataTable dt = new clsECommerce().PesquisarStringConexao(cdEmpresa);
            if (dt.Rows.Count == 0)
                throw new Exception("Não existe empresa para o código");
            return Convert.ToString(dt.Rows[0]["ds_banco"]);
        }

        /// <summary>
        /// A condição de faturamento padrão da empresa
        /// </summary>
        public static CondicaoFaturamentoModel BuscarCondicaoFaturamentoPadrao(int cdEmpresa)
        {
            return Padrao<CondicaoFaturamentoModel>(cdEmpresa, clsDominioBase.Tipodominio.CondicaoFaturamento);
        }

        /// <summary>
        /// O país padrão da empresa
        /// </summary>
        public static PaisModel BuscarPaisPadrao(int cdEmpresa)
        {
            return Padrao<PaisModel>(cdEmpresa, clsDominioBase.Tipodominio.tbPais);
        }

        private static T Padrao<T>(int cdEmpresa, clsDominioBase.Tipodominio tipo) where T : new()
        {
            System.Web.HttpContext.Current.Session["v_connectionstring"] = GetConnectionStringEmpresa(cdEmpresa);
            return new clsDominioBase(tipo).PesquisarPadrao().Tables[0].DataTableToSingleObject<T>(false) ?? new T();
        }

        /// <summary>
        /// Confere o token de integração e o CNPJ (só os dígitos) com os da configuração da empresa
        /// </summary>
        public static bool ValidaTokenCNPJ(string token, string cnpj, clsConfiguracaoSistema configuracao)
        {
            string Digitos(string valor) => new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());
            return !string.IsNullOrEmpty(token) && configuracao.TokenIntegracaoAPIeGestao == token && Digitos(configuracao.NumeroCnpj) == Digitos(cnpj);
        }

        /// <summary>
        /// Registra no banco administrativo a falha ocorrida em um serviço
        /// </summary>
        public static void RegistraExecption(string servico, string mensagem, string metodo, Exception ex, int? cdEmpresa = null, string usuario = null)
        {
            try
            {
                new eGestaoIntegracaoSystax().RegistroLogErro(servico, mensagem, metodo, ex?.ToString(), cdEmpresa, usuario);
            }
            catch (Exception)
            {
                // o registro da falha não pode esconder a falha original
            }
        }

        /// <summary>
        /// Insere uma nova entrada no log do serviço
        /// </summary>
        public static Response LogServico(Log log)
        {
            Response response = new Response();
            try
            {
                new eGestaoIntegracaoSystax().RegistroLogServico(log.Token, log.CdEmpresaAdmin, log.NomeServico, log.Tipo, log.DataOcorrencia,
                    log.TituloLog, log.CodigoRetorno, log.DescricaoRetorno, log.DescricaoDetalhada, log.CodigoItem);
                response.Status = true;
                response.Message = "Log registrado com sucesso";
            }
            catch (Exception ex)
            {
                response.Message = $"Erro ao registrar o log - {ex.Message}";
            }
            return response;
        }

        /// <summary>
        /// Converte as linhas da tabela em objetos, preenchendo cada campo do modelo com a coluna de
        /// mesmo nome; com preencherObjetos, os objetos aninhados do modelo também são preenchidos pela linha
        /// </summary>
        public static List<T> DataTableToList<T>(this DataTable dt, bool preencherObjetos) where T : new()
        {
            var colunas = Colunas(dt);
            return dt.AsEnumerable().Select(row => Preencher(new T(), row, colunas, preencherObjetos ? 1 : 0)).ToList();
        }

        /// <summary>
        /// Como DataTableToList, mas os objetos aninhados são preenchidos em todos os níveis
        /// </summary>
        public static List<T> DataTableToListRecursive<T>(this DataTable dt, bool preencherObjetos) where T : new()
        {
            var colunas = Colunas(dt);
            return dt.AsEnumerable().Select(row => Preencher(new T(), row, colunas, preencherObjetos ? int.MaxValue : 0)).ToList();
        }

        /// <summary>
        /// O objeto da primeira linha da tabela, ou nulo quando ela está vazia
        /// </summary>
        public static T DataTableToSingleObject<T>(this DataTable dt, bool preencherObjetos) where T : new()
        {
            return dt.Rows.Count == 0 ? default(T) : Preencher(new T(), dt.Rows[0], Colunas(dt), preencherObjetos ? 1 : 0);
        }

        /// <summary>
        /// Preenche o objeto com a linha; colunas são os nomes das colunas da linha em minúsculas
        /// </summary>
        public static T DataRowToObject<T>(T objeto, DataRow row, List<string> colunas, bool preencherObjetos)
        {
            return Preencher(objeto, row, colunas, preencherObjetos ? 1 : 0);
        }

        private static List<string> Colunas(DataTable dt)
        {
            return dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToLower()).ToList();
        }

        private static T Preencher<T>(T objeto, DataRow row, List<string> colunas, int niveis)
        {
            Preencher((object)objeto, row, colunas, niveis);
            return objeto;
        }

        // devolve se alguma coluna não nula foi atribuída ao objeto
        private static bool Preencher(object objeto, DataRow row, List<string> colunas, int niveis)
        {
            bool preenchido = false;
            for (Type tipo = objeto.GetType(); tipo != null && tipo != typeof(object); tipo = tipo.BaseType)
            {
                foreach (FieldInfo campo in tipo.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // propriedade automática: o campo de apoio é <Nome>k__BackingField
                    string nome = campo.Name.StartsWith("<") ? campo.Name.Substring(1, campo.Name.IndexOf('>') - 1) : campo.Name;
                    int indice = colunas.IndexOf(nome.ToLower());
                    if (indice >= 0)
                    {
                        object valor = row[indice];
                        if (valor != DBNull.Value)
                        {
                            campo.SetValue(objeto, Converter(valor, campo.FieldType));
                            preenchido = true;
                        }
                    }
                    else if (niveis > 0 && campo.FieldType.IsGenericType && campo.FieldType.GetGenericTypeDefinition() == typeof(List<>) && campo.GetValue(objeto) == null)
                    {
                        // as listas do objeto nascem vazias, para quem lê a tabela acrescentar os itens
                        campo.SetValue(objeto, Activator.CreateInstance(campo.FieldType));
                    }
                    else if (niveis > 0 && EhModelo(campo.FieldType))
                    {
                        object aninhado = Activator.CreateInstance(campo.FieldType);
                        if (Preencher(aninhado, row, colunas, niveis - 1))
                        {
                            campo.SetValue(objeto, aninhado);
                            preenchido = true;
                        }
                    }
                }
            }
            return preenchido;
        }

        private static bool EhModelo(Type tipo)
        {
            return tipo.IsClass && tipo != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(tipo)
                && tipo.GetConstructor(Type.EmptyTypes) != null && !tipo.Namespace.StartsWith("System");
        }

        private static object Converter(object valor, Type tipo)
        {
            Type destino = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (destino.IsInstanceOfType(valor))
                return valor;
            if (destino.IsEnum)
                return valor is string texto ? Enum.Parse(destino, texto, true) : Enum.ToObject(destino, Convert.ToInt64(valor));
            if (destino == typeof(bool))
                return valor is string b ? b == "1" || bool.Parse(b) : Convert.ToBoolean(valor);
            return Convert.ChangeType(valor, destino, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Envia o corpo como JSON com a autorização informada; devolve a resposta mesmo quando o status não é de sucesso
        /// </summary>
        public static HttpWebResponse SendHttpRequest(string url, string method, object body, string token, string tipoAutorizacao)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.ContentType = "application/json";
            if (!string.IsNullOrEmpty(token))
                request.Headers[HttpRequestHeader.Authorization] = $"{tipoAutorizacao} {token}";

            byte[] conteudo = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            using (Stream stream = request.GetRequestStream())
                stream.Write(conteudo, 0, conteudo.Length);

            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                return (HttpWebResponse)ex.Response;
            }
        }

        /// <summary>
        /// Faz a requisição HTTP e desserializa a resposta JSON quando o status é OK
        /// </summary>
        public static RespostaHttp<T> SendHttpRequest<T>(string url, string method)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)ex.Response;
            }

            using (response)
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string corpo = reader.ReadToEnd();
                return new RespostaHttp<T>
                {
                    ResponseCode = response.StatusCode,
                    DeserializedClass = response.StatusCode == HttpStatusCode.OK ? JsonConvert.DeserializeObject<T>(corpo) : default(T)
                };
            }
        }
    }

    public class RespostaHttp<T>
    {
        public HttpStatusCode ResponseCode { get; set; }
        public T DeserializedClass { get; set; }
    }
}
