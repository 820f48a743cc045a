// Stand-ins under the business layer's page namespaces (egestao.Paginas.*): the service log
// under its other name, and the namespaces the code opens with `using` but takes no type from.
namespace egestao.Paginas.Externo
{
    public class eGestaoIntegracaoSystax : egestao.Negocio.eGestaoLog.eGestaoIntegracaoSystax { }
}

namespace egestao.Paginas { internal static class Namespace { } }
namespace egestao.Paginas.webcontrol { internal static class Namespace { } }
namespace egestao.Paginas.WebService { internal static class Namespace { } }
namespace egestao.negocio { internal static class Namespace { } }
namespace egestao.integracoes.Pipefy { internal static class Namespace { } }
