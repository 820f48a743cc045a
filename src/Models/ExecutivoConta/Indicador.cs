/*
 * Holds three groups of five dashboard figures: new clients, new sales orders and the value of new
 * sales orders. Each group has the current month, the previous month, a percentage against the
 * previous month, a three-month average and a percentage against that average. Every value is
 * nullable and stored as given.
 */
namespace WebApi.Models.ExecutivoConta
{
    public class Indicador
    {
        //CLIENTES

        public int? ClientesNovosMesAtual { get => cliente_novos_mes_atual; set => cliente_novos_mes_atual = value; }
        public int? ClientesNovosMesAnterior { get => cliente_novos_mes_anterior; set => cliente_novos_mes_anterior = value; }
        /// <summary>
        /// The percentage is not computed from the two monthly counts, so setting
        /// ClientesNovosMesAtual or ClientesNovosMesAnterior leaves it unchanged. The same holds
        /// for every percentage and average in all three groups.
        /// </summary>
        public decimal? ClientesPercentualMesAnterior { get => cliente_nr_perc_mes_atual_anterior; set => cliente_nr_perc_mes_atual_anterior = value; }
        public decimal? ClientesMediaUltimos3Meses { get => cliente_nr_media_3_meses; set => cliente_nr_media_3_meses = value; }
        public decimal? ClientesPercentualMediaUltimos3Meses { get => cliente_nr_perc_med_3_meses; set => cliente_nr_perc_med_3_meses = value; }

        //PEDIDOS

        public int? PedidosNovosMesAtual { get => pv_novos_mes_atual; set => pv_novos_mes_atual = value; }
        /// <summary>
        /// Order counts are int?, like the client counts, while the ValorPedidos group below holds
        /// amounts as decimal?.
        /// </summary>
        public int? PedidosNovosMesAnterior { get => pv_novos_mes_anterior; set => pv_novos_mes_anterior = value; }
        public decimal? PedidosPercentualMesAnterior { get => pv_nr_perc_mes_atual_anterior; set => pv_nr_perc_mes_atual_anterior = value; }
        public decimal? PedidosMediaUltimos3Meses { get => pv_nr_media_3_meses; set => pv_nr_media_3_meses = value; }
        public decimal? PedidosPercentualMediaUltimos3Meses { get => pv_nr_perc_med_3_meses; set => pv_nr_perc_med_3_meses = value; }

        //VALORES

        public decimal? ValorPedidosNovosMesAtual { get => pv_valor_novos_mes_atual; set => pv_valor_novos_mes_atual = value; }
        public decimal? ValorPedidosNovosMesAnterior { get => pv_valor_novos_mes_anterior; set => pv_valor_novos_mes_anterior = value; }
        /// <summary>
        /// The class fixes no scale for percentages; whether ten percent arrives as 10 or 0.10
        /// depends on whoever fills it.
        /// </summary>
        public decimal? ValorPedidosPercentualMesAnterior { get => pv_valor_nr_perc_mes_atual_anterior; set => pv_valor_nr_perc_mes_atual_anterior = value; }
        public decimal? ValorPedidosMediaUltimos3Meses { get => pv_valor_nr_media_3_meses; set => pv_valor_nr_media_3_meses = value; }
        public decimal? ValorPedidosPercentualMediaUltimos3Meses { get => pv_valor_nr_perc_med_3_meses; set => pv_valor_nr_perc_med_3_meses = value; }

        /// <summary>
        /// The fields follow the same three groups as the properties, and each property reads and
        /// writes exactly one field.
        /// </summary>
        private int? cliente_novos_mes_atual;
        private int? cliente_novos_mes_anterior;
        private decimal? cliente_nr_perc_mes_atual_anterior;
        private decimal? cliente_nr_media_3_meses;
        private decimal? cliente_nr_perc_med_3_meses;

        private int? pv_novos_mes_atual;
        private int? pv_novos_mes_anterior;
        private decimal? pv_nr_perc_mes_atual_anterior;
        private decimal? pv_nr_media_3_meses;
        private decimal? pv_nr_perc_med_3_meses;

        private decimal? pv_valor_novos_mes_atual;
        private decimal? pv_valor_novos_mes_anterior;
        private decimal? pv_valor_nr_perc_mes_atual_anterior;
        private decimal? pv_valor_nr_media_3_meses;
        private decimal? pv_valor_nr_perc_med_3_meses;
    }
}
