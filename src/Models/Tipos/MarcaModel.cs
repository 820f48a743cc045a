/*
 * Pairs a nullable brand code with its description, and the code reads null until it is assigned.
 */
namespace WebApi.Models.Tipos
{
    public class MarcaModel
    {
        /// <summary>
        /// Código da marca
        /// </summary>
        private int? cd_marca;
        /// <summary>
        /// Descrição da marca
        /// </summary>
        private string ds_marca;

        public int? CdMarca
        {
            get
            {
                return this.cd_marca;
            }
            set
            {
                this.cd_marca = value;
            }
        }

        public string Marca
        {
            get
            {
                return this.ds_marca;
            }
            set
            {
                // Uses the same content comparison: equal text leaves the stored instance in
                // place, while a different value or null replaces it.
                if (ds_marca != value)
                    ds_marca = value;
            }
        }
    }
}
