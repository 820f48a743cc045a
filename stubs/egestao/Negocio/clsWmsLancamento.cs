// Stand-in for the business layer's WMS stock movements (egestao.Negocio.clsWmsLancamento).
namespace egestao.Negocio
{
    public class clsWmsLancamento : clsBase
    {
    }
}
