using System;
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.MateriasPrimas
{
    /// <summary>
    /// Objeto que representa uma matéria prima para ser cadastrada na ordem de entrada
    /// </summary>
    public class MateriaPrimaOrdemEntrada : MateriaPrima
    {
        #region Atributos
        /// <summary>
        /// Every field is nullable so [Required] can notice when it is left out. The base only
        /// holds the code.
        /// </summary>
        private decimal? nr_quantidade;
        private decimal? vlr_unitario;
        private decimal? vlr_adicional;
        private decimal? vlr_desconto;
        private DateTime? dt_previsao_entrega;
        private int? cd_cfop;
        #endregion
        /// <summary>
        /// Campo que identifica a matéria prima, campo contendo CdMateriaPrima
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdMateriaPrima' deve ser informado para todas as matérias primas")]
        public override int? CdMateriaPrima
        {
            // This override exists only so [Required] can apply to the base member. Storage stays
            // in MateriaPrima.
            get
            {
                return base.CdMateriaPrima;
            }
            set
            {
                base.CdMateriaPrima = value;
            }
        }
        /// <summary>
        /// Campo de quantidade, obrigatório para ser preenchido
        /// </summary>
        [Required(ErrorMessage = "O campo 'Quantidade' deve ser informado para todas as matérias primas")]
        public decimal? Quantidade
        {
            get
            {
                return nr_quantidade;
            }
            set
            {
                nr_quantidade = value;
            }
        }
        /// <summary>
        /// Campo de valor unitário, obrigatório para ser preenchido
        /// </summary>
        [Required(ErrorMessage = "O campo 'ValorUnitario' deve ser informado para todas as matérias primas")]
        public decimal? ValorUnitario
        {
            get
            {
                return vlr_unitario;
            }
            set
            {
                vlr_unitario = value;
            }
        }
        /// <summary>
        /// Campo de valor adicional, campo não obrigatório
        /// </summary>
        public decimal? ValorAdicional
        {
            // When left out, this is written as 0 in the receipt DataTable.
            get
            {
                return vlr_adicional;
            }
            set
            {
                vlr_adicional = value;
            }
        }
        /// <summary>
        /// Campo de desconto, campo não obrigatório
        /// </summary>
        public decimal? ValorDesconto
        {
            // When left out, this is written as 0 in the receipt DataTable.
            get
            {
                return vlr_desconto;
            }
            set
            {
                vlr_desconto = value;
            }
        }
        /// <summary>
        /// Data da previsão de entrega, campo obrigatório
        /// </summary>
        [Required(ErrorMessage = "O campo 'DtPrevisaoEntrega' deve ser informado para todas as matérias primas")]
        public DateTime? DtPrevisaoEntrega
        {
            get
            {
                return dt_previsao_entrega;
            }
            set
            {
                dt_previsao_entrega = value;
            }
        }
        /// <summary>
        /// Código CFOP, campo não obrigatório
        /// </summary>
        public int? CdCfop
        {
            // When left out, this is written as int.MinValue in the receipt DataTable.
            get
            {
                return cd_cfop;
            }
            set
            {
                cd_cfop = value;
            }
        }
    }
}
