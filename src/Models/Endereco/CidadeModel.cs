/*
 * Holds a city as a numeric code and a name, each stored in its own field.
 */
namespace WebApi.Models.Endereco
{
    public class CidadeModel
    {
        public int CdCidade { get => cd_municipio; set => cd_municipio = value; }
        public string Cidade { get => ds_municipio; set => ds_municipio = value; }

        private int cd_municipio;
        private string ds_municipio;
    }
}
