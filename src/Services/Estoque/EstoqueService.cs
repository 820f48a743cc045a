/*
 * Produces the net stock report for one company: the company's connection string goes into the
 * session, the report business class runs the query, and the first table of the result is mapped
 * to a list of EstoqueLiquidoProduto.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Web;
using WebApi.Helpers;
using WebApi.Models.Estoque;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Estoque
{
    public class EstoqueService : IEstoqueService
    {
        public const string SERVICO = "Estoque";

        public ResponseEstoque RelatorioEstoqueLiquido(int cdEmpresa, EstoqueLiquidoProduto m)
        {
            ResponseEstoque response = new ResponseEstoque();

            try
            {
                HttpContext.Current.Session["v_connectionstring"] = Helpers.Methods.GetConnectionStringEmpresa(cdEmpresa);

                egestao.Negocio.clsRelatorios cls = new egestao.Negocio.clsRelatorios();

                // A missing model, product or inventory is sent as int.MinValue instead of a code.
                DataTable dt = cls.RelatorioEstoqueLiquido(m?.Produto?.CdProduto ?? int.MinValue, 2, m?.Inventario?.CdInventario ?? int.MinValue).Tables[0];

                List<EstoqueLiquidoProduto> relatorio = Methods.DataTableToList<EstoqueLiquidoProduto>(dt, true);

                // A null or empty list counts as failure, and the same response then falls through
                // to the final return with Status false, the not-found message and that list.
                response.Status = relatorio != null && relatorio.Count != 0;
                response.Message = response.Status ? "Relatório de estoque líquido gerado" : "Informações não encontradas";
                response.Relatorio = relatorio;

                if (response.Status)
                {
                    return response;
                }
            }
            catch (Exception ex)
            {
                var strMessageDefault = "Erro ao gerar relatório de estoque";
                Methods.RegistraExecption(SERVICO, strMessageDefault, MethodBase.GetCurrentMethod().Name, ex);

                response.Message = $"{strMessageDefault} - {ex.Message}";
            }

            return response;
        }
    }
}
