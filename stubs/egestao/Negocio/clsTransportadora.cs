// Stand-in for the business layer's carriers (egestao.Negocio.clsTransportadora, also
// lormero.Negocio.clsTransportadora): carriers with their plates and drivers.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsTransportadora : clsBase
    {
        public int Codigo { get; set; } = int.MinValue;
        public string RazaoSocial { get; set; }
        public string NomeFantasia { get; set; }
        public string CNPJ { get; set; }
        public string CPF { get; set; }
        public string Telefone1 { get; set; }
        public string Contato { get; set; }
        public decimal NumeroCubagemAltura { get; set; }
        public decimal NumeroCubagemLargura { get; set; }
        public decimal NumeroCubagemComprimento { get; set; }
        public decimal CargaMaxima { get; set; }
        public bool Caminhao { get; set; }
        public DataTable dtPlaca { get; set; } = new DataTable();
        public DataTable Motoristas { get; set; } = new DataTable();

        /// <summary>Os códigos das transportadoras da página que atendem aos filtros informados.</summary>
        public DataSet Pesquisar(string razaoSocial, string nomeFantasia, string cnpj, string cpf, int pageCount, int pageNumber, string ordem, string codigo)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cd_transportadora FROM transportadora WHERE (@p0 = '' OR ds_razao_social LIKE '%' || @p0 || '%') " +
                "AND (@p1 = '' OR ds_nome_fantasia LIKE '%' || @p1 || '%') AND (@p2 = '' OR nr_cnpj = @p2) AND (@p3 = '' OR nr_cpf = @p3) " +
                "AND (@p4 = '' OR cd_transportadora = @p4) ORDER BY ds_razao_social LIMIT @p5 OFFSET @p6",
                razaoSocial, nomeFantasia, cnpj, cpf, codigo, pageCount, (Math.Max(pageNumber, 1) - 1) * pageCount);
        }

        public void Carregar(int codigo)
        {
            DataSet ds = Consultar(ConexaoEmpresa,
                "SELECT * FROM transportadora WHERE cd_transportadora = @p0;" +
                "SELECT ds_placa, ds_uf, nr_rntc FROM transportadora_placa WHERE cd_transportadora = @p0 ORDER BY ds_placa;" +
                "SELECT ds_nome_motorista, ds_email, nr_ddd_1, nr_telefone_1, nr_ddd_2, nr_telefone_2 FROM transportadora_motorista WHERE cd_transportadora = @p0 ORDER BY ds_nome_motorista",
                codigo);
            dtPlaca = ds.Tables[1];
            Motoristas = ds.Tables[2];
            if (ds.Tables[0].Rows.Count == 0)
                return;
            DataRow linha = ds.Tables[0].Rows[0];
            Codigo = (int)linha["cd_transportadora"];
            RazaoSocial = Convert.ToString(linha["ds_razao_social"]);
            NomeFantasia = Convert.ToString(linha["ds_nome_fantasia"]);
            CNPJ = Convert.ToString(linha["nr_cnpj"]);
            CPF = Convert.ToString(linha["nr_cpf"]);
            Telefone1 = Convert.ToString(linha["ds_telefone_1"]);
            Contato = Convert.ToString(linha["ds_contato"]);
            NumeroCubagemAltura = (decimal)linha["nr_cubagem_altura"];
            NumeroCubagemLargura = (decimal)linha["nr_cubagem_largura"];
            NumeroCubagemComprimento = (decimal)linha["nr_cubagem_comprimento"];
            CargaMaxima = (decimal)linha["vlr_carga_maxima"];
            Caminhao = (bool)linha["fg_caminhao"];
        }
    }
}
