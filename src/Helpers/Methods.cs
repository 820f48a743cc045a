using egestao.Negocio;
using egestao.Negocio.eGestaoLog;
using System;
using System.Data;
using WebApi.Models;
using WebApi.Models.ResponseAPI;

namespace WebApi.Helpers
{
    public static class Methods
    {
        /// <summary>
        /// String de conexão (ds_banco) da empresa no banco administrativo; nula quando a empresa não existe
        /// </summary>
        public static string GetConnectionStringEmpresa(int cdEmpresa)
        {
            DataTable dt = clsBase.Consultar(clsBase.ConexaoAdmin, "SELECT ds_banco FROM empresa_admin WHERE cd_empresa_admin = @p0", cdEmpresa).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0]["ds_banco"].ToString() : null;
        }

        /// <summary>
        /// Registra no banco administrativo a falha ocorrida em um serviço
        /// </summary>
        public static void RegistraExecption(string servico, string mensagem, string metodo, Exception ex, int? cdEmpresa = null, string usuario = null)
        {
            try
            {
                clsBase.Executar(clsBase.ConexaoAdmin,
                    "INSERT INTO log_erro (ds_servico, ds_mensagem, ds_metodo, ds_excecao, cd_empresa, ds_usuario, dt_ocorrencia) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    servico, mensagem, metodo, ex?.ToString(), cdEmpresa, usuario, DateTime.Now);
            }
            catch (Exception)
            {
                // o registro da falha não pode esconder a falha original
            }
        }

        /// <summary>
        /// Insere uma nova entrada no log do serviço
        /// </summary>
        public static Response LogServico(Log log)
        {
            Response response = new Response();
            try
            {
                new eGestaoIntegracaoSystax().RegistroLogServico(log.Token, log.CdEmpresaAdmin, log.NomeServico, log.Tipo, log.DataOcorrencia,
                    log.TituloLog, log.CodigoRetorno, log.DescricaoRetorno, log.DescricaoDetalhada, log.CodigoItem);
                response.Status = true;
                response.Message = "Log registrado com sucesso";
            }
            catch (Exception ex)
            {
                response.Message = $"Erro ao registrar o log - {ex.Message}";
            }
            return response;
        }
    }
}
