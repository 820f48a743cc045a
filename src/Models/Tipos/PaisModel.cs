/*
 * Pairs a nullable country code (CdPais) with the country name (Pais). Both start null and are
 * stored exactly as assigned, with no validation attribute applied to either.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.Tipos
{
    public class PaisModel
    {
        /// <summary>
        /// Código do Pais
        /// </summary>
        private int? cd_pais;

        /// <summary>
        /// Nome do país
        /// </summary>
        private string ds_pais;

        public int? CdPais
        {
            get
            {
                return this.cd_pais;
            }
            set
            {
                this.cd_pais = value;
            }
        }

        public string Pais
        {
            get
            {
                return ds_pais;
            }
            set
            {
                this.ds_pais = value;
            }
        }
    }
}
