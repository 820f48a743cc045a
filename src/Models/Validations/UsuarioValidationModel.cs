/*
 * Collects the login and password fields shared by the four validation subclasses: e-mail,
 * password, old password, company code, password reminder and temporary-password flag. Each
 * subclass adds only a MetadataType link. These properties carry no attributes themselves, so
 * which fields each operation requires is decided by the interface each subclass names.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Validations
{
    public class UsuarioValidationModel
    {
        private string _email;
        private string _senha;
        private string _senhaAntiga;
        /// <summary>
        /// Nullable, so a request without a company code leaves it null rather than 0.
        /// </summary>
        private int? _cdEmpresa;
        private string _lembreteSenha;
        /// <summary>
        /// A plain bool, so an omitted value reads false.
        /// </summary>
        private bool _senhaTemporaria;

        public string Email
        {
            get
            {
                return _email;
            }

            set
            {
                _email = value;
            }
        }

        public string Senha
        {
            get
            {
                return _senha;
            }

            set
            {
                _senha = value;
            }
        }

        public int? CdEmpresa
        {
            get
            {
                return _cdEmpresa;
            }

            set
            {
                _cdEmpresa = value;
            }
        }

        public string SenhaAntiga
        {
            get
            {
                return _senhaAntiga;
            }

            set
            {
                _senhaAntiga = value;
            }
        }

        public string LembreteSenha
        {
            get
            {
                return _lembreteSenha;
            }

            set
            {
                _lembreteSenha = value;
            }
        }

        public bool SenhaTemporaria
        {
            get
            {
                return _senhaTemporaria;
            }

            set
            {
                _senhaTemporaria = value;
            }
        }
    }
}
