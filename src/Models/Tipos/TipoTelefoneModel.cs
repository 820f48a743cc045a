/*
 * Pairs a phone-type code with its description through plain properties over the documented
 * fields.
 */
namespace WebApi.Models.Tipos
{
    public class TipoTelefoneModel
    {
        /// <summary>
        /// Código Tipo Telefone
        /// </summary>
        private int cd_tipo_telefone;
        /// <summary>
        /// Descrição do Tipo de telefone
        /// </summary>
        private string ds_tipo_telefone;

        /// <summary>
        /// This code is not nullable, unlike several other codes in these models, so a fresh
        /// instance reports 0 instead of null.
        /// </summary>
        public int CdTipoTelefone
        {
            get
            {
                return this.cd_tipo_telefone;
            }
            set
            {
                this.cd_tipo_telefone = value;
            }
        }

        public string TipoTelefone
        {
            get
            {
                return this.ds_tipo_telefone;
            }
            set
            {
                this.ds_tipo_telefone = value;
            }
        }
    }
}
