/*
 * Holds one attachment record as a mutable data object: an integer identifier, a path string and a
 * name string. Callers fill it either through the three-argument constructor or through the
 * property setters after the empty constructor.
 */
namespace WebApi.Models
{
    public class AnexoModel
    {
        private int v_cd_identificador;
        private string v_caminho;

        /// <summary>
        /// Arguments go in the order identifier, path, name. Path and name are both strings, so
        /// passing them swapped still compiles.
        /// </summary>
        public AnexoModel(int identificador, string caminho, string nome)
        {
            this.v_cd_identificador = identificador;
            this.v_caminho = caminho;
            this.v_nome = nome;
        }

        private string v_nome;

        public AnexoModel()
        {
        }

        public int Codigo_Identificador_lancamento
        {
            get
            {
                return v_cd_identificador;
            }

            set
            {
                v_cd_identificador = value;
            }
        }

        public string CaminhoArquivo
        {
            get
            {
                return v_caminho;
            }

            set
            {
                v_caminho = value;
            }
        }

        public string Nome
        {
            get
            {
                return v_nome;
            }

            set
            {
                v_nome = value;
            }
        }
    }
}
