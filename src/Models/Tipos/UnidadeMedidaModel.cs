/*
 * Pairs a unit-of-measure code with its description under the generic names Codigo and Descricao.
 * The code is a plain int and reads 0 until it is set.
 */
namespace WebApi.Models.Tipos
{
    public class UnidadeMedidaModel
    {
        private int cd_unidade_medida;
        private string ds_unidade_medida;

        public int Codigo
        {
            get
            {
                return this.cd_unidade_medida;
            }
            set
            {
                this.cd_unidade_medida = value;
            }
        }

        public string Descricao
        {
            get
            {
                return this.ds_unidade_medida;
            }
            set
            {
                this.ds_unidade_medida = value;
            }
        }
    }
}
