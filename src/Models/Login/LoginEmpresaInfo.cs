/*
 * Bundles a company's system configuration object with the user's profile.
 */
using egestao.Negocio;
using Newtonsoft.Json;

namespace WebApi.Models.Login
{
    /// <summary>
    /// With OptOut, Json.NET serializes every public member unless it is marked JsonIgnore; the
    /// private backing fields are left out.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class LoginEmpresaInfo
    {
        public clsConfiguracaoSistema Configuracao_Empresa { get => _configuracaoEmpresa; set => _configuracaoEmpresa = value; }
        public PerfilUsuario PerfilUsuario { get => _perfilUsuario; set => _perfilUsuario = value; }
        private clsConfiguracaoSistema _configuracaoEmpresa;
        private PerfilUsuario _perfilUsuario;
    }
}
