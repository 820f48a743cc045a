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
