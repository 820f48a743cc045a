/*
 * Holds a generic result: a short status code, a message and up to three string values. Each
 * property reads and writes its own private field with no checks, so unset values stay 0 or null.
 */
namespace WebApi.Models
{
    public class ClasseRetorno
    {
        private short codigoRetorno;
        private string mensagemRetorno;
        private string valorRetorno;
        private string ValorRetorno2;
        private string v_valor_complementar_2;

        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }
        public string ValorRetorno { get => valorRetorno; set => valorRetorno = value; }
        /// <summary>
        /// ValorRetornoComplementar is backed by the field ValorRetorno2, whose name does not match
        /// the property's.
        /// </summary>
        public string ValorRetornoComplementar { get => ValorRetorno2; set => ValorRetorno2 = value; }
        public string ValorRetornoComplementar2 { get => v_valor_complementar_2; set => v_valor_complementar_2 = value; }     
    }
}
