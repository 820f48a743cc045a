/*
 * Holds one flat record of text, date, whole-number and decimal values, each kept in its own
 * private field behind a public property with a plain getter and setter, so reading or writing one
 * property touches only its own field and no two members share state. No call order is needed: a
 * new instance starts with every string and nullable value at null and DataInclusaoRegistro at
 * DateTime.MinValue, and any subset can be filled in any order. Totals, tax amounts and the
 * several dates sit side by side and none is derived from another, so whoever fills the row must
 * supply each one.
 */
using System;
using System.Web;
namespace WebApi.Models.DisponibilizacaoDados
{
    /// <summary>
    /// One row of the billing report, holding one invoice item with its issuer, customer, carrier,
    /// product, tax and sales order data. It does no checks and computes nothing, so every value
    /// arrives as the caller sets it.
    /// </summary>
    public class DisponibilizaDadosRelatorioFaturamento
    {
        /// <summary>
        /// Every string field starts as null, not as an empty string, until its setter runs; code
        /// that reads these properties and concatenates, trims or compares them has to handle null
        /// for any column the filler left unset.
        /// </summary>
        private string empresa;
        #region LinhasCabecalho 
        public string Empresa { get { return empresa; } set { empresa = value; } }

        private string empresacoligada;
        public string EmpresaColigada { get { return empresacoligada; } set { empresacoligada = value; } }

        /// <summary>
        /// This is the one DateTime here that is not nullable, so when it is never set it reads as
        /// DateTime.MinValue instead of null. A consumer cannot detect "not set" with a null check
        /// and must compare against DateTime.MinValue. Changing the type to DateTime? would change
        /// that default for every reader.
        /// </summary>
        private DateTime datainclusaoregistro;
        public DateTime DataInclusaoRegistro { get { return datainclusaoregistro; } set { datainclusaoregistro = value; } }

        private string situacaonfe;
        public string SituacaoNFe { get { return situacaonfe; } set { situacaonfe = value; } }

        private string tipomovimentacaonfe;
        public string TipoMovimentacaoNFe { get { return tipomovimentacaonfe; } set { tipomovimentacaonfe = value; } }

        private string razaosocial;
        public string RazaoSocial { get { return razaosocial; } set { razaosocial = value; } }

        private string documentofiscal;
        public string DocumentoFiscal { get { return documentofiscal; } set { documentofiscal = value; } }

        private string inscricaoestadual;
        public string InscricaoEstadual { get { return inscricaoestadual; } set { inscricaoestadual = value; } }

        private string enderecocliente;
        public string EnderecoCliente { get { return enderecocliente; } set { enderecocliente = value; } }

        private string bairrocliente;
        public string BairroCliente { get { return bairrocliente; } set { bairrocliente = value; } }

        private string cepcliente;
        public string CEPCliente { get { return cepcliente; } set { cepcliente = value; } }

        private string municipiocliente;
        public string MunicipioCliente { get { return municipiocliente; } set { municipiocliente = value; } }

        private string telefonecliente;
        public string TelefoneCliente { get { return telefonecliente; } set { telefonecliente = value; } }

        private string ufcliente;
        public string UFCliente { get { return ufcliente; } set { ufcliente = value; } }

        /// <summary>
        /// Nullable, so null means no date was supplied. Nothing orders the dates against each
        /// other, so a row can hold an exit or entry date earlier than its issue date.
        /// </summary>
        private DateTime? dataemissao;
        public DateTime? DataEmissao { get { return dataemissao; } set { dataemissao = value; } }

        /// <summary>
        /// The property name and its backing field name differ. Only the property is visible
        /// outside the class, so the field can be renamed freely, but renaming the property changes
        /// the member that outside code uses.
        /// </summary>
        private DateTime? datadesaidaentrada;
        public DateTime? DataSaidaEntrada { get { return datadesaidaentrada; } set { datadesaidaentrada = value; } }

        private string responsavelfrete;
        public string ResponsavelFrete { get { return responsavelfrete; } set { responsavelfrete = value; } }

        private string placatransporte;
        public string PlacaTransporte { get { return placatransporte; } set { placatransporte = value; } }

        private string ufplacatransporte;
        public string UFPlacaTransporte { get { return ufplacatransporte; } set { ufplacatransporte = value; } }

        private string razaosocialtransportador;
        public string RazaoSocialTransportador { get { return razaosocialtransportador; } set { razaosocialtransportador = value; } }

