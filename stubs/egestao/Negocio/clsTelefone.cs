// Stand-in for the business layer's phone (egestao.Negocio.clsTelefone): a row of telefone.
using System.Data;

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

        /// <summary>Os telefones da pessoa.</summary>
        public DataTable Pesquisar(int codigoPessoa)
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_telefone, cd_tipo_telefone, nr_ddd, nr_ddi, ds_telefone FROM telefone WHERE cd_pessoa = @p0 ORDER BY cd_telefone",
                codigoPessoa).Tables[0];
        }
    }
}
