/*
 * Describes a carrier through its identity and contact text, a CubagemModel, lists of PlacaModel
 * and MotoristaModel, and a Caminhao flag. The parameterless constructor leaves every member null
 * or false for callers that fill the properties themselves. The integer constructor loads a
 * clsTransportadora by code, copies its values in, and turns its two row tables into typed lists
 * through Methods.DataTableToList. The loaded object is local to that constructor, so later
 * changes to the stored carrier are not reflected until a new instance is built.
 */
using egestao.Negocio;
using System.Collections.Generic;
using WebApi.Helpers;

namespace WebApi.Models
{
    public class TransportadoraModel
    {
        private int? cd_transportadora;
        private string ds_razao_social_transportadora;
        private string ds_nome_fantasia_transportadora;
        private string nr_cnpj_transportadora;
        private string nr_cpf_transportadora;
        /// <summary>
        /// Holds a single phone string, which the loading constructor fills from Telefone1 only.
        /// </summary>
        private string telefones_transportadora;
        private string ds_nome_contato_transportadora;
        private CubagemModel cubagem;
        private List<PlacaModel> placas;
        private List<MotoristaModel> motoristas;
        private bool fg_caminhao;

        public int? CodigoTransportadora
        {
            get
            {
                return cd_transportadora;
            }

            set
            {
                cd_transportadora = value;
            }
        }

        public string RazaoSocial
        {
            get
            {
                return ds_razao_social_transportadora;
            }

            set
            {
                ds_razao_social_transportadora = value;
            }
        }

        public string NomeFantasia
        {
            get
            {
                return ds_nome_fantasia_transportadora;
            }

            set
            {
                ds_nome_fantasia_transportadora = value;
            }
        }

        public string CNPJ
        {
            get
            {
                return nr_cnpj_transportadora;
            }

            set
            {
                nr_cnpj_transportadora = value;
            }
        }

        public string CPF
        {
            get
            {
                return nr_cpf_transportadora;
            }

            set
            {
                nr_cpf_transportadora = value;
            }
        }

        public string Telefone
        {
            get
            {
                return telefones_transportadora;
            }

            set
            {
                telefones_transportadora = value;
            }
        }

        public string Contato
        {
            get
            {
                return ds_nome_contato_transportadora;
            }

            set
            {
                ds_nome_contato_transportadora = value;
            }
        }

        public CubagemModel Cubagem
        {
            get
            {
                return cubagem;
            }

            set
            {
                cubagem = value;
            }
        }

        public List<PlacaModel> Placas
        {
            get
            {
                return placas;
            }

            set
            {
                placas = value;
            }
        }

        public List<MotoristaModel> Motoristas
        {
            get
            {
                return motoristas;
            }

            set
            {
                motoristas = value;
            }
        }

        public bool Caminhao
        {
            get
            {
                return fg_caminhao;
            }

            set
            {
                fg_caminhao = value;
            }
        }

        /// <summary>
        /// Carregar must run before anything else because every copied value comes from the loaded
        /// object. The order of the later assignments among themselves does not matter.
        /// </summary>
        public TransportadoraModel(int codigoTransportadora)
        {
            clsTransportadora objTransportadora = new clsTransportadora();
            objTransportadora.Carregar(codigoTransportadora);

            nr_cnpj_transportadora = objTransportadora.CNPJ;
            nr_cpf_transportadora = objTransportadora.CPF;
            cd_transportadora = objTransportadora.Codigo;
            ds_razao_social_transportadora = objTransportadora.RazaoSocial;
            ds_nome_fantasia_transportadora = objTransportadora.NomeFantasia;
            telefones_transportadora = objTransportadora.Telefone1;
            ds_nome_contato_transportadora = objTransportadora.Contato;
            // Gathers the four size and load values into one CubagemModel, so Cubagem is non-null
            // after this constructor whatever values were loaded.
            cubagem = new CubagemModel() { Altura = objTransportadora.NumeroCubagemAltura, Largura = objTransportadora.NumeroCubagemLargura, Comprimento = objTransportadora.NumeroCubagemComprimento, CargaMaxima = objTransportadora.CargaMaxima };
            // Both lists start empty so they are never null after this constructor. A table with
            // no rows leaves its list empty instead of converting it.
            Placas = new List<PlacaModel>();
            Motoristas = new List<MotoristaModel>();
            if (objTransportadora.dtPlaca.Rows.Count > 0)
            {
                // Replaces the empty list with one typed item per row of dtPlaca. The second
                // argument is passed as true, and its meaning is defined by DataTableToList.
                Placas = Methods.DataTableToList<PlacaModel>(objTransportadora.dtPlaca, true);
            }

            if (objTransportadora.Motoristas.Rows.Count > 0)
            {
                // Runs the same conversion on the driver table, so a carrier with three driver
                // rows ends with three MotoristaModel entries.
                Motoristas = Methods.DataTableToList<MotoristaModel>(objTransportadora.Motoristas, true);
            }

            fg_caminhao = objTransportadora.Caminhao;
        }

        /// <summary>
        /// Leaves Cubagem, Placas and Motoristas null, unlike the loading constructor.
        /// </summary>
        public TransportadoraModel() { }
    }
}