        private string cnpjtransportador;
        public string CNPJTransportador { get { return cnpjtransportador; } set { cnpjtransportador = value; } }

        private string inscricaoestadualtransportador;
        public string InscricaoEstadualTransportador { get { return inscricaoestadualtransportador; } set { inscricaoestadualtransportador = value; } }

        private string enderecotransportador;
        public string EnderecoTransportador { get { return enderecotransportador; } set { enderecotransportador = value; } }

        private string bairrotransportador;
        public string BairroTransportador { get { return bairrotransportador; } set { bairrotransportador = value; } }

        private string ceptransportador;
        /// <summary>
        /// Backed by ceptransportador. Callers see only the name CEPEnderecoTransportador, while
        /// the other carrier members follow a Name/Transportador pattern without the word Endereco.
        /// </summary>
        public string CEPEnderecoTransportador { get { return ceptransportador; } set { ceptransportador = value; } }

        private string municipiotransportador;
        public string MunicipioTransportador { get { return municipiotransportador; } set { municipiotransportador = value; } }

        private string uftransportador;
        public string UFTransportador { get { return uftransportador; } set { uftransportador = value; } }

        private string observacaonfe;
        public string ObservacaoNFe { get { return observacaonfe; } set { observacaonfe = value; } }

        /// <summary>
        /// Stored as int?, while SerieNFe and ModeloNFe are strings. A number written as 000123 and
        /// set as 123 keeps no leading zeros here, whereas the string columns keep exactly the
        /// characters given. Null means no number was set, which differs from 0.
        /// </summary>
        private int? numeronfe;
        public int? NumeroNFe { get { return numeronfe; } set { numeronfe = value; } }

        /// <summary>
        /// The volume count is text, so no arithmetic or range check applies, and "2" and "02" are
        /// stored as different values.
        /// </summary>
        private string quantidadevolumes;
        public string QuantidadeVolumes { get { return quantidadevolumes; } set { quantidadevolumes = value; } }

        private string especievolumes;
        public string EspecieVolumes { get { return especievolumes; } set { especievolumes = value; } }

        /// <summary>
        /// MarcaVolumes is backed by the field named marca. The names differ, so a search for the
        /// property name will not find its field.
        /// </summary>
        private string marca;
        public string MarcaVolumes { get { return marca; } set { marca = value; } }

        private string numerovolumes;
        public string NumeroVolumes { get { return numerovolumes; } set { numerovolumes = value; } }

        /// <summary>
        /// Both weights are decimal? and nothing checks that PesoBruto is at least PesoLiquido. For
        /// example, a gross 10.5 and a net 12 are stored unchanged. Null means no weight was
        /// supplied, which differs from 0.
        /// </summary>
        private decimal? pesobruto;
        public decimal? PesoBruto { get { return pesobruto; } set { pesobruto = value; } }

        private decimal? pesoliquido;
        public decimal? PesoLiquido { get { return pesoliquido; } set { pesoliquido = value; } }

        /// <summary>
        /// CNPJEmitente and CPFEmitente are independent, so both, one or neither may be filled.
        /// Setting one does not clear the other.
        /// </summary>
        private string cnpjemitente;
        public string CNPJEmitente { get { return cnpjemitente; } set { cnpjemitente = value; } }

        private string cpfemitente;
        public string CPFEmitente { get { return cpfemitente; } set { cpfemitente = value; } }

        private string razaosocialemitente;
        public string RazaoSocialEmitente { get { return razaosocialemitente; } set { razaosocialemitente = value; } }

        private string nomefantasiaemitente;
        public string NomeFantasiaEmitente { get { return nomefantasiaemitente; } set { nomefantasiaemitente = value; } }

        private string enderecoemitente;
        public string EnderecoEmitente { get { return enderecoemitente; } set { enderecoemitente = value; } }

        private string numeroenderecoemitente;
        public string NumeroEnderecoEmitente { get { return numeroenderecoemitente; } set { numeroenderecoemitente = value; } }

        private string complementoenderecoemitente;
        public string ComplementoEnderecoEmitente { get { return complementoenderecoemitente; } set { complementoenderecoemitente = value; } }

        private string bairroemitente;
        public string BairroEmitente { get { return bairroemitente; } set { bairroemitente = value; } }

