/*
 * Person record (name, e-mail, RG, CPF, job role and phone contacts) validated through data
 * annotations. Name, e-mail and role are required, and the contact list is marked ListRequired.
 * Each nested Contato carries its own required fields.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Tipos;

namespace WebApi.Models.Cliente
{
    public class Pessoa
    {
        #region Variáveis
        private int? cd_pessoa;
        private string ds_nome, ds_email, ds_rg, ds_cpf;
        private CargoModel cargo;
        private List<Contato> contatos;
        #endregion
        #region Propriedades
        public int? CdPessoa { get => cd_pessoa; set => cd_pessoa = value; }
        /// <summary>
        /// Required also rejects empty and whitespace-only strings, because AllowEmptyStrings
        /// defaults to false.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar nome")]
        public string Nome { get => ds_nome; set => ds_nome = value; }
        [Required(ErrorMessage = "É necessário informar o E-mail")]
        public string Email { get => ds_email; set => ds_email = value; }
        public string Rg { get => ds_rg; set => ds_rg = value; }
        public string Cpf { get => ds_cpf; set => ds_cpf = value; }
        [Required(ErrorMessage = "É necessário informar o Cargo")]
        public CargoModel Cargo { get => cargo; set => cargo = value; }
        [ListRequired]
        public List<Contato> Contatos { get => contatos; set => contatos = value; }
        #endregion
    }
}
