// Stand-in for the business layer's cost centres (egestao.Negocio.clsCentroCusto).
using System.Data;

namespace egestao.Negocio
{
    public class clsCentroCusto : clsBase
    {
        public int IDCentroCustoPai { get; set; } = int.MinValue;

        /// <summary>Os centros de custo, só os filhos de IDCentroCustoPai quando ele é informado.</summary>
        public DataSet PesquisarCentroCusto()
        {
            return Consultar(ConexaoEmpresa,
                "SELECT c.cd_centro_custo, c.ds_centro_custo, c.cd_centro_custo_pai, p.ds_centro_custo AS ds_centro_custo_pai " +
                "FROM centro_custo c LEFT JOIN centro_custo p ON p.cd_centro_custo = c.cd_centro_custo_pai " +
                "WHERE @p0 = @p1 OR c.cd_centro_custo_pai = @p0 ORDER BY c.cd_centro_custo",
                IDCentroCustoPai, int.MinValue);
        }
    }
}