        private string cidadeemitente;
        public string CidadeEmitente { get { return cidadeemitente; } set { cidadeemitente = value; } }

        private string ufemitente;
        public string UFEmitente { get { return ufemitente; } set { ufemitente = value; } }

        private string cepemitente;
        public string CEPEmitente { get { return cepemitente; } set { cepemitente = value; } }

        private string telefoneemitente;
        public string TelefoneEmitente { get { return telefoneemitente; } set { telefoneemitente = value; } }

        private string inscricaoestadualemitente;
        public string InscricaoEstadualEmitente { get { return inscricaoestadualemitente; } set { inscricaoestadualemitente = value; } }

        /// <summary>
        /// The backing field's spelling does not match the property name letter for letter. Outside
        /// code reaches the value only through InscricaoEstadualSubstituicaoTributariaEmitente.
        /// </summary>
        private string inscricaoestadulsubstituicaotributariaemitente;
        public string InscricaoEstadualSubstituicaoTributariaEmitente { get { return inscricaoestadulsubstituicaotributariaemitente; } set { inscricaoestadulsubstituicaotributariaemitente = value; } }

        private string inscricaomunicipalemitente;
        public string InscricaoMunicipalEmitente { get { return inscricaomunicipalemitente; } set { inscricaomunicipalemitente = value; } }

        private string inscricaomunicipalemitentesubstituicaotributaria;
        public string InscricaoMunicipalSubstituicaoTributariaEmitente { get { return inscricaomunicipalemitentesubstituicaotributaria; } set { inscricaomunicipalemitentesubstituicaotributaria = value; } }

        private string cnaeemitente;
        public string CNAEEmitente { get { return cnaeemitente; } set { cnaeemitente = value; } }

        /// <summary>
        /// Kept as a string, so any length or characters are accepted. ChaveNFeReferenciada below
        /// is a separate field and is not linked to this key.
        /// </summary>
        private string chavenfe;
        public string ChaveNFe { get { return chavenfe; } set { chavenfe = value; } }

        private string numerodocumentoimportacao;
        public string NumeroDocumentoImportacao { get { return numerodocumentoimportacao; } set { numerodocumentoimportacao = value; } }

        /// <summary>
        /// Holds date and time together in one DateTime?. DataSaidaEntrada above is a separate
        /// field, so the two can hold different moments, because neither setter touches the other.
        /// </summary>
        private DateTime? datahoraentradasaida;
        public DateTime? DataHoraEntradaSaida { get { return datahoraentradasaida; } set { datahoraentradasaida = value; } }

        private string codigoufexportacao;
        public string CodigoUFExportacao { get { return codigoufexportacao; } set { codigoufexportacao = value; } }

        private string localembarqueexportacao;
        public string LocalEmbarqueExportacao { get { return localembarqueexportacao; } set { localembarqueexportacao = value; } }

        private string serienfe;
        public string SerieNFe { get { return serienfe; } set { serienfe = value; } }

        private string modelonfe;
        public string ModeloNFe { get { return modelonfe; } set { modelonfe = value; } }

        private string numerorpsnfservico;
        public string NumeroRPSNFServico { get { return numerorpsnfservico; } set { numerorpsnfservico = value; } }

        private string tipovendapresencial;
        public string TipoVendaPresencial { get { return tipovendapresencial; } set { tipovendapresencial = value; } }

        /// <summary>
        /// Backed by chavedanfereferenciada. Callers use only the name ChaveNFeReferenciada.
        /// </summary>
        private string chavedanfereferenciada;
        public string ChaveNFeReferenciada { get { return chavedanfereferenciada; } set { chavedanfereferenciada = value; } }

        private string tiponfe;
        public string TipoNFe { get { return tiponfe; } set { tiponfe = value; } }

        private string cpfconsumidorfinal;
        public string CPFConsumidorFinal { get { return cpfconsumidorfinal; } set { cpfconsumidorfinal = value; } }

        /// <summary>
        /// NFeComplementar and NFePresente are strings rather than booleans. The text that marks
        /// yes or no is whatever the filler writes, and this class defines no fixed set.
        /// </summary>
        private string nfecomplementar;
        public string NFeComplementar { get { return nfecomplementar; } set { nfecomplementar = value; } }

        private string nfepresente;
        public string NFePresente { get { return nfepresente; } set { nfepresente = value; } }

