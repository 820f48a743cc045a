/*
 * Pairs an address-type code with its description through plain properties.
 */
namespace WebApi.Models.Tipos
{
    public class TipoEnderecoModel
    {
        /// <summary>
        /// A plain int, so an unset code reads 0 and cannot be told apart from an explicit 0.
        /// </summary>
        private int cd_tipo_endereco;
        private string ds_tipo_endereco;

        public int CdTipoEndereco
        {
            get
            {
                return this.cd_tipo_endereco;
            }
            set
            {
                this.cd_tipo_endereco = value;
            }
        }

        public string TipoEndereco
        {
            get
            {
                return this.ds_tipo_endereco;
            }
            set
            {
                this.ds_tipo_endereco = value;
            }
        }
    }
}
