/*
 * Holds a sales route: a code, a definition date, an account executive and a client list. It also
 * carries client and date-range values marked JsonIgnore, which stay out of System.Text.Json input
 * and output.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text.Json.Serialization;

namespace WebApi.Models
{
    public class RotaVendasModel
    {
        private int? cd_rota_vendas;
        private DateTime? dt_definicao;
        private int? cd_executivo_conta;
        /// <summary>
        /// The elements are untyped. Under System.Text.Json, items read from JSON into object
        /// become JsonElement values, not model instances.
        /// </summary>
        private List<object> clientes;

        [JsonIgnore]
        public int? CodigoCliente { get; set; }
        [JsonIgnore]
        public DateTime? DataDe { get; set; }
        [JsonIgnore]
        public DateTime? DataAte { get; set; }

        public int? CodigoRota { get => cd_rota_vendas; set => cd_rota_vendas = value; }
        public DateTime? Data { get => dt_definicao; set => dt_definicao = value; }
        public int? CodigoExecutivoConta { get => cd_executivo_conta; set => cd_executivo_conta = value; }
        public List<object> Clientes { get => clientes; set => clientes = value; }
    }
}
