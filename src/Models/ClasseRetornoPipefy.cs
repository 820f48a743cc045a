/*
 * Holds a result with a status code, a message and two string values. Each is a plain get/set over
 * a private field, with the same names and types as the first four properties of ClasseRetorno.
 */
namespace WebApi.Models
{
    public class ClasseRetornoPipefy
    {
        private short codigoRetorno;
        private string mensagemRetorno;
        private string valorRetorno;
        private string ValorRetorno2;
       
        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }
        public string ValorRetorno { get => valorRetorno; set => valorRetorno = value; }
        public string ValorRetornoComplementar { get => ValorRetorno2; set => ValorRetorno2 = value; }
    }
}