        private string codigoproduto;
        public string CodigoProduto { get { return codigoproduto; } set { codigoproduto = value; } }

        private string descricaoproduto;
        public string DescricaoProduto { get { return descricaoproduto; } set { descricaoproduto = value; } }

        private string ncm;
        public string NCM { get { return ncm; } set { ncm = value; } }

        private string excecaofiscal;
        public string ExcecaoFiscal { get { return excecaofiscal; } set { excecaofiscal = value; } }

        private string unidademedida;
        public string UnidadeMedida { get { return unidademedida; } set { unidademedida = value; } }

        private string codigodebarras;
        public string CodigoBarras { get { return codigodebarras; } set { codigodebarras = value; } }

        private string codigofci;
        public string CodigoFCI { get { return codigofci; } set { codigofci = value; } }

        /// <summary>
        /// Quantity, unit price, discount and total are four independent decimal? fields. For
        /// example, Quantidade 3, ValorUnitario 10.00 and ValorDesconto 5.00 do not produce a
        /// ValorTotal of 25.00: ValorTotal stays null until it is set, and if it is set to 30.00 it
        /// keeps 30.00. A report sum has to use the stored values or compute its own.
        /// </summary>
        private decimal? quantidade;
        public decimal? Quantidade { get { return quantidade; } set { quantidade = value; } }

        private decimal? valorunitario;
        public decimal? ValorUnitario { get { return valorunitario; } set { valorunitario = value; } }

        private decimal? valordesconto;
        public decimal? ValorDesconto { get { return valordesconto; } set { valordesconto = value; } }

        private decimal? valortotal;
        public decimal? ValorTotal { get { return valortotal; } set { valortotal = value; } }

        /// <summary>
        /// Stored with no rounding. A value such as 12.345 keeps all three decimal places, because
        /// assigning to a decimal does not round it.
        /// </summary>
        private decimal? valorfrete;
        public decimal? ValorFrete { get { return valorfrete; } set { valorfrete = value; } }

        private decimal? valorseguro;
        public decimal? ValorSeguro { get { return valorseguro; } set { valorseguro = value; } }

        private decimal? valordespesasacessorias;
        public decimal? ValorDespesasAcessorias { get { return valordespesasacessorias; } set { valordespesasacessorias = value; } }

        /// <summary>
        /// CFOP, origin and the situation codes are strings, so each code is kept exactly as given,
        /// including leading zeros. No lookup checks them against a list.
        /// </summary>
        private string cfop;
        public string CFOP { get { return cfop; } set { cfop = value; } }

        private string origemmercadoria;
        public string OrigemMercadoria { get { return origemmercadoria; } set { origemmercadoria = value; } }

        private string codigosituacaotributariaicms;
        public string CodigoSituacaoTributariaICMS { get { return codigosituacaotributariaicms; } set { codigosituacaotributariaicms = value; } }

        private string modalidadebasedecalculoicms;
        public string ModalidadeBaseCalculoICMS { get { return modalidadebasedecalculoicms; } set { modalidadebasedecalculoicms = value; } }

        /// <summary>
        /// Base, rate and amount are separate fields, and ValorICMS is not derived from them. With
        /// ValorBaseCalculoICMS 100.00 and PercentualAliquotaICMS 18, ValorICMS reads null until it
        /// is set. A set value of 20.00 is kept even though 18 percent of 100.00 is 18.00.
        /// </summary>
        private decimal? valorbasedecalculoicms;
        public decimal? ValorBaseCalculoICMS { get { return valorbasedecalculoicms; } set { valorbasedecalculoicms = value; } }

        /// <summary>
        /// Percent fields accept any decimal, so whether 18 or 0.18 stands for the same rate
        /// depends on the filler. Nothing here scales or bounds them, so negative values and values
        /// above 100 are stored as well.
        /// </summary>
        private decimal? percentualaliquotaicms;
        public decimal? PercentualAliquotaICMS { get { return percentualaliquotaicms; } set { percentualaliquotaicms = value; } }

        /// <summary>
        /// The reduction percentage is not applied to ValorBaseCalculoICMS, so the base keeps
        /// whatever value was set, whether reduced or not.
        /// </summary>
        private decimal? percentualreducaobasecalculoicms;
        public decimal? PercentualReducaoBaseCalculoICMS { get { return percentualreducaobasecalculoicms; } set { percentualreducaobasecalculoicms = value; } }

