// Stand-in for the business layer's WMS addresses (egestao.Negocio.clsWMSEndereco): the warehouse's
// addresses (street.building.floor; fixed, transitory or movable) and the balance on each.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsWMSEndereco : clsBase
    {
        internal const string CamposEndereco =
            "e.cd_wms_endereco, e.ds_endereco, e.ds_rua, e.ds_predio, e.ds_andar, e.ds_rua || '.' || e.ds_predio || '.' || e.ds_andar AS ds_endereco_codigo, " +
            "e.ind_tipo = 1 AS fg_fixo, e.ind_tipo = 2 AS fg_transitorio, e.ind_tipo = 3 AS fg_movel";

        /// <summary>Os endereços pelo nome ou pelas partes do número (rua, prédio, andar) e pelo tipo, quando informados.</summary>
        public DataSet Pesquisar(string nome, string rua, string predio, string andar, int tipo, int codigo, int pageNumber, int pageCount)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT " + CamposEndereco + " FROM wms_endereco e WHERE (IFNULL(@p0, '') = '' OR e.ds_endereco = @p0) AND (IFNULL(@p1, '') = '' OR e.ds_rua = @p1) " +
                "AND (IFNULL(@p2, '') = '' OR e.ds_predio = @p2) AND (IFNULL(@p3, '') = '' OR e.ds_andar = @p3) AND (@p4 = @p6 OR e.ind_tipo = @p4) " +
                "AND (@p5 = @p6 OR e.cd_wms_endereco = @p5) ORDER BY e.ds_rua, e.ds_predio, e.ds_andar LIMIT @p7 OFFSET @p8",
                nome, rua, predio, andar, tipo, codigo, int.MinValue, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        /// <summary>Uma movimentação só pode ir de um endereço a outro diferente, ambos existentes.</summary>
        public bool ValidaEnderecosLancamento(string enderecoOrigem, string enderecoDestino)
        {
            return enderecoOrigem != enderecoDestino && Codigo(enderecoOrigem) != null && Codigo(enderecoDestino) != null;
        }

        /// <summary>O saldo do produto por lote no endereço (todos os produtos quando não informado).</summary>
        public DataTable ConsultaSaldoEndereco(int codigoProduto, int codigoInventario, int tipo, int codigoEndereco)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT " + CamposEndereco + ", p.cd_produto, p.nr_codigo_produto, p.ds_produto, p.ds_codigo_barra, l.nr_lote, CAST(SUM(l.nr_quantidade) AS DECIMAL(18,4)) AS nr_quantidade_atual " +
                "FROM wms_lancamento l JOIN wms_endereco e ON e.cd_wms_endereco = l.cd_endereco_wms JOIN produto p ON p.cd_produto = l.cd_produto " +
                "WHERE l.cd_endereco_wms = @p0 AND (@p1 = @p2 OR l.cd_produto = @p1) GROUP BY l.cd_produto, l.nr_lote HAVING SUM(l.nr_quantidade) <> 0 ORDER BY p.ds_produto, l.nr_lote",
                codigoEndereco, codigoProduto, int.MinValue).Tables[0];
        }

        /// <summary>O código do endereço "rua.prédio.andar", ou nulo quando não existe.</summary>
        internal static int? Codigo(string numeroEndereco)
        {
            DataTable dt = Consultar(ConexaoEmpresa, "SELECT cd_wms_endereco FROM wms_endereco WHERE ds_rua || '.' || ds_predio || '.' || ds_andar = @p0", numeroEndereco).Tables[0];
            return dt.Rows.Count == 0 ? (int?)null : (int)dt.Rows[0][0];
        }
    }
}
