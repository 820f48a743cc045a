/*
 * Data holder for a company registration lookup: CNPJ, state registration, corporate and trade
 * names, a company date, one address and the fiscal assessment regime. DataEmpresa and
 * RegimeApuracaoFiscal are value types, so if they are never set they read as DateTime.MinValue
 * and 0.
 */
using System;
using WebApi.Models.Endereco;

namespace WebApi.Models.Cliente
{
    public class ConsultaCadastroModel
    {
        private string nr_cnpj, nr_inscricao_estadual, ds_razao_social, ds_nome_fantasia;
        private DateTime dt_data_empresa;
        EnderecoModel endereco;
        private int ind_apuracao_fiscal;

        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string InscricaoEstadual { get => nr_inscricao_estadual; set => nr_inscricao_estadual = value; }
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        public DateTime DataEmpresa { get => dt_data_empresa; set => dt_data_empresa = value; }
        public EnderecoModel Endereco { get => endereco; set => endereco = value; }
        public int RegimeApuracaoFiscal { get => ind_apuracao_fiscal; set => ind_apuracao_fiscal = value; }
    }
}
