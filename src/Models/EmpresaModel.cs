/*
 * Holds a company's identity as a mutable data object: an integer id, a taxpayer-number string and
 * a name. Callers set these through the three-argument constructor or through setters after the
 * empty one.
 */
using System.Web;

namespace WebApi.Models
{
    /// <summary>
    /// Same shape as NFSeModel.
    /// </summary>
    public class EmpresaModel
    {
        private int v_IDEmpresa;

        /// <summary>
        /// The fields declared below the constructor are still assigned here, because field order
        /// in C# does not affect a constructor. Arguments go in the order id, taxpayer number,
        /// name.
        /// </summary>
        public EmpresaModel(int idempresa, string cpfcnpjempresa, string nomeempresa)
        {
            v_IDEmpresa = idempresa;
            this.v_CPFCNPJEmpresa = cpfcnpjempresa;
            this.v_NomeEmpresa = nomeempresa;
        }

        private string v_CPFCNPJEmpresa;

        private string v_NomeEmpresa;

        public EmpresaModel()
        {
        }

        public int IDEmpresa
        {
            get
            {
                return v_IDEmpresa;
            }

            set
            {
                v_IDEmpresa = value;
            }
        }

        public string CPFCNPJEmpresa
        {
            get
            {
                return v_CPFCNPJEmpresa;
            }

            set
            {
                v_CPFCNPJEmpresa = value;
            }
        }

        public string NomeEmpresa
        {
            get
            {
                return v_NomeEmpresa;
            }

            set
            {
                v_NomeEmpresa = value;
            }
        }
    }
}
