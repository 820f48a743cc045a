/*
 * Pairs a UF enum value with a display name, each stored in its own field.
 */
namespace WebApi.Models.Endereco
{
    public class UFModel
    {
        public string NomeUF { get => _nomeUF; set => _nomeUF = value; }
        public UF ValorUF { get => _valorUF; set => _valorUF = value; }

        private string _nomeUF;
        private UF _valorUF;
    }
}
