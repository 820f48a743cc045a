/*
 * Holds one person's identity and contact data plus a Cargo taken from the nested CargoPessoa
 * enum, and each property is a plain pass-through to its private field. It has the same contact
 * fields as ContatoModel and adds Cargo, but the two are separate types with no shared base.
 */
namespace WebApi.Models
{
    public class PessoasModel
    {
        /// <summary>
        /// The enum has no explicit values, so ResponsavelFinanceiro is 0 and ResponsavelLegal is
        /// 1. Reordering the members changes the numeric value each name stands for.
        /// </summary>
        public enum CargoPessoa
        {
            ResponsavelFinanceiro,
            ResponsavelLegal
        }

        private string nome;
        private string cpf;
        private string cnpj;
        /// <summary>
        /// An enum field defaults to its 0 member, so a person whose Cargo is never assigned reads
        /// as ResponsavelFinanceiro.
        /// </summary>
        private CargoPessoa cargo;
        private string email;
        private string telefone;
        private int ddd;
        private int ddi;

        /// <summary>
        /// Takes no cargo, DDD or DDI. Those keep their defaults (ResponsavelFinanceiro, 0 and 0)
        /// until they are set through the properties.
        /// </summary>
        public PessoasModel(string nome, string cpf, string cnpj, string email, string telefone)
        {
            this.nome = nome;
            this.cpf = cpf;
            this.cnpj = cnpj;
            this.telefone = telefone;
            this.email = email;
        }

        public PessoasModel()
        {

        }

        public string Nome
        {
            get
            {
                return nome;
            }

            set
            {
                nome = value;
            }
        }

        public string Cpf
        {
            get
            {
                return cpf;
            }

            set
            {
                cpf = value;
            }
        }

        public string Cnpj
        {
            get
            {
                return cnpj;
            }

            set
            {
                cnpj = value;
            }
        }

        public CargoPessoa Cargo
        {
            get
            {
                return cargo;
            }

            set
            {
                cargo = value;
            }
        }

        public string Telefone
        {
            get
            {
                return telefone;
            }

            set
            {
                telefone = value;
            }
        }

        public string Email
        {
            get
            {
                return email;
            }

            set
            {
                email = value;
            }
        }

        public int DDD
        {
            get
            {
                return ddd;
            }

            set
            {
                ddd = value;
            }
        }

        public int DDI
        {
            get
            {
                return ddi;
            }

            set
            {
                ddi = value;
            }
        }
    }
}
