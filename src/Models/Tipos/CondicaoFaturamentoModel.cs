/*
 * Pairs a nullable billing-condition code with its description, each exposed through a property
 * over the documented private fields.
 */
namespace WebApi.Models.Tipos
{
    public class CondicaoFaturamentoModel
    {
        /// <summary>
        /// Código da condição faturamento
        /// </summary>
        private int? cd_condicao_faturamento;
        /// <summary>
        /// Descrição da condição faturamento
        /// </summary>
        private string ds_condicao_faturamento;

        public int? CdCondicaoFaturamento
        {
            get
            {
                return this.cd_condicao_faturamento;
            }
            set
            {
                this.cd_condicao_faturamento = value;
            }
        }

        public string CondicaoFaturamento
        {
            get
            {
                return this.ds_condicao_faturamento;
            }
            set
            {
                // String != compares contents, so assigning equal text keeps the current instance.
                // Any different value, including null, replaces it.
                if (ds_condicao_faturamento != value)
                    ds_condicao_faturamento = value;
            }
        }
    }
}
