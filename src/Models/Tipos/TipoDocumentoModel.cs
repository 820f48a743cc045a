/*
 * Pairs a nullable document-type code (CdTipoDocumento) with its description (TipoDocumento). Both
 * start null, and neither property checks or transforms what it stores.
 */
namespace WebApi.Models.Tipos
{
    public class TipoDocumentoModel
    {
        private int? cd_tipo_documento;
        private string ds_tipo_documento;

        public int? CdTipoDocumento
        {
            get
            {
                return this.cd_tipo_documento;
            }
            set
            {
                this.cd_tipo_documento = value;
            }
        }

        public string TipoDocumento
        {
            get
            {
                return ds_tipo_documento;
            }
            set
            {
                this.ds_tipo_documento = value;
            }
        }
    }
}
