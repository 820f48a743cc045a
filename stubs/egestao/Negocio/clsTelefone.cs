// Stand-in for the business layer's phone (egestao.Negocio.clsTelefone): a row of telefone.
namespace egestao.Negocio
{
    public class clsTelefone : clsBase
    {
        public int CodigoTelefone { get; set; } = int.MinValue;
        public int TipoTelefone { get; set; }
        public string DescricaoTipoTelefone { get; set; }
        public int DDD { get; set; }
        public int DDI { get; set; }
        public string Telefone { get; set; }
    }
}
