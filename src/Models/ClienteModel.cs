/*
 * Holds a customer's identity, billing and delivery addresses, e-mails and contact list, plus a
 * status code and message. CarregarClasse builds it from a business-layer clsCliente. It copies
 * the code, name and CPF, then walks the customer's addresses, each address's people and each
 * person's phones, flattening that nesting into one model. CarregarClasse never fills CNPJ, state
 * registration or the delivery-address fields, so they stay null unless a caller sets them.
 */
using egestao.Negocio;
using System.Collections.Generic;
using System.Web;

namespace WebApi.Models
{
    public class ClienteModel
    {
        private int codigoCliente;
        private string nome;
        private string cpf;
        private string cnpj;
        private string cep;
        private string endereco;
        private string numeroEndereco;
        private string complemento;
        private string bairro;
        private string cidade;
        private string uf;
        private string cepEntrega;
        private string enderecoEntrega;
        private string numeroEnderecoEntrega;
        private string complementoEntrega;
        private string bairroEntrega;
        private string cidadeEntrega;
        private string ufEntrega;
        private string email;
        private string emailContato;
        private List<ContatoModel> dadosContato;
        private short codigoRetorno;
        private string mensagemRetorno;
        private string inscricao;


        /// <summary>
        /// Maps a clsCliente into a new model and always marks it with code 1 and a success
        /// message. A failure, such as a null objCliente, surfaces as an exception rather than as a
        /// return code.
        /// </summary>
        public static ClienteModel CarregarClasse(clsCliente objCliente)
        {
            ClienteModel _cliente = new ClienteModel();
            ContatoModel _contato;
            _cliente.codigoCliente = objCliente.Codigo;
            _cliente.Nome = objCliente.RazaoSocial;
            _cliente.Cpf = objCliente.CPF;
            // Each address overwrites the address fields, so with several addresses only the last
            // one's values remain. With no addresses, the address fields and DadosPessoa stay
            // null.
            foreach (clsEndereco _endereco in objCliente.Endereco)
            {
                _cliente.Bairro = _endereco.Bairro;
                _cliente.Cep = _endereco.CEP;
                _cliente.Cidade = _endereco.Cidade;
                _cliente.Complemento = _endereco.Complemento;
                _cliente.Endereco = _endereco.Endereco;
                _cliente.NumeroEndereco = _endereco.Numero;
                _cliente.Uf = _endereco.UF;
                // The contact list is created again for each address, so it ends with only the
                // last address's people. Example: address A with 2 people, then B with 1, leaves
                // DadosPessoa with one entry.
                _cliente.DadosPessoa = new List<ContatoModel>();
                foreach (clsPessoa _pessoa in _endereco.Pessoas)
                {
                    _contato = new ContatoModel();
                    _contato.Nome = _pessoa.Nome;
                    _contato.Cpf = _pessoa.CPF;
                    _contato.Email = _pessoa.email;
                    // Every contact gets an empty CNPJ rather than null.
                    _contato.Cnpj = string.Empty;

                    // Each phone overwrites the one before, so a contact keeps only its last phone
                    // and DDD. A person with no phones leaves both null.
                    foreach (clsTelefone _telefone in _pessoa.Telefones)
                    {
                        _contato.Telefone = _telefone.Telefone;
                        _contato.DDD = _telefone.DDD;
                    }

                    // Both e-mail fields take the current person's e-mail on each pass, so after
                    // the loops they hold the last person's e-mail from the last address.
                    _cliente.Email = _pessoa.email;
                    _cliente.EmailDeContato = _pessoa.email;
                    _cliente.DadosPessoa.Add(_contato);
                }
            }
            _cliente.CodigoRetorno = 1;
            _cliente.MensagemRetorno = "Requisição executada com sucesso";
            return _cliente;
        }

        public int CodigoCliente { get => codigoCliente; set => codigoCliente = value; }
        public string Nome { get => nome; set => nome = value; }
        public string Cpf { get => cpf; set => cpf = value; }
        public string CNPJ { get => cnpj; set => cnpj = value;  }
        public string InscricaoEstadual { get => inscricao; set => inscricao = value;  }
        public string Cep { get => cep; set => cep = value; }
        public string Endereco { get => endereco; set => endereco = value; }
        public string NumeroEndereco { get => numeroEndereco; set => numeroEndereco = value; }
        public string Complemento { get => complemento; set => complemento = value; }
        public string Bairro { get => bairro; set => bairro = value; }
        public string Cidade { get => cidade; set => cidade = value; }
        public string Uf { get => uf; set => uf = value; }
        public string CepEntrega { get => cepEntrega; set => cepEntrega = value; }
        public string EnderecoEntrega { get => enderecoEntrega; set => enderecoEntrega = value; }
        public string NumeroEnderecoEntrega { get => numeroEnderecoEntrega; set => numeroEnderecoEntrega = value; }
        public string ComplementoEntrega { get => complementoEntrega; set => complementoEntrega = value; }
        public string BairroEntrega { get => bairroEntrega; set => bairroEntrega = value; }
        public string CidadeEntrega { get => cidadeEntrega; set => cidadeEntrega = value; }
        public string UfEntrega { get => ufEntrega; set => ufEntrega = value; }
        public string Email { get => email; set => email = value; }
        public string EmailDeContato { get => emailContato; set => emailContato = value; }
        public List<ContatoModel> DadosPessoa { get => dadosContato; set => dadosContato = value; }
        public short CodigoRetorno { get => codigoRetorno; set => codigoRetorno = value; }
        public string MensagemRetorno { get => mensagemRetorno; set => mensagemRetorno = value; }
    }
}
