/*
 * Identifies an inventory by a nullable code, a description and a numeric type indicator, each
 * stored in its own field.
 */
namespace WebApi.Models.Estoque
{
    public class InventarioModel
    {
        public int? CdInventario { get => cd_inventario; set => cd_inventario = value; }
        public string Inventario { get => ds_inventario; set => ds_inventario = value; }
        /// <summary>
        /// A plain int? with no range check in this class.
        /// </summary>
        public int? TipoInventario { get => ind_tipo_inventario; set => ind_tipo_inventario = value; }

        private int? cd_inventario;
        private string ds_inventario;
        private int? ind_tipo_inventario;
    }
}
