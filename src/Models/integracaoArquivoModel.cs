/*
 * Holds a file-integration result: the shared status code, message and two values, plus a product
 * code and a file path. Each is a plain get/set over a field.
 */
using System.Web;

namespace WebApi.Models
{
    public class integracaoArquivoModel
    {
        private short codigoRetorno;
        private string mensagemRetorno;
        private string valorRetorno;
        private string ValorRetorno2;
        private string nr_codigo_produto;
        private string caminho_arquivo;

        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }
        public string ValorRetorno { get => valorRetorno; set => valorRetorno = value; }
        public string ValorRetornoComplementar { get => ValorRetorno2; set => ValorRetorno2 = value; }
        public string Nr_Codigo_Produto { get => nr_codigo_produto; set => nr_codigo_produto = value; }
        /// <summary>
        /// URLImagem exposes the field caminho_arquivo, so search for both names when tracing where
        /// it is set.
        /// </summary>
        public string URLImagem { get => caminho_arquivo; set => caminho_arquivo = value; }
    }
}
