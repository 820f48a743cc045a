// Stand-in for the business layer's service log (egestao.Negocio.eGestaoLog.eGestaoIntegracaoSystax):
// each entry becomes a row of log_servico in the admin database, each failure of a service a row of log_erro.
using System;

namespace egestao.Negocio.eGestaoLog
{
    public class eGestaoIntegracaoSystax : clsBase
    {
        public void RegistroLogServico(string token, int codigoEmpresaAdmin, string nomeServico, int tipo, DateTime dataOcorrencia,
            string tituloLog, string codigoRetorno, string descricaoRetorno, string descricaoDetalhada)
        {
            RegistroLogServico(token, codigoEmpresaAdmin, nomeServico, tipo, dataOcorrencia, tituloLog, codigoRetorno, descricaoRetorno, descricaoDetalhada, string.Empty);
        }

        public void RegistroLogServico(string token, int codigoEmpresaAdmin, string nomeServico, int tipo, DateTime dataOcorrencia,
            string tituloLog, string codigoRetorno, string descricaoRetorno, string descricaoDetalhada, string codigoItem)
        {
            Executar(ConexaoAdmin,
                "INSERT INTO log_servico (ds_token, cd_empresa_admin, ds_servico, ind_tipo, dt_ocorrencia, ds_titulo, ds_codigo_retorno, ds_retorno, ds_detalhada, ds_codigo_item) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                token, codigoEmpresaAdmin, nomeServico, tipo, dataOcorrencia, tituloLog, codigoRetorno, descricaoRetorno, descricaoDetalhada, codigoItem);
        }

        public void RegistroLogErro(string servico, string mensagem, string metodo, string excecao, int? codigoEmpresa, string usuario)
        {
            Executar(ConexaoAdmin,
                "INSERT INTO log_erro (ds_servico, ds_mensagem, ds_metodo, ds_excecao, cd_empresa, ds_usuario, dt_ocorrencia) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                servico, mensagem, metodo, excecao, codigoEmpresa, usuario, DateTime.Now);
        }
    }
}
