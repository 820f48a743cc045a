/*
 * Maps a postal-code lookup JSON response onto properties by the key names given in JsonProperty,
 * including an "erro" flag. Setting Uf also tries to convert the state text into its UF enum
 * number, which codigoUf exposes read-only.
 */
using Newtonsoft.Json;
using System;

namespace WebApi.Models.Endereco
{
    public class ViaCEPModel
    {
        [JsonProperty("cep")]
        public string Cep { get => _cep; set => _cep = value; }
        [JsonProperty("logradouro")]
        public string Logradouro { get => _logradouro; set => _logradouro = value; }
        [JsonProperty("complemento")]
        public string Complemento { get => _complemento; set => _complemento = value; }
        [JsonProperty("bairro")]
        public string Bairro { get => _bairro; set => _bairro = value; }
        [JsonProperty("localidade")]
        public string Localidade { get => _localidade; set => _localidade = value; }
        [JsonProperty("uf")]
        public string Uf { get=> _uf; set {
                _uf = value;
                // Enum.IsDefined with a string matches member names exactly, including case. A
                // text with no matching UF member leaves _codigoUf unchanged, and on a new object
                // that means null.
                if (Enum.IsDefined(typeof(UF), _uf))
                {
                    _codigoUf = (int)Enum.Parse(typeof(UF), _uf);
                }
            } 
        }
        public int? codigoUf { get => _codigoUf; }
        [JsonProperty("erro")]
        public bool Erro { get => _erro; set => _erro = value; }

        private string _cep;
        private string _logradouro;
        private string _complemento;
        private string _bairro;
        private string _localidade;
        private string _uf;
        private int? _codigoUf;
        private bool _erro;
    }
}
