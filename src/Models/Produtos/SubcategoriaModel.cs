/*
 * Holds a subcategory's code and name with no validation; CdSubcategoria and Subcategoria read and
 * write the cd_benchmark and ds_benchmark fields.
 */
namespace WebApi.Models.Produtos {
    public class SubcategoriaModel {
        #region Atributos

        private int? cd_benchmark;
        private string ds_benchmark;
        public int? CdSubcategoria {
            get { return this.cd_benchmark; }
            set { this.cd_benchmark = value; }
        }
        public string Subcategoria {
            get { return this.ds_benchmark; }
            set { this.ds_benchmark = value; }
        }

        #endregion
    }
}
