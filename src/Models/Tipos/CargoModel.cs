/*
 * Pairs a numeric cargo code (CdCargo) with its text (Cargo) through plain pass-through
 * properties.
 */
namespace WebApi.Models.Tipos
{
    public class CargoModel
    {
        /// <summary>
        /// Not nullable, so an unset code reads 0 rather than null.
        /// </summary>
        private int cd_cargo;
        private string ds_cargo;

        public int CdCargo
        {
            get
            {
                return this.cd_cargo;
            }
            set
            {
                this.cd_cargo = value;
            }
        }

        public string Cargo
        {
            get
            {
                return this.ds_cargo;
            }
            set
            {
                this.ds_cargo = value;
            }
        }
    }
}
