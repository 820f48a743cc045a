/*
 * Accounting account type lookup pairing a nullable code with its description, exposed through
 * renamed properties with no extra logic.
 */
namespace WebApi.Models.ContaContabil
{
    public class TipoContaContabilModel
    {
        #region Variáveis
        private int? cd_tipo_conta_contabil;
        private string ds_tipo_conta_contabil;
        #endregion
        #region Propriedades
        public int? CdTipoContaContabil { get => cd_tipo_conta_contabil; set => cd_tipo_conta_contabil = value; }
        public string TipoContaContabil { get => ds_tipo_conta_contabil; set => ds_tipo_conta_contabil = value; }
        #endregion
    }
}
