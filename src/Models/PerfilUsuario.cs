/*
 * Holds a user's profile: user and profile codes, a name, nullable account-executive and
 * chief-representative codes, a nullable commission, and a HybridDictionary of profile functions.
 */
using System.Collections.Specialized;

namespace WebApi.Models
{
    public class PerfilUsuario
    {
        private int _codigo_usuario;
        private string _nome_usuario;
        private int _codigo_perfil;
        private int? _codigo_executivo_conta;
        private int? _codigo_representante_chefe;
        private decimal? _comissao_executivo_conta;
        /// <summary>
        /// The dictionary is null until assigned. HybridDictionary stores keys and values as
        /// object, so callers cast on read, and it switches internally from a list to a hashtable
        /// as it grows.
        /// </summary>
        private HybridDictionary _perfil_funcoes;

        public int Codigo_usuario { get => _codigo_usuario; set => _codigo_usuario = value; }
        public string Nome_usuario { get => _nome_usuario; set => _nome_usuario = value; }
        public int Codigo_perfil { get => _codigo_perfil; set => _codigo_perfil = value; }
        public int? Codigo_executivo_conta { get => _codigo_executivo_conta; set => _codigo_executivo_conta = value; }
        public int? Codigo_representante_chefe { get => _codigo_representante_chefe; set => _codigo_representante_chefe = value; }
        public decimal? Comissao_executivo_conta { get => _comissao_executivo_conta; set => _comissao_executivo_conta = value; }
        public HybridDictionary Perfil_funcoes { get => _perfil_funcoes; set => _perfil_funcoes = value; }
    }
}