        private decimal? valoricms;
        public decimal? ValorICMS { get { return valoricms; } set { valoricms = value; } }

        private decimal? percentualdiferimento;
        public decimal? PercentualDiferimento { get { return percentualdiferimento; } set { percentualdiferimento = value; } }

        private decimal? percentualaliquotaicmsinterestadual;
        public decimal? PercentualAliquotaICMSInterestadual { get { return percentualaliquotaicmsinterestadual; } set { percentualaliquotaicmsinterestadual = value; } }

        /// <summary>
        /// IVA is a plain decimal? that is not applied to any base. ValorBaseCalculoICMSST holds
        /// exactly what was set, and setting IVA later does not change it.
        /// </summary>
        private decimal? valorbasedecalculoicmsst;
        public decimal? ValorBaseCalculoICMSST { get { return valorbasedecalculoicmsst; } set { valorbasedecalculoicmsst = value; } }

        private decimal? iva;
        public decimal? IVA { get { return iva; } set { iva = value; } }

        private decimal? percentualaliquotaicmsst;
        public decimal? PercentualAliquotaICMSST { get { return percentualaliquotaicmsst; } set { percentualaliquotaicmsst = value; } }

        /// <summary>
        /// The destination and sender share fields are never summed or compared. A destination
        /// value of 60.00 and a sender value of 40.00 are not checked against any total.
        /// </summary>
        private decimal? basecalculoicmspartilhadodestino;
        public decimal? BaseCalculoICMSPartilhadoDestino { get { return basecalculoicmspartilhadodestino; } set { basecalculoicmspartilhadodestino = value; } }
      
        private decimal? percentualaliquotaicmspartilhadodestino;
        public decimal? PercentualAliquotaICMSPartilhadoDestino { get { return percentualaliquotaicmspartilhadodestino; } set { percentualaliquotaicmspartilhadodestino = value; } }

        private decimal? valoricmspartilhadodestino;
        public decimal? ValorICMSPartilhadoDestino { get { return valoricmspartilhadodestino; } set { valoricmspartilhadodestino = value; } }

        /// <summary>
        /// Outside code sees this property's capitalization exactly as written, so renaming it to
        /// match its neighbours changes the member name that callers use.
        /// </summary>
        private decimal? valoricmspartilharemetente;
        public decimal? ValorICMSPartilharemetente { get { return valoricmspartilharemetente; } set { valoricmspartilharemetente = value; } }

        /// <summary>
        /// The fund's base, rate and value follow the same pattern as the tax fields above: three
        /// independent decimal? fields, none computed from the others. The ST variants below are
        /// likewise not derived from these.
        /// </summary>
        private decimal? valorbasecalculofundopobrezaicms;
        public decimal? ValorBaseCalculoFundoPobrezaICMS { get { return valorbasecalculofundopobrezaicms; } set { valorbasecalculofundopobrezaicms = value; } }

        private decimal? percentualaliquotafundopobreza;
        public decimal? PercentualAliquotaFundoPobreza { get { return percentualaliquotafundopobreza; } set { percentualaliquotafundopobreza = value; } }

        private decimal? valorfundopobreza;
        public decimal? ValorFundoPobreza { get { return valorfundopobreza; } set { valorfundopobreza = value; } }

        private decimal? valorbasecalculofundopobrezaicmsst;
        public decimal? ValorBaseCalculoFundoPobrezaICMSST { get { return valorbasecalculofundopobrezaicmsst; } set { valorbasecalculofundopobrezaicmsst = value; } }

        private decimal? valorfundopobrezaicmsst;
        public decimal? ValorFundoPobrezaICMSST { get { return valorfundopobrezaicmsst; } set { valorfundopobrezaicmsst = value; } }

        private string modalidadebasedecalculoicmsst;
        public string ModalidadeBaseCalculoICMSST { get { return modalidadebasedecalculoicmsst; } set { modalidadebasedecalculoicmsst = value; } }

        /// <summary>
        /// The IPI code is text, and the IPI base, rate and amount are independent decimal? values.
        /// A null rate means none was supplied and does not read as zero.
        /// </summary>
        private string codigosituacaotributariaipi;
        public string CodigoSituacaoTributariaIPI { get { return codigosituacaotributariaipi; } set { codigosituacaotributariaipi = value; } }

        private decimal? valorbasecalculoipi;
        public decimal? ValorBaseCalculoIPI { get { return valorbasecalculoipi; } set { valorbasecalculoipi = value; } }

