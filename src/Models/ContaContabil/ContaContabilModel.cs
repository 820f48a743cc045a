/*
 * Accounting account record: nullable code, account number, description, account-type code, full
 * label and reduced number, plus the code, number, description and full label of its parent
 * account. Each property only reads or writes its backing field, with no validation or derivation
 * between them.
 */
namespace WebApi.Models.ContaContabil
{
    public class ContaContabilModel
    {
        #region Variáveis
        private int? cd_conta_contabil;
        private string nr_conta_contabil;
        private string ds_conta_contabil;
        private int? cd_tipo_conta_contabil;
        private string conta_contabil_completo;
        /// <summary>
        /// Stored as int? while the account number is a string, so a reduced number cannot keep
        /// leading zeros: 0042 is held as 42.
        /// </summary>
        private int? nr_conta_reduzida;
        private int? cd_conta_contabil_pai;
        private string nr_conta_contabil_pai;
        private string ds_conta_contabil_pai;
        private string conta_contabil_completo_pai;
        #endregion
        #region Propriedades
        public int? CdContaContabil { get => cd_conta_contabil; set => cd_conta_contabil = value; }
        public string NrContaContabil { get => nr_conta_contabil; set => nr_conta_contabil = value; }
        public string ContaContabil { get => ds_conta_contabil; set => ds_conta_contabil = value; }
        public int? CdTipoContaContabil { get => cd_tipo_conta_contabil; set => cd_tipo_conta_contabil = value; }
        public string ContaContabilCompleta { get => conta_contabil_completo; set => conta_contabil_completo = value; }
        public int? NrContaContabilReduzida { get => nr_conta_reduzida; set => nr_conta_reduzida = value; }
        public int? CdContaContabilPai { get => cd_conta_contabil_pai; set => cd_conta_contabil_pai = value; }
        public string NrContaContabilPai { get => nr_conta_contabil_pai; set => nr_conta_contabil_pai = value; }
        public string ContaContabilPai { get => ds_conta_contabil_pai; set => ds_conta_contabil_pai = value; }
        public string ContaContabilCompletaPai { get => conta_contabil_completo_pai; set => conta_contabil_completo_pai = value; }
        #endregion
    }
}
