/*
 * Data holder for a cost centre: its nullable code and description, plus the code and description
 * of its parent, each private field exposed through a renamed public property.
 */
namespace WebApi.Models.CentroCusto
{
    public class CentroCustoModel
    {
        private int? cd_centro_custo;
        private string ds_centro_custo;
        private int? cd_centro_custo_pai;
        private string ds_centro_custo_pai;

        public int? CdCentroCusto { get => cd_centro_custo; set => cd_centro_custo = value; }
        public string CentroCusto { get => ds_centro_custo; set => ds_centro_custo = value; }
        public int? CdCentroCustoPai { get => cd_centro_custo_pai; set => cd_centro_custo_pai = value; }
        public string CentroCustoPai { get => ds_centro_custo_pai; set => ds_centro_custo_pai = value; }
    }
}
