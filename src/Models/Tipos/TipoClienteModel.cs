/*
 * Pairs a client-type code with its description, and only the code is marked as required.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Tipos
{
    public class TipoClienteModel
    {
        private int? cd_tipo_cliente;
        private string ds_tipo_cliente;

        /// <summary>
        /// Nullable so that an absent code stays null and fails [Required]. A plain int would
        /// default to 0 and always pass.
        /// </summary>
        [Required]
        public int? CdTipoCliente
        {
            get
            {
                return cd_tipo_cliente;
            }

            set
            {
                cd_tipo_cliente = value;
            }
        }

        public string TipoCliente
        {
            get
            {
                return ds_tipo_cliente;
            }

            set
            {
                ds_tipo_cliente = value;
            }
        }
    }
}
