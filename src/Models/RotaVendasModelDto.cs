/*
 * Carries a sales route's code, definition date, account executive code and client list. Every
 * field is nullable or a reference, so a missing value stays null instead of becoming 0 or a
 * minimum date. CodigoRota wraps cd_rota_vendas and Data wraps dt_definicao.
 */
using System;
using System.Collections.Generic;

namespace WebApi.Models
{
    public class RotaVendasModelDto
    {
        private int? cd_rota_vendas;
        private DateTime? dt_definicao;
        private int? cd_executivo_conta;
        /// <summary>
        /// Typed as List&lt;object&gt;, so the entries have no compile-time shape and must be cast
        /// when read.
        /// </summary>
        private List<object> clientes;

        public int? CodigoRota
        {
            get { return cd_rota_vendas; }
            set { cd_rota_vendas = value; }
        }

        public DateTime? Data
        {
            get { return dt_definicao; }
            set { dt_definicao = value; }
        }

        public int? CodigoExecutivoConta
        {
            get { return cd_executivo_conta; }
            set { cd_executivo_conta = value; }
        }

        public List<object> Clientes
        {
            get { return clientes; }
            set { clientes = value; }
        }
    }
}
