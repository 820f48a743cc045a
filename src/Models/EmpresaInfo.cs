/*
 * Holds a company's settings for JSON serialization with Newtonsoft.Json: identity and folder
 * strings, billing type, logo paths, an activity code, a series of feature flags and a nullable
 * selected customer code. Connection_string carries JsonIgnore, so the serializer neither writes
 * nor reads it, while every other public property takes part. All properties are plain get/set
 * with no validation. Unset flags read false, Atividade reads 0 and strings read null.
 */
using Newtonsoft;
using Newtonsoft.Json;
using System.Web;

namespace WebApi.Models
{
    public class EmpresaInfo
    {
        private string _codigo;
        private string _pasta;
        private string _segmento_pasta;
        private string _tipo_faturamento;
        private string _nome;
        private string _logotipo;
        private string _logotipo_etiqueta;
        private bool _utiliza_indexacao_cambial;
        private int _atividade;
        private bool _beneficiadora;
        private bool _beneficiada;
        private bool _gnre_producao;
        private bool _utiliza_gnre;
        private bool _utiliza_procob;
        private bool _utiliza_sintegra_procob;
        private bool _utiliza_nfe;
        /// <summary>
        /// Nullable, so an unset value stays null and serializes as null instead of 0.
        /// </summary>
        private int? codigo_cliente_selecionado;
        private string connection_string;
        private bool _fg_wms_nao_controla_lote;
        private bool _bloqueada;
        private bool _utiliza_aplicativo;
        private bool _utiliza_bi;
        private bool _utiliza_systax;
        private bool _ambiente_nfe;
        private bool _utiliza_remessa_pagamento;

        /// <summary>
        /// The company code is a string here, unlike the int CodigoEmpresa in ClasseRetornoEmpresa.
        /// </summary>
        public string Codigo { get => _codigo; set => _codigo = value; }
        public string Pasta { get => _pasta; set => _pasta = value; }
        public string Segmento_pasta { get => _segmento_pasta; set => _segmento_pasta = value; }
        public string Tipo_faturamento { get => _tipo_faturamento; set => _tipo_faturamento = value; }
        public string Nome { get => _nome; set => _nome = value; }
        public string Logotipo { get => _logotipo; set => _logotipo = value; }
        public string Logotipo_etiqueta { get => _logotipo_etiqueta; set => _logotipo_etiqueta = value; }
        public int Atividade { get => _atividade; set => _atividade = value; }
        public bool Beneficiadora { get => _beneficiadora; set => _beneficiadora = value; }
        public bool Beneficiada { get => _beneficiada; set => _beneficiada = value; }
        public bool Gnre_producao { get => _gnre_producao; set => _gnre_producao = value; }
        public bool Utiliza_indexacao_cambial { get => _utiliza_indexacao_cambial; set => _utiliza_indexacao_cambial = value; }
        public bool Utiliza_gnre { get => _utiliza_gnre; set => _utiliza_gnre = value; }
        public bool Utiliza_procob { get => _utiliza_procob; set => _utiliza_procob = value; }
        public bool Utiliza_sintegra_procob { get => _utiliza_sintegra_procob; set => _utiliza_sintegra_procob = value; }
        public bool Utiliza_nfe { get => _utiliza_nfe; set => _utiliza_nfe = value; }
        public bool Ambiente_nfe { get => _ambiente_nfe; set => _ambiente_nfe = value; }
        public bool Utiliza_remessa_pagamento { get => _utiliza_remessa_pagamento; set => _utiliza_remessa_pagamento = value; }
        public bool Utiliza_aplicativo { get => _utiliza_aplicativo; set => _utiliza_aplicativo = value; }
        public bool Utiliza_bi { get => _utiliza_bi; set => _utiliza_bi = value; }
        public bool Utiliza_systax { get => _utiliza_systax; set => _utiliza_systax = value; }
        public bool Bloqueada { get => _bloqueada; set => _bloqueada = value; }
        public int? Codigo_cliente_selecionado { get => codigo_cliente_selecionado; set => codigo_cliente_selecionado = value; }
        /// <summary>
        /// Newtonsoft.Json skips this property both ways: it never appears in JSON output and is
        /// not filled from JSON input. It can be set only in code.
        /// </summary>
        [JsonIgnore]
        public string Connection_string { get => connection_string; set => connection_string = value; }
        public bool Fg_wms_nao_controla_lote { get => _fg_wms_nao_controla_lote; set => _fg_wms_nao_controla_lote = value; }
    }
}