        private decimal? aliquotaipi;
        public decimal? AliquotaIPI { get { return aliquotaipi; } set { aliquotaipi = value; } }

        private decimal? valoripi;
        public decimal? ValorIPI { get { return valoripi; } set { valoripi = value; } }

        /// <summary>
        /// Declaration order has no effect in this class. ValorICMSST sits after the IPI fields but
        /// is an independent value like the ICMS ST base and rate declared earlier.
        /// </summary>
        private decimal? valoricmsst;
        public decimal? ValorICMSST { get { return valoricmsst; } set { valoricmsst = value; } }

        /// <summary>
        /// PIS and COFINS each repeat the same pattern of a text code followed by base, rate and
        /// amount. For example, a base of 200.00 with a rate of 1.65 leaves ValorPIS null until a
        /// value is set.
        /// </summary>
        private string codigosituacaotributariapis;
        public string CodigoSituacaoTributariaPIS { get { return codigosituacaotributariapis; } set { codigosituacaotributariapis = value; } }

        private decimal? valorbasecalculopis;
        public decimal? ValorBaseCalculoPIS { get { return valorbasecalculopis; } set { valorbasecalculopis = value; } }

        private decimal? percentualaliquotapis;
        public decimal? PercentualAliquotaPIS { get { return percentualaliquotapis; } set { percentualaliquotapis = value; } }

        private decimal? valorpis;
        public decimal? ValorPIS { get { return valorpis; } set { valorpis = value; } }

        private string codigosituacaotributariacofins;
        public string CodigoSituacaoTributariaCOFINS { get { return codigosituacaotributariacofins; } set { codigosituacaotributariacofins = value; } }

        private decimal? valorbasecalculocofins;
        public decimal? ValorBaseCalculoCOFINS { get { return valorbasecalculocofins; } set { valorbasecalculocofins = value; } }

        private decimal? percentualaliquotacofins;
        public decimal? PercentualAliquotaCOFINS { get { return percentualaliquotacofins; } set { percentualaliquotacofins = value; } }

        private decimal? valorcofins;
        public decimal? ValorCOFINS { get { return valorcofins; } set { valorcofins = value; } }

        /// <summary>
        /// The import tax base, rate and amount and the related IOF and customs values are
        /// independent. ValorImpostoImportacao is not computed from the base and rate.
        /// </summary>
        private decimal? valorbasecalculoimpostoimportacao;
        public decimal? ValorBaseCalculoImpostoImportacao { get { return valorbasecalculoimpostoimportacao; } set { valorbasecalculoimpostoimportacao = value; } }

        private decimal? percentualaliqotaimpostoimportacao;
        public decimal? PercentualAliquotaImpostoImportacao { get { return percentualaliqotaimpostoimportacao; } set { percentualaliqotaimpostoimportacao = value; } }

        private decimal? valorimpostoimportacao;
        public decimal? ValorImpostoImportacao { get { return valorimpostoimportacao; } set { valorimpostoimportacao = value; } }

        private decimal? valoriofimportacao;
        public decimal? ValorIOFImportacao { get { return valoriofimportacao; } set { valoriofimportacao = value; } }

        /// <summary>
        /// Callers must use the property name exactly as spelled here, because the property is the
        /// only public way to reach this value.
        /// </summary>
        private decimal? valordespesaaduaneiraimpostacao;
        public decimal? ValorDespesaAduaneiraImpostacao { get { return valordespesaaduaneiraimpostacao; } set { valordespesaaduaneiraimpostacao = value; } }

        /// <summary>
        /// The credit percentage and credit value are stored separately, and neither is derived
        /// from the other or from ValorTotal.
        /// </summary>
        private decimal? percentualcreditoicmssimplesnacional;
        public decimal? PercentualCreditoICMSSimplesNacional { get { return percentualcreditoicmssimplesnacional; } set { percentualcreditoicmssimplesnacional = value; } }

        private decimal? valorcreditoicmssimplesnacional;
        public decimal? ValorCreditoICMSSimplesNacional { get { return valorcreditoicmssimplesnacional; } set { valorcreditoicmssimplesnacional = value; } }

        private decimal? percentualaliquotaimpostosobreservico;
        public decimal? PercentualAliquotaImpostoSobreServico { get { return percentualaliquotaimpostosobreservico; } set { percentualaliquotaimpostosobreservico = value; } }

