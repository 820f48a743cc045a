// Stand-in for the business layer's company configuration (egestao.Negocio.clsConfiguracaoSistema):
// the row of configuracao_sistema in the session's company database.
using System;
using System.Data;

namespace egestao.Negocio
{
    public class clsConfiguracaoSistema : clsBase
    {
        public string NumeroCnpj { get; set; }
        public string RazaoSocialEmpresa { get; set; }
        public string PastaEmpresa { get; set; }
        public string TokenIntegracaoAPIeGestao { get; set; }
        public string ChaveGoogleMaps { get; set; }
        public int Banco { get; set; }
        public bool UtilizaLiberacaoAutomaticaPedidoVenda { get; set; }

        public void Carregar()
        {
            DataTable dt = Consultar(ConexaoEmpresa,
                "SELECT nr_cnpj, ds_razao_social, ds_pasta, ds_token_integracao, ds_chave_google_maps, cd_banco, fg_liberacao_automatica_pedido_venda FROM configuracao_sistema").Tables[0];
            if (dt.Rows.Count == 0)
                return;
            DataRow linha = dt.Rows[0];
            NumeroCnpj = Convert.ToString(linha["nr_cnpj"]);
            RazaoSocialEmpresa = Convert.ToString(linha["ds_razao_social"]);
            PastaEmpresa = Convert.ToString(linha["ds_pasta"]);
            TokenIntegracaoAPIeGestao = Convert.ToString(linha["ds_token_integracao"]);
            ChaveGoogleMaps = Convert.ToString(linha["ds_chave_google_maps"]);
            Banco = linha["cd_banco"] == DBNull.Value ? int.MinValue : (int)linha["cd_banco"];
            UtilizaLiberacaoAutomaticaPedidoVenda = (bool)linha["fg_liberacao_automatica_pedido_venda"];
        }
    }
}
