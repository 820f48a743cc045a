/*
 * Describes an account executive by code, name, email and commission percentage, and requires the
 * code when the model is validated.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.ExecutivoConta
{
    public class ExecutivoContaModel
    {
        /// <summary>
        /// The property is int?, so Required fails when the code is null or missing; a plain int
        /// would default to 0 and pass.
        /// </summary>
        [Required(ErrorMessage = "O código do executivo de contas deve ser informado")]
        public int? CdExecutivoConta { get => cd_executivo_conta; set => cd_executivo_conta = value; }
        public string Nome { get => ds_nome_executivo_conta; set => ds_nome_executivo_conta = value; }
        public string Email { get => ds_email; set => ds_email = value; }
        public decimal? Comissao { get => nr_perc_comissao; set => nr_perc_comissao = value; }

        private int? cd_executivo_conta;
        private string ds_nome_executivo_conta;
        private string ds_email;
        private decimal? nr_perc_comissao;
    }
}
