/*
 * Data holder pairing a nullable bank code with its description, each exposed through a renamed
 * property.
 */
namespace WebApi.Models.Banco
{
    public class BancoModel
    {
        private int? cd_banco;
        private string ds_banco;

        public int? CdBanco { get => cd_banco; set => cd_banco = value; }
        public string Banco { get => ds_banco; set => ds_banco = value; }
    }
}
