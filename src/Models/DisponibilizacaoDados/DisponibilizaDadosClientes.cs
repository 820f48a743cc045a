/*
 * Carries the filter input and the nested result rows for the Clientes data query.
 * DisponibilizaDadosClientes is the filter set plus paging numbers. Its constructor fills every
 * field with a non-null default (string.Empty, DateTime.MinValue, int.MinValue or false), so a
 * property the caller never sets reads as that value rather than null.
 * DisponibilizaDadosRelatorioClientes is one result row and owns a tree of lists: Executivos, plus
 * Enderecos, where each address holds Pessoas and each person holds Telefones. None of the result
 * classes has a constructor, so each of those lists stays null until assigned.
 */
using System;

namespace WebApi.Models.DisponibilizacaoDados
{
    /// <summary>
    /// The defaults are sentinels, so a nullable property such as DataCadastroDe has HasValue true
    /// even when no date was supplied. Telling an unset filter apart means comparing against
    /// DateTime.MinValue, int.MinValue or string.Empty.
    /// </summary>
    public class DisponibilizaDadosClientes
    {
        private string ds_razao_social;
        private string ds_nome_fantasia;
        private string nr_cpf;
        private string nr_cnpj;
        private DateTime? dt_inclusao_de;
        private DateTime? dt_inclusao_ate;
        private string ds_tipo_cliente;
        private string ds_grupo_cliente;
        private string pais;
        /// <summary>
        /// fg_ativo is a plain bool, so its false default looks the same as a false the caller
        /// chose.
        /// </summary>
        private bool fg_ativo;
        private int? cd_cliente;
        /// <summary>
        /// Both paging fields default to int.MinValue (-2147483648), not to 0 or 1, so an unset
        /// page reads as that number.
        /// </summary>
        private int? page_number;
        private int? page_count;
        private string ds_apuracao_fiscal;
        private string ds_regiao;

        
        public string RazaoSocial { get => ds_razao_social; set => ds_razao_social = value; }
        public string NomeFantasia { get => ds_nome_fantasia; set => ds_nome_fantasia = value; }
        public string Cpf { get => nr_cpf; set => nr_cpf = value; }
        public string Cnpj { get => nr_cnpj; set => nr_cnpj = value; }
        public string ApuracaoFiscal { get => ds_apuracao_fiscal; set => ds_apuracao_fiscal = value; }
        public string RegiaoCliente { get => ds_regiao; set => ds_regiao = value; }
        /// <summary>
        /// DataType is metadata from DataAnnotations and adds no validation, so DataCadastroDe and
        /// DataCadastroAte may come in any order, or both unset.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataCadastroDe { get => dt_inclusao_de; set => dt_inclusao_de = value; }
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.DateTime)]
        public DateTime? DataCadastroAte { get => dt_inclusao_ate; set => dt_inclusao_ate = value; }
        /// <summary>
        /// DataType.Text is metadata only, so TipoCliente stays a free string.
        /// </summary>
        [System.ComponentModel.DataAnnotations.DataType(System.ComponentModel.DataAnnotations.DataType.Text)]
        public string TipoCliente { get => ds_tipo_cliente; set => ds_tipo_cliente = value; }
        public string GrupoCliente { get => ds_grupo_cliente; set => ds_grupo_cliente = value; }
        public string Pais { get => pais; set => pais = value; }
        public bool Ativo { get => fg_ativo; set => fg_ativo = value; }
        public int? CodigoCliente { get => cd_cliente; set => cd_cliente = value; }
        public int? PageNumber { get => page_number; set => page_number = value; }
        public int? PageCount { get => page_count; set => page_count = value; }
        
        
        /// <summary>
        /// Runs before an object initializer or a binder assigns properties. Any property they set
        /// overwrites its sentinel, and the rest keep it.
        /// </summary>
        public DisponibilizaDadosClientes()
        {
            this.ds_apuracao_fiscal = string.Empty;
            this.ds_regiao = string.Empty;
            this.ds_razao_social = string.Empty;
            this.ds_nome_fantasia = string.Empty;
            this.nr_cpf = string.Empty;
            this.nr_cnpj = string.Empty;
            this.dt_inclusao_de = DateTime.MinValue;
            this.dt_inclusao_ate = DateTime.MinValue;
            this.ds_tipo_cliente = string.Empty;
            this.ds_grupo_cliente = string.Empty;
            this.pais = string.Empty;
            this.fg_ativo = false;
            this.cd_cliente = int.MinValue;
            this.page_number = int.MinValue;
            this.page_count = int.MinValue;
        }
    }

    /// <summary>
    /// One report row. All fourteen scalar fields have properties, and because no constructor sets
    /// defaults, unset strings and dates are null here rather than empty or MinValue.
    /// </summary>
    public class DisponibilizaDadosRelatorioClientes
    {
        private int? codigocliente;
        private string razaosocial;
        private string nomefantasia;
        private string documentofiscal;
        private string inscricaoestadual;
        private string regiaocliente;
        private string tipocliente;
        private string grupocliente;
        private string condicaofaturamento;
        private DateTime? datacadastro;
        private string apuracaofiscal;
        private string formapagamento;
        private string bancopadrao;
        private string pais;

        /// <summary>
        /// Child collections. A null list and an empty list are distinct states, and this class
        /// creates neither.
        /// </summary>
        private System.Collections.Generic.List<ExecutivosContaRelatorio> executivos;
        private System.Collections.Generic.List<EnderecosRelatorio> enderecos;

        public int? CodigoCliente { get => codigocliente; set => codigocliente = value; }
        public string RazaoSocial { get => razaosocial; set => razaosocial = value; }
        public string NomeFantasia { get => nomefantasia; set => nomefantasia = value; }
        public string DocumentoFiscal { get => documentofiscal; set => documentofiscal = value; }
        public string InscricaoEstadual { get => inscricaoestadual; set => inscricaoestadual = value; }
        public string RegiaoCliente { get => regiaocliente; set => regiaocliente = value; }
        public string TipoCliente { get => tipocliente; set => tipocliente = value; }
        public string GrupoCliente { get => grupocliente; set => grupocliente = value; }
        public string CondicaoFaturamento { get => condicaofaturamento; set => condicaofaturamento = value; }
        public DateTime? DataCadastro { get => datacadastro; set => datacadastro = value; }
        public string ApuracaoFiscal { get => apuracaofiscal; set => apuracaofiscal = value; }
        public string FormaPagamento { get => formapagamento; set => formapagamento = value; }
        public string BancoPadrao { get => bancopadrao; set => bancopadrao = value; }
        public string Pais { get => pais; set => pais = value; }

        public System.Collections.Generic.List<ExecutivosContaRelatorio> Executivos { get => executivos; set => executivos = value; }
        public System.Collections.Generic.List<EnderecosRelatorio> Enderecos { get => enderecos; set => enderecos = value; }
    }

    /// <summary>
    /// Leaf row of the Executivos list, exposing the name and email strings as its public
    /// properties.
    /// </summary>
    public class ExecutivosContaRelatorio
    {
        private string ds_nome_executivo;
        private int? codigoexecutivo;
        private int? codigocliente;
        private string emailexecutivo;

        public string NomeExecutivo { get => ds_nome_executivo; set => ds_nome_executivo = value; }
        public string EmailExecutivo { get => emailexecutivo; set => emailexecutivo = value; }
    }

    /// <summary>
    /// Middle level of the tree, under Enderecos, with eight string properties and a Pessoas list.
    /// NumeroEndereco and CepEndereco are strings, so leading zeros and punctuation are kept as
    /// received.
    /// </summary>
    public class EnderecosRelatorio
    {
        private int? codigocliente;
        private int? codigoendereco;
        private string tipoendereco;
        private string descricaoendereco;
        private string numeroendereco;
        private string complementoendereco;
        private string bairroendereco;
        private string cependereco;
        private string cidadeendereco;
        private string ufendereco;

        private System.Collections.Generic.List<PessoasRelatorio> pessoas;

        public string TipoEndereco { get => tipoendereco; set => tipoendereco = value; }
        public string DescricaoEndereco { get => descricaoendereco; set => descricaoendereco = value; }
        public string NumeroEndereco { get => numeroendereco; set => numeroendereco = value; }
        public string ComplementoEndereco { get => complementoendereco; set => complementoendereco = value; }
        public string BairroEndereco { get => bairroendereco; set => bairroendereco = value; }
        public string CepEndereco { get => cependereco; set => cependereco = value; }
        public string CidadeEndereco { get => cidadeendereco; set => cidadeendereco = value; }
        public string UfEndereco { get => ufendereco; set => ufendereco = value; }

        public System.Collections.Generic.List<PessoasRelatorio> Pessoas { get => pessoas; set => pessoas = value; }
    }

    /// <summary>
    /// Person entry under an address, holding the Telefones list, which is the deepest level of the
    /// tree.
    /// </summary>
    public class PessoasRelatorio
    {
        private int? codigocliente;
        private int? codigoendereco;
        private int? codigopessoa;
        private string nomepessoa;
        private string emailpessoa;
        private string cargopessoa;

        private System.Collections.Generic.List<TelefonesRelatorio> telefones;

        public string NomePessoa { get => nomepessoa; set => nomepessoa = value; }
        public string EmailPessoa { get => emailpessoa; set => emailpessoa = value; }
        public string CargoPessoa { get => cargopessoa; set => cargopessoa = value; }

        public System.Collections.Generic.List<TelefonesRelatorio> Telefones { get => telefones; set => telefones = value; }
    }

    /// <summary>
    /// Phone entry whose number is split across three string properties, DdiTelefone, DddTelefone
    /// and NumeroTelefone. Whoever reads them joins them, and any leading zeros survive.
    /// </summary>
    public class TelefonesRelatorio
    {
        private int? codigocliente;
        private int? codigoendereco;
        private int? codigopessoa;
        private int? codigotelefone;
        private string tipotelefone;
        private string ddi_telefone;
        private string ddd_telefone;
        private string numerotelefone;

        public string TipoTelefone { get => tipotelefone; set => tipotelefone = value; }
        public string DdiTelefone { get => ddi_telefone; set => ddi_telefone = value; }
        public string DddTelefone { get => ddd_telefone; set => ddd_telefone = value; }
        public string NumeroTelefone { get => numerotelefone; set => numerotelefone = value; }
    }
}