        private decimal? valorimpostosobreservico;
        public decimal? ValorImpostoSobreServico { get { return valorimpostosobreservico; } set { valorimpostosobreservico = value; } }

        /// <summary>
        /// The service-tax withholding values and their bases are all independent decimal? fields.
        /// ValorBaseIRFFImpostoSobreServico, declared further down, is backed by a field spelled
        /// valorbaseirrfimpostosobreservico, so a search by one spelling will not find the other.
        /// </summary>
        private decimal? valorirffimpostosobreservico;
        public decimal? ValorIRFFImpostoSobreServico { get { return valorirffimpostosobreservico; } set { valorirffimpostosobreservico = value; } }

        private decimal? valorinssimpostosobreservico;
        public decimal? ValorINSSImpostoSobreServico { get { return valorinssimpostosobreservico; } set { valorinssimpostosobreservico = value; } }

        private decimal? valornaotributadoicmssobreservico;
        public decimal? ValorNaoTributadoICMSSobreServico { get { return valornaotributadoicmssobreservico; } set { valornaotributadoicmssobreservico = value; } }

        private decimal? valorretencaoprevidenciariaimpostosobreservico;
        public decimal? ValorRetencaoPrevidenciariaImpostoSobreServico { get { return valorretencaoprevidenciariaimpostosobreservico; } set { valorretencaoprevidenciariaimpostosobreservico = value; } }

        private decimal? valorbaseirrfimpostosobreservico;
        public decimal? ValorBaseIRFFImpostoSobreServico { get { return valorbaseirrfimpostosobreservico; } set { valorbaseirrfimpostosobreservico = value; } }

        private decimal? valorbasedecalculoretencaoprevidenciariaimpostosobreservico;
        public decimal? ValorBaseCalculoRetencaoPrevidenciariaImpostoSobreServico { get { return valorbasedecalculoretencaoprevidenciariaimpostosobreservico; } set { valorbasedecalculoretencaoprevidenciariaimpostosobreservico = value; } }

        private decimal? valorretencaocofinsimpostosobreservico;
        public decimal? ValorRetencaoCOFINSImpostoSobreServico { get { return valorretencaocofinsimpostosobreservico; } set { valorretencaocofinsimpostosobreservico = value; } }

        private decimal? valorretencaocsllimpostosobreservico;
        public decimal? ValorRetencaoCSLLImpostoSobreServico { get { return valorretencaocsllimpostosobreservico; } set { valorretencaocsllimpostosobreservico = value; } }

        private decimal? valorretencaopisimpostosobreservico;
        public decimal? ValorRetencaoPISImpostoSobreServico { get { return valorretencaopisimpostosobreservico; } set { valorretencaopisimpostosobreservico = value; } }

        /// <summary>
        /// The total and the percentage are not linked. A percentage of 30 with a ValorTotal of
        /// 100.00 does not make this total 30.00, and it stays null until it is set.
        /// </summary>
        private decimal? valortotalimpostosleidatransparencia;
        public decimal? ValorTotalImpostosLeiDaTransparencia { get { return valortotalimpostosleidatransparencia; } set { valortotalimpostosleidatransparencia = value; } }

        private decimal? percentualimpostosleidatransparencia;
        public decimal? PercentualImpostosLeiDaTransparencia { get { return percentualimpostosleidatransparencia; } set { percentualimpostosleidatransparencia = value; } }

        /// <summary>
        /// The reason code is text. The SUFRAMA rate, value and base below are independent decimal?
        /// fields with no calculation between them.
        /// </summary>
        private string codigomotivodesoneracaoicms;
        public string CodigoMotivoDesoneracaoICMS { get { return codigomotivodesoneracaoicms; } set { codigomotivodesoneracaoicms = value; } }

        private decimal? percentualaliquotaicmsdesoneracaosuframa;
        public decimal? PercentualAliquotaICMSDesoneracaoSUFRAMA { get { return percentualaliquotaicmsdesoneracaosuframa; } set { percentualaliquotaicmsdesoneracaosuframa = value; } }

        private decimal? valoricmssuframa;
        public decimal? ValorICMSSUFRAMA { get { return valoricmssuframa; } set { valoricmssuframa = value; } }

