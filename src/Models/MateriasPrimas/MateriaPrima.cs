using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.MateriasPrimas
{
    /// <summary>
    /// Modelo que representa uma matéria prima no sistema
    /// </summary>
    public class MateriaPrima
    {
        #region Atributos
        /// <summary>
        /// Nullable, so a missing code reads as null and not 0.
        /// </summary>
        private int? cd_materia_prima;
        /// <summary>
        /// Virtual so that subclasses can add validation such as [Required] while keeping the same
        /// storage.
        /// </summary>
        public virtual int? CdMateriaPrima
        {
            get
            {
                return this.cd_materia_prima;
            }
            set
            {
                this.cd_materia_prima = value;
            }
        }
        #endregion
    }
}
