/*
 * Holds one vehicle plate with its state and RNTC code, all as plain strings with no validation.
 */
namespace WebApi.Models
{
    public class PlacaModel
    {
        private string ds_placa;
        private string ds_uf;
        private string nr_rntc;

        public string Placa { get => ds_placa; set => ds_placa = value; }
        public string UF { get => ds_uf; set => ds_uf = value; }
        public string RNTC { get => nr_rntc; set => nr_rntc = value; }
    }
}