        private decimal? valorbasedecalculoicmssuframa;
        public decimal? ValorBaseCalculoICMSSUFRAMA { get { return valorbasedecalculoicmssuframa; } set { valorbasedecalculoicmssuframa = value; } }

        /// <summary>
        /// The previously retained ST base and amount are kept apart from the current ST fields,
        /// and setting one group never changes the other.
        /// </summary>
        private decimal? valorbasecalculicmsstretidoanteriormente;
        public decimal? ValorBaseCalculoICMSSTRetidoAnteriormente { get { return valorbasecalculicmsstretidoanteriormente; } set { valorbasecalculicmsstretidoanteriormente = value; } }

        private decimal? valoricmsstretidoanteriormente;
        public decimal? ValorICMSSTRetidoAnteriormente { get { return valoricmsstretidoanteriormente; } set { valoricmsstretidoanteriormente = value; } }        
        
        private decimal? percentualreducaobasecalculoicmsst;
        public decimal? PercentualReducaoBaseCalculoICMSST { get { return percentualreducaobasecalculoicmsst; } set { percentualreducaobasecalculoicmsst = value; } }

        /// <summary>
        /// Free text with no length limit imposed here. Line breaks or separators inside it are
        /// kept as given.
        /// </summary>
        private string informacoesadicionaisdoitem;
        public string InformacoesAdicionaisDoItem { get { return informacoesadicionaisdoitem; } set { informacoesadicionaisdoitem = value; } }

        /// <summary>
        /// Null when no receipt date was supplied. CFOPRecebimento is a separate field from CFOP
        /// above, so the two codes can differ within one row.
        /// </summary>
        private DateTime? datarecebimento;
        public DateTime? DataRecebimento { get { return datarecebimento; } set { datarecebimento = value; } }

        private string cfoprecebimento;
        public string CFOPRecebimento { get { return cfoprecebimento; } set { cfoprecebimento = value; } }

        /// <summary>
        /// NomeFantasia is a separate field from NomeFantasiaEmitente, and setting one leaves the
        /// other unchanged.
        /// </summary>
        private string nomefantasia;
        public string NomeFantasia { get { return nomefantasia; } set { nomefantasia = value; } }

        private string nomeexecutivocontas;
        public string NomeExecutivoContas { get { return nomeexecutivocontas; } set { nomeexecutivocontas = value; } }

        /// <summary>
        /// DolarFaturamento is not applied to any amount. A ValorTotal of 500.00 with
        /// DolarFaturamento 5.00 does not yield 100.00 anywhere in this class, and CustoUnitario is
        /// likewise not compared with ValorUnitario.
        /// </summary>
        private decimal? dolarfaturamento;
        public decimal? DolarFaturamento { get { return dolarfaturamento; } set { dolarfaturamento = value; } }

        private decimal? custounitario;
        public decimal? CustoUnitario { get { return custounitario; } set { custounitario = value; } }

        /// <summary>
        /// Customer type, payment method and billing condition are free strings with no fixed set
        /// of allowed values in this class.
        /// </summary>
        private string tipocliente;
        public string TipoCliente { get { return tipocliente; } set { tipocliente = value; } }

        private string formapagamento;
        public string FormaPagamento { get { return formapagamento; } set { formapagamento = value; } }

        private string condicaofaturamento;
        public string CondicaoFaturamento { get { return condicaofaturamento; } set { condicaofaturamento = value; } }

        /// <summary>
        /// PedidoVendaSite is text and CodigoPedidoVenda is an int?, and the two are not linked.
        /// The int? only holds values up to 2,147,483,647, while the string accepts any text.
        /// </summary>
        private string pedidovendasite;
        public string PedidoVendaSite { get { return pedidovendasite; } set { pedidovendasite = value; } }

        private int? codigopedidovenda;
        public int? CodigoPedidoVenda { get { return codigopedidovenda; } set { codigopedidovenda = value; } }

        /// <summary>
        /// Null means no order date was supplied. It is not compared with DataEmissao, so an order
        /// dated after its invoice is stored as given.
        /// </summary>
        private DateTime? datapedido;
        public DateTime? DataPedido { get { return datapedido; } set { datapedido = value; } }

        /// <summary>
        /// Null means no customer code was set, which a reader must keep apart from a real code of
        /// 0.
        /// </summary>
        private int? codigocliente;
        public int? CodigoCliente { get { return codigocliente; } set { codigocliente = value; } }

        #endregion
    }
}
