// Stand-in for the business layer's address (egestao.Negocio.clsEndereco): addresses of the
// company's database with their contacts, and the cities of a state.
using System.Collections;
using System.Data;

namespace egestao.Negocio
{
    public class clsEndereco : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public int TipoEndereco { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Bairro { get; set; }
        public string Complemento { get; set; }
        public string CEP { get; set; }
        public string UF { get; set; }
        public string Cidade { get; set; }
        public ArrayList Pessoas { get; set; } = new ArrayList();

        /// <summary>Duas tabelas: o endereço (com o tipo) e os códigos das suas pessoas.</summary>
        public DataSet Selecionar()
        {
            return Consultar(ConexaoEmpresa,
                "SELECT e.cd_endereco, e.cd_tipo_endereco, t.ds_tipo_endereco, e.ds_endereco, e.nr_numero, e.ds_bairro, e.ds_complemento, e.nr_cep, e.ds_uf, e.ds_cidade, " +
                "e.ds_endereco || ', ' || e.nr_numero || ' - ' || e.ds_bairro || ' - ' || e.ds_cidade || '/' || e.ds_uf AS ds_endereco_completo " +
                "FROM endereco e LEFT JOIN tipo_endereco t ON t.cd_tipo_endereco = e.cd_tipo_endereco WHERE e.cd_endereco = @p0;" +
                "SELECT cd_pessoa FROM pessoa WHERE cd_endereco = @p0 ORDER BY cd_pessoa",
                Codigo);
        }

        /// <summary>Os endereços do cliente.</summary>
        public DataTable Pesquisar(int codigoCliente)
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_endereco, cd_tipo_endereco, ds_endereco, nr_numero, ds_bairro, ds_complemento, nr_cep, ds_uf, ds_cidade " +
                "FROM endereco WHERE cd_cliente = @p0 ORDER BY cd_endereco", codigoCliente).Tables[0];
        }

        public DataTable PesquisarMunicipios(int codigoUf)
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_municipio, ds_municipio FROM municipio WHERE cd_uf = @p0 ORDER BY ds_municipio", codigoUf).Tables[0];
        }
    }
}
