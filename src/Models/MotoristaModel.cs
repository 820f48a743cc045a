/*
 * Holds a driver's contact data as string properties: a name, an email, and two phone numbers each
 * split into an area code and a number. Because all are strings, leading zeros in the codes
 * survive, and nothing here validates or formats them.
 */
using System.Web;

namespace WebApi.Models
{
    public class MotoristaModel
    {
        private string ds_nome_motorista;
        private string ds_email;
        private string nr_ddd_1;
        private string nr_telefone_1;
        private string nr_ddd_2;
        private string nr_telefone_2;

        public string Motorista { get => ds_nome_motorista; set => ds_nome_motorista = value; }
        public string Email { get => ds_email; set => ds_email = value; }
        public string DDD1 { get => nr_ddd_1; set => nr_ddd_1 = value; }
        public string Telefone1 { get => nr_telefone_1; set => nr_telefone_1 = value; }
        public string DDD2 { get => nr_ddd_2; set => nr_ddd_2 = value; }
        public string Telefone2 { get => nr_telefone_2; set => nr_telefone_2 = value; }
    }
}
