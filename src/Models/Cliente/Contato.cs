/*
 * Phone contact made up of a type, DDI and DDD codes and a number, validated through data
 * annotations.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Tipos;

namespace WebApi.Models.Cliente
{
    public class Contato
    {
        private int? cd_contato;
        private TipoTelefoneModel tipo;
        private int ddd;
        private int ddi;
        private string ds_telefone;

        public int? CdContato { get => cd_contato; set => cd_contato = value; }
        [Required(ErrorMessage = "É necessário informar o tipo de telefone")]
        public TipoTelefoneModel Tipo { get => tipo; set => tipo = value; }
        /// <summary>
        /// RequiredAttribute itself accepts 0 on a non-nullable int, so a zero DDD or DDI passes
        /// this check.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o DDD")]
        public int Ddd { get => ddd; set => ddd = value; }
        [Required(ErrorMessage = "É necessário informar o DDI")]
        public int Ddi { get => ddi; set => ddi = value; }
        [Required(ErrorMessage = "É necessário informar o número de telefone")]
        public string Telefone { get => ds_telefone; set => ds_telefone = value; }
    }
}
