/*
 * Defines the shapes used to assemble a delivery load. MontagemCargaModel holds one load: vehicle,
 * driver, mileage, times, weight and volume figures, a carrier object and a list of
 * PedidoMontagemCarga entries. PedidoMontagemCarga holds one order placed on that load, and
 * MontagemCargaPesquisa extends the load with search filters. Value types in the load and order
 * classes are nullable, so a missing value stays null rather than 0. Required attributes mark what
 * data-annotation validation insists on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace WebApi.Models
{
    public class MontagemCargaModel
    {
        private int? cd_montagem_carga;
        private DateTime? dt_inclusao;
        private DateTime? dt_entrega;
        private string ds_placa;
        private TransportadoraModel transportadora;
        private decimal? nr_km_saida;
        private decimal? nr_km_chegada;
        /// <summary>
        /// KmRodado, HoraTotal, PesoTotal, CubagemTotal and ValorTotalPedidos are stored values,
        /// not computed from the mileage, times or order list. For example, KmSaida 1200 and
        /// KmChegada 1350 leave KmRodado null unless the caller sets it to 150.
        /// </summary>
        private decimal? nr_km_rodado;
        private DateTime? nr_hora_saida;
        private DateTime? nr_hora_chegada;
        private string ds_recebedor;
        private decimal? nr_peso_extra;
        private decimal? nr_peso_total;
        private string ds_motorista;
        private int? ind_situacao;
        private string nr_hora_total;
        private decimal? nr_cubagem_total;
        /// <summary>
        /// The list is null until assigned. The class neither creates it nor checks that orders are
        /// unique or that their weights fit within CargaMaxima.
        /// </summary>
        private List<PedidoMontagemCarga> pedidos;
        private int? usuario;
        private decimal? nr_cubagem_maxima;
        private decimal? nr_carga_maxima;
        private decimal? vlr_total_pedidos;

        public int? CdMontagemCarga { get => cd_montagem_carga; set => cd_montagem_carga = value; }
        public DateTime? DataInclusao { get => dt_inclusao; set => dt_inclusao = value; }
        public DateTime? DataEntrega { get => dt_entrega; set => dt_entrega = value; }
        public string Placa { get => ds_placa; set => ds_placa = value; }
        public decimal? KmSaida { get => nr_km_saida; set => nr_km_saida = value; }
        public decimal? KmChegada { get => nr_km_chegada; set => nr_km_chegada = value; }
        public decimal? KmRodado { get => nr_km_rodado; set => nr_km_rodado = value; }
        public DateTime? DataHoraSaida { get => nr_hora_saida; set => nr_hora_saida = value; }
        public DateTime? DataHoraChegada { get => nr_hora_chegada; set => nr_hora_chegada = value; }
        public string HoraTotal { get => nr_hora_total; set => nr_hora_total = value; }
        public string Recebedor { get => ds_recebedor; set => ds_recebedor = value; }
        public decimal? ValorTotalPedidos { get => vlr_total_pedidos; set => vlr_total_pedidos = value; }
        public decimal? CubagemMaxima { get => nr_cubagem_maxima; set => nr_cubagem_maxima = value; }
        public decimal? CargaMaxima { get => nr_carga_maxima; set => nr_carga_maxima = value; }
        public decimal? PesoExtra { get => nr_peso_extra; set => nr_peso_extra = value; }
        public decimal? PesoTotal { get => nr_peso_total; set => nr_peso_total = value; }
        public string Motorista { get => ds_motorista; set => ds_motorista = value; }
        public int? Situacao { get => ind_situacao; set => ind_situacao = value; }
        public decimal? CubagemTotal { get => nr_cubagem_total; set => nr_cubagem_total = value; }
        /// <summary>
        /// Because the property is int?, a request that omits it leaves null and fails this check.
        /// A non-nullable int would instead default to 0 and pass.
        /// </summary>
        [Required(ErrorMessage = "O usuário que está realizando a operação deve ser informado")]
        public int? Usuario { get => usuario; set => usuario = value; }
        public TransportadoraModel Transportadora { get => transportadora; set => transportadora = value; }
        public List<PedidoMontagemCarga> PedidosVenda { get => pedidos; set => pedidos = value; }

    }

    public class PedidoMontagemCarga
    {
        private int? cd_pedido_venda;
        /// <summary>
        /// These flags start as false rather than null, so a new order reads as not delivered and
        /// not a redelivery unless null is assigned explicitly.
        /// </summary>
        private bool? fg_entregue = false;
        private bool? fg_reentrega = false;
        private string ds_informacao;
        private int? nr_sequencia;
        private decimal? nr_peso_bruto;
        private int? cd_cliente;
        private string ds_endereco;
        private string ds_uf;
        private string ds_cliente;
        private decimal? nr_cubagem;
        /// <summary>
        /// New orders start with this situation text. The load's own Situacao is a separate int?
        /// with no link to this value.
        /// </summary>
        private string ds_situacao = "Aguard. Transporte";
        private string nr_localizacao_latitude;
        private string nr_localizacao_longitude;
        private string ds_tipo_rota;

        [Required(ErrorMessage = "É necessário informar o(s) Código(s) do (s) Pedido(s) de Venda")]
        public int? CdPedidoVenda { get => cd_pedido_venda; set => cd_pedido_venda = value; }
        public string NomeCliente { get => ds_cliente; set => ds_cliente = value; }
        public string LocalizacaoLatitude { get => nr_localizacao_latitude; set => nr_localizacao_latitude = value; }
        public string LocalizacaoLongitude { get => nr_localizacao_longitude; set => nr_localizacao_longitude = value; }
        public string TipoRota { get => ds_tipo_rota; set => ds_tipo_rota = value; }
        public int? CdCliente { get => cd_cliente; set => cd_cliente = value; }
        public string Endereco { get => ds_endereco; set => ds_endereco = value; }
        public string UF { get => ds_uf; set => ds_uf = value; }
        /// <summary>
        /// Required only checks that a value is present, so a weight of 0 or a negative weight
        /// still passes.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o Peso Bruto do Pedido")]
        public decimal? PesoBruto { get => nr_peso_bruto; set => nr_peso_bruto = value; }
        public string Situacao { get => ds_situacao; set => ds_situacao = value; }
        public int? Sequencia { get => nr_sequencia; set => nr_sequencia = value; }
        public string Informacao { get => ds_informacao; set => ds_informacao = value; }
        public bool? Entregue { get => fg_entregue; set => fg_entregue = value; }
        public bool? Reentrega { get => fg_reentrega; set => fg_reentrega = value; }
        public decimal? Cubagem { get => nr_cubagem; set => nr_cubagem = value; }
    }

    /// <summary>
    /// The search class inherits every load property, including the Required Usuario, so a search
    /// object validated with data annotations must also carry a user.
    /// </summary>
    public class MontagemCargaPesquisa : MontagemCargaModel
    {
        #region Enums do Model

        public enum eSituacaoMontagemCarga
        {
            Pendente = 0,
            Finalizado = 1
        }

        #endregion
        /// <summary>
        /// Null when not set, and the search then takes Pendente (0). This is separate from the
        /// inherited nullable Situacao.
        /// </summary>
        private eSituacaoMontagemCarga? ind_situacao_montagem_carga;
        /// <summary>
        /// The filter dates are non-nullable, so an unset bound reads DateTime.MinValue, and the
        /// int filters read 0. JsonIgnore keeps all of these out of System.Text.Json input and
        /// output, so they are set in code rather than from a JSON body.
        /// </summary>
        [JsonIgnore]
        public DateTime DataEntregaDe { get; set; }
        [JsonIgnore]
        public DateTime DataEntregaAte { get; set; }
        [JsonIgnore]
        public DateTime DataInclusaoDe { get; set; }
        [JsonIgnore]
        public DateTime DataInclusaoAte { get; set; }
        [JsonIgnore]
        public int CodigoPV { get; set; }
        /// <summary>
        /// Unlike the filters around it, this property is visible to JSON. Its nullable enum holds
        /// Pendente (0), Finalizado (1) or null.
        /// </summary>
        public eSituacaoMontagemCarga? IndSituacao { get => ind_situacao_montagem_carga; set => ind_situacao_montagem_carga = value; }
        [JsonIgnore]
        public int CodigoTransportadora { get; set; }
    }
}
