/*
 * Holds the same status code, message and two result values as the other result classes, plus a
 * company's code, token and CNPJ. Every property is a plain get/set over its private field.
 */
namespace WebApi.Models
{
    public class ClasseRetornoEmpresa
    {
        private short codigoRetorno;
        private string mensagemRetorno;
        private string valorRetorno;
        private string ValorRetorno2;
        private int codigoempresa;
        private string tokenempresa;
        private string cnpjempresa;

        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }
        public string ValorRetorno { get => valorRetorno; set => valorRetorno = value; }
        public string ValorRetornoComplementar { get => ValorRetorno2; set => ValorRetorno2 = value; }
        /// <summary>
        /// An unset CodigoEmpresa reads as 0, so a zero here cannot be told apart from a code that
        /// was never filled.
        /// </summary>
        public int CodigoEmpresa { get => codigoempresa; set => codigoempresa = value; }
        public string TokenEmpresa { get => tokenempresa; set => tokenempresa = value; }
        public string CNPJEmpresa { get => cnpjempresa; set => cnpjempresa = value; }
    }
}
