// Stand-in for the business layer's person (egestao.Negocio.clsPessoa): the fields its callers use.
namespace egestao.Negocio
{
    public class clsPessoa : clsBase
    {
        public string email { get; set; }
    }
}
