// Stand-ins under the business layer's other name (lormero.*): the same classes as egestao.*,
// and the namespaces the code opens with `using` but takes no type from (C# needs a type in each).
namespace lormero
{
    public class Ipadraopagina : egestao.Ipadraopagina { }
}

namespace lormero.Negocio
{
    public class clsBase : egestao.Negocio.clsBase { }
    public class clsUsuario : egestao.Negocio.clsUsuario { }
    public class clsConfiguracaoSistema : egestao.Negocio.clsConfiguracaoSistema { }
    public class clsTransportadora : egestao.Negocio.clsTransportadora { }
    public class clsECommerce : egestao.Negocio.clsECommerce { }
    public class clsAtributoEcommerce : egestao.Negocio.clsAtributoEcommerce { }

    /// <summary>O ambiente do sistema: FTPBanco é a pasta de arquivos do banco (a pasta de dados).</summary>
    public class clsConfiguracaoAmbiente
    {
        public string FTPBanco { get; set; } = egestao.Negocio.clsBase.PastaDados;
    }

    /// <summary>Um arquivo recebido pela integração: empresa, tamanho e pasta; GerarMD5 é a identificação deles.</summary>
    public class clsArquivo
    {
        public int CodigoCliente { get; set; }
        public long Tamanho { get; set; }
        public string FTPBanco { get; set; }

        public string GerarMD5
        {
            get
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes($"{CodigoCliente}|{Tamanho}|{FTPBanco}"))).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    public class clsDominioBase : egestao.Negocio.clsDominioBase
    {
        public clsDominioBase(Tipodominio tipo) : base(tipo) { }
    }
}

namespace lormero.Negocio.Segmento.Terceirista
{
    public class clsProduto : egestao.Negocio.Segmento.Terceirista.clsProduto { }
}

namespace lormero.Paginas.Externo
{
    public class lormeRoIntegracaoSystax : egestao.Negocio.eGestaoLog.eGestaoIntegracaoSystax { }
}

namespace lormero.Negocio.DominiosWizQ { internal static class Namespace { } }
namespace lormero.Paginas { internal static class Namespace { } }
namespace lormero.Paginas.Comercial { internal static class Namespace { } }
namespace lormero.Paginas.Financeiro { internal static class Namespace { } }
