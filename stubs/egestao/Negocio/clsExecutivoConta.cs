// Stand-in for the business layer's account executive (egestao.Negocio.clsExecutivoConta): the
// executive's customers and commission, and indicators computed from the stored orders.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsExecutivoConta : clsBase
    {
        public bool Consolidado { get; set; }
        public decimal Comissao { get; set; }
        public DataTable Clientes { get; set; } = new DataTable();

        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT nr_perc_comissao FROM executivo_conta WHERE cd_executivo_conta = @p0;" +
                "SELECT ce.cd_cliente, ce.nr_perc_comissao FROM cliente_executivo_conta ce WHERE ce.cd_executivo_conta = @p0", codigo);
            Comissao = ds.Tables[0].Rows.Count == 0 || ds.Tables[0].Rows[0][0] == DBNull.Value ? 0 : (decimal)ds.Tables[0].Rows[0][0];
            Clientes = ds.Tables[1];
        }

        /// <summary>
        /// Uma linha: clientes novos e pedidos (quantidade e valor) do executivo no mês atual e no anterior, a variação
        /// entre eles, a média dos três meses anteriores e a variação do mês atual sobre essa média.
        /// </summary>
        public DataTable Indicador(int codigoExecutivo)
        {
            DateTime mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            string clientes = "SELECT COUNT(*) FROM cliente c WHERE c.dt_inclusao >= @a AND c.dt_inclusao < @b AND EXISTS (SELECT 1 FROM cliente_executivo_conta ce WHERE ce.cd_cliente = c.cd_cliente AND ce.cd_executivo_conta = @p0)";
            string pedidos = "SELECT COUNT(*) FROM pedido_venda WHERE cd_executivo_conta = @p0 AND dt_inclusao >= @a AND dt_inclusao < @b";
            string valor = "SELECT IFNULL(SUM(vlr_total), 0) FROM pedido_venda WHERE cd_executivo_conta = @p0 AND dt_inclusao >= @a AND dt_inclusao < @b";

            var dt = new DataTable();
            foreach (var (prefixo, consulta, tipo) in new[] { ("cliente", clientes, typeof(int)), ("pv", pedidos, typeof(int)), ("pv_valor", valor, typeof(decimal)) })
            {
                decimal Periodo(int de, int ate) => Convert.ToDecimal(Consultar(ConexaoEmpresa,
                    consulta.Replace("@a", "@p1").Replace("@b", "@p2"), codigoExecutivo, mes.AddMonths(de), mes.AddMonths(ate)).Tables[0].Rows[0][0]);
                decimal atual = Periodo(0, 1), anterior = Periodo(-1, 0), media = Math.Round(Periodo(-3, 0) / 3, 2);
                dt.Columns.Add(prefixo + "_novos_mes_atual", tipo);
                dt.Columns.Add(prefixo + "_novos_mes_anterior", tipo);
                dt.Columns.Add(prefixo + "_nr_perc_mes_atual_anterior", typeof(decimal));
                dt.Columns.Add(prefixo + "_nr_media_3_meses", typeof(decimal));
                dt.Columns.Add(prefixo + "_nr_perc_med_3_meses", typeof(decimal));
                if (dt.Rows.Count == 0)
                    dt.Rows.Add(dt.NewRow());
                DataRow linha = dt.Rows[0];
                linha[prefixo + "_novos_mes_atual"] = Convert.ChangeType(atual, tipo);
                linha[prefixo + "_novos_mes_anterior"] = Convert.ChangeType(anterior, tipo);
                linha[prefixo + "_nr_perc_mes_atual_anterior"] = anterior == 0 ? (object)DBNull.Value : Math.Round((atual - anterior) * 100 / anterior, 2);
                linha[prefixo + "_nr_media_3_meses"] = media;
                linha[prefixo + "_nr_perc_med_3_meses"] = media == 0 ? (object)DBNull.Value : Math.Round((atual - media) * 100 / media, 2);
            }
            return dt;
        }
    }
}
