// Stand-in for the business layer's e-commerce settings (egestao.Negocio.clsECommerce).
namespace egestao.Negocio
{
    public class clsECommerce : clsBase
    {
    }
}
