/*
 * Models one address with its linked people and their phone contacts, and uses DataAnnotations
 * rules to mark the fields a caller must send. BindClsEndereco copies the model into the
 * egestao.Negocio clsEndereco object. It turns each Pessoa into a clsPessoa and each contact into
 * a clsTelefone, and holds both in untyped ArrayLists. A missing numeric code is passed on as
 * int.MinValue.
 */
using egestao.Negocio;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using WebApi.Helpers.CustomAttributes;
using WebApi.Models.Cliente;
using WebApi.Models.Tipos;

namespace WebApi.Models.Endereco
{
    public class EnderecoModel
    {
        public int? CdEndereco { get => cd_endereco; set => cd_endereco = value; }
        [Required(ErrorMessage = "É necessário informar o tipo de endereço")]
        public TipoEnderecoModel Tipo { get => tipo; set => tipo = value; }
        [Required(ErrorMessage = "É necessário informar o endereço")]
        public string Endereco { get => ds_endereco; set => ds_endereco = value; }
        [Required(ErrorMessage = "É necessário informar o número do endereço")]
        public string Numero { get => nr_numero; set => nr_numero = value; }
        public string Complemento { get => ds_complemento; set => ds_complemento = value; }
        [Required(ErrorMessage = "É necessário informar o bairro")]
        public string Bairro { get => ds_bairro; set => ds_bairro = value; }
        /// <summary>
        /// The minimum and maximum lengths are equal, so a CEP must be exactly 8 characters long; a
        /// masked value such as "12345-678" has 9 characters and fails.
        /// </summary>
        [Required(ErrorMessage = "É necessário informar o CEP")]
        [StringLength(8, MinimumLength = 8)]
        public string Cep { get => nr_cep; set => nr_cep = value; }

        [Required(ErrorMessage = "É necessário informar a UF")]
        public UF UF { get => ds_uf; set => ds_uf = value; }
        /// <summary>
        /// Read-only; returns the UF enum member's name, which is the same text BindClsEndereco
        /// sends as the state.
        /// </summary>
        public string NomeUF { get => ds_uf.ToString(); }
        [Required(ErrorMessage = "É necessário informar a Cidade")]
        public string Cidade { get => ds_cidade; set => ds_cidade = value; }
        public string EnderecoCompleto { get => ds_endereco_completo; set => ds_endereco_completo = value; }

        [ListRequired(true)]
        public List<Pessoa> Pessoas { get => pessoas; set => pessoas = value; }

        /// <summary>
        /// Pessoas, each person's Contatos and Cargo, each contact's Tipo, and this model's Tipo
        /// must all be non-null, because they are dereferenced without checks. An empty Pessoas
        /// list gives an empty ArrayList.
        /// </summary>
        public clsEndereco BindClsEndereco()
        {
            var lp = new ArrayList();
            lp.AddRange(Pessoas.Select(p =>
            {
                var lt = new ArrayList();
                // A contact with no CdContato gets CodigoTelefone = int.MinValue; a person without
                // CdPessoa and an address without CdEndereco are handled the same way.
                lt.AddRange(p.Contatos.Select(c => { return new clsTelefone { CodigoTelefone = c.CdContato ?? int.MinValue, TipoTelefone = c.Tipo.CdTipoTelefone, DDD = c.Ddd, DDI = c.Ddi, Telefone = c.Telefone }; }).ToList());
                return new clsPessoa
                {
                    CodigoPessoa = p.CdPessoa ?? int.MinValue,
                    Nome = p.Nome,
                    email = p.Email,
                    RG = p.Rg,
                    CPF = p.Cpf,
                    Cargo = p.Cargo.CdCargo,
                    Telefones = lt
                };
            }
            ).ToList()
            );
            // NomeUF and EnderecoCompleto are not copied; only the fields listed here reach
            // clsEndereco.
            return new clsEndereco
            {
                Codigo = CdEndereco ?? int.MinValue,
                TipoEndereco = Tipo.CdTipoEndereco,
                Endereco = this.Endereco,
                Numero = Numero,
                Bairro = Bairro,
                Complemento = Complemento,
                CEP = Cep,
                UF = this.UF.ToString(),
                Cidade = Cidade,
                Pessoas = lp
            };
        }

        private int? cd_endereco;
        private TipoEnderecoModel tipo;
        private string ds_endereco;
        private string nr_numero;
        private string ds_bairro;
        private string ds_complemento;
        private string nr_cep;
        private UF ds_uf;
        private string ds_cidade;
        private string ds_endereco_completo;
        private List<Pessoa> pessoas;
    }
}
