using System.Web;

namespace WebApi.Models
{
    /// <summary>
    /// Cargo dimensions and maximum load, all as decimal.
    /// </summary>
    public class CubagemModel
    {
        public decimal Altura { get; set; }
        public decimal Largura { get; set; }
        public decimal Comprimento { get; set; }
        public decimal CargaMaxima { get; set; }
    }
}
