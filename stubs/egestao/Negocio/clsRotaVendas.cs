// Stand-in for the business layer's sales routes (egestao.Negocio.clsRotaVendas): a route is a
// day of an account executive with the customers to visit.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsRotaVendas : clsBase
    {
        public int CodigoRota { get; set; }
        public DateTime Data { get; set; }
        public int CodigoExecutivo { get; set; }
        public DataTable Clientes { get; set; } = new DataTable();

        /// <summary>Os códigos das rotas da página, filtradas por cliente, executivo e período quando informados.</summary>
        public DataSet Pesquisar(int codigoCliente, int codigoExecutivo, DateTime dataDe, DateTime dataAte, int pageCount, int pageNumber, string ordem)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT r.cd_rota_vendas FROM rota_vendas r WHERE (@p0 = @p6 OR EXISTS (SELECT 1 FROM rota_vendas_cliente rc WHERE rc.cd_rota_vendas = r.cd_rota_vendas AND rc.cd_cliente = @p0)) " +
                "AND (@p1 = @p6 OR r.cd_executivo_conta = @p1) AND (@p2 = @p7 OR r.dt_definicao >= @p2) AND (@p3 = @p7 OR r.dt_definicao <= @p3) " +
                "ORDER BY r.dt_definicao, r.cd_rota_vendas LIMIT @p4 OFFSET @p5",
                codigoCliente, codigoExecutivo, dataDe, dataAte, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount, int.MinValue, DateTime.MinValue);
        }

        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT cd_rota_vendas, dt_definicao, cd_executivo_conta FROM rota_vendas WHERE cd_rota_vendas = @p0;" +
                "SELECT c.cd_cliente, c.ds_razao_social FROM rota_vendas_cliente rc JOIN cliente c ON c.cd_cliente = rc.cd_cliente WHERE rc.cd_rota_vendas = @p0 ORDER BY rc.nr_ordem",
                codigo);
            Clientes = ds.Tables[1];
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow linha = ds.Tables[0].Rows[0];
            CodigoRota = (int)linha["cd_rota_vendas"];
            Data = (DateTime)linha["dt_definicao"];
            CodigoExecutivo = (int)linha["cd_executivo_conta"];
        }
    }
}
