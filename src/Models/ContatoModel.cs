/*
 * Holds one contact's name, CPF, CNPJ, e-mail, phone, DDD and DDI as plain mutable state, and each
 * property reads and writes its own private field with no check or conversion. Callers either fill
 * the text fields at once through the five-argument constructor or start empty and assign the
 * properties one by one.
 */
namespace WebApi.Models
{
    public class ContatoModel
    {
        private string nome;
        private string cpf;
        private string cnpj;
        private string email;
        private string telefone;
        private int ddd;
        private int ddi;

        /// <summary>
        /// Sets the five text fields directly. DDD and DDI are not parameters here, so they stay 0
        /// until their properties are assigned.
        /// </summary>
        public ContatoModel(string nome, string cpf, string cnpj, string email, string telefone)
        {
            this.nome = nome;
            this.cpf = cpf;
            this.cnpj = cnpj;
            this.telefone = telefone;
            this.email = email;
        }

        /// <summary>
        /// Leaves every string null and both numbers 0.
        /// </summary>
        public ContatoModel()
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
