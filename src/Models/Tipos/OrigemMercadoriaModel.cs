/*
 * Pairs a nullable merchandise-origin code with its description. CdOrigemMercadoria wraps
 * cd_icms_origem_mercadoria and OrigemMercadoria wraps ds_icms_origem_mercadoria, and both read
 * null until they are assigned.
 */
namespace WebApi.Models.Tipos
{
    public class OrigemMercadoriaModel
    {
        private int? cd_icms_origem_mercadoria;
        private string ds_icms_origem_mercadoria;

        public int? CdOrigemMercadoria
        {
            get
            {
                return this.cd_icms_origem_mercadoria;
            }
            set
            {
                this.cd_icms_origem_mercadoria = value;
            }
        }

        public string OrigemMercadoria
        {
            get
            {
                return this.ds_icms_origem_mercadoria;
            }
            set
            {
                this.ds_icms_origem_mercadoria = value;
            }
        }
    }
}
