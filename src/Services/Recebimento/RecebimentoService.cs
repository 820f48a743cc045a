/*
 * Submits a signed electronic invoice XML and registers entry orders for a company. Each public
 * method first stores that company's connection string in the web session, then calls the egestao
 * and NfeManager classes. Every exception is caught, logged with the service name and method name,
 * and returned as a Response whose Message joins a fixed text with the exception text. On success
 * the methods return an anonymous object instead. InserirOrdemEntrada validates the order, fills
 * default CFOPs, checks the inventory against the client, then maps the order through
 * BindOrdemEntrada and inserts it.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using WebApi.Helpers;
using WebApi.Models.OrdemDeEntrada;
using WebApi.Models.Recebimento;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Recebimento
{
    public class RecebimentoService : egestao.Ipadraopagina, IRecebimentoService
    {
        /// <summary>
        /// Service name passed to Methods.RegistraExecption so logged errors are tagged with this
        /// service.
        /// </summary>
        private const string SERVICO = "Recebimento";

        public object EnviarXml(int cdEmpresa, EnvioXmlModel model)
        {
            Response response = new Response();

            try
            {
                // This runs before the NfeManager call, so the inclusion runs after the session
                // holds this company's connection string.
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);
                var cdNotaSaida = NfeManager.IncluirNotaFiscalEletronicaAssinada(cdEmpresa, model.NfXML, true);

                // A null code from the inclusion counts as failure, and the Response built here is
                // returned at the end.
                response.Status = cdNotaSaida != null;
                response.Message = response.Status ? "Nota fiscal enviada" : "Algo deu errado ao enviar a nota fiscal";

                // Success returns a different shape from failure: an anonymous object that also
                // carries the new invoice code.
                if (response.Status)
                    return new
                    {
                        Status = response.Status,
                        Message = response.Message,
                        cdNotaSaida
                    };
            }
            catch (Exception ex)
            {
                var mensagemError = $"Um erro ocorreu durante o envio da nota fiscal";
                Methods.RegistraExecption(SERVICO, mensagemError, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                // The exception is not rethrown, and its text is appended so the caller sees the
                // cause.
                response.Message = mensagemError + " - " + ex.Message;
            }
            return response;
        }

        public object InserirOrdemEntrada(int cdEmpresa, OrdemEntrada o)
        {
            Response response = new Response();

            try
            {
                System.Web.HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa);

                // Checks run in order and the first missing code throws, which the catch turns
                // into the reply message. A null parent object counts as missing because of ?.
                if (o.ContaContabil?.CdContaContabil == null)
                    throw new ArgumentException($"O código da conta contábil deve ser informado");
                if (o.PrazoFaturamento?.CdCondicaoFaturamento == null)
                    throw new ArgumentException($"O código da condição de faturamento deve ser informado");
                if (o.Cliente?.CdCliente == null)
                    throw new ArgumentException($"O código do cliente deve ser informado");
                if (o.Inventario?.CdInventario == null)
                    throw new ArgumentException($"O código do inventário deve ser informado");
                // Null lists count as zero, so the order is rejected only when both are empty. For
                // example, 0 products and 2 raw materials passes.
                if ((o.Produtos?.Count ?? 0) <= 0 && (o.MateriasPrimas?.Count ?? 0) <= 0)
                    throw new ArgumentException($"Pelo menos um produto ou matéria prima deve ser informado");

                // Default CFOP is the cd_operacao_fiscal of the first row with a non-null
                // ds_codigo_operacao_fiscal. It is null when no row qualifies, and then items
                // without a CFOP stay null.
                var cfopPadrao = new egestao.Negocio.clsOperacaoFiscal().Pesquisar().Tables[0].AsEnumerable()
                    .Where(c => c.GetValue<string>("ds_codigo_operacao_fiscal") != null)
                    .FirstOrDefault()?.GetValue<int?>("cd_operacao_fiscal");

                // Only items lacking a CFOP receive the default, and explicit codes are kept.
                o.Produtos?.ForEach(p =>
                {
                    if (!p.CdCfop.HasValue)
                        p.CdCfop = cfopPadrao;
                });

                o.MateriasPrimas?.ForEach(mp =>
                {
                    if (!mp.CdCfop.HasValue)
                        mp.CdCfop = cfopPadrao;
                });

                var inventarios = new egestao.Negocio.clsDominioBase(egestao.Negocio.clsDominioBase.Tipodominio.Inventario)
                    .PesquisaInventarioEspecifico((int)TipoInventario.PropriedadeTerceiroMinhaPosse);

                // One row must match both the inventory code and the client code. A null dataset
                // also counts as no match.
                var ehInventarioTerceiros = inventarios != null && inventarios.Tables[0].AsEnumerable()
                    .Any(r => r.GetValue<int>("cd_inventario") == o.Inventario?.CdInventario
                           && r.GetValue<int>("cd_cliente") == o.Cliente?.CdCliente);

                if (!ehInventarioTerceiros)
                    throw new ArgumentException($"O inventário informado deve ser do tipo 'Propriedade de terceiros em minha posse' e deve estar vinculado ao cliente. Favor, verifique.");

                var pedidoCompra = BindOrdemEntrada(o);

                // CdUsuario is not among the validated fields. When it is null, .Value throws and
                // the catch below reports it.
                var codigoOrdemEntrada = pedidoCompra.Inserir(o.CdUsuario.Value);

                // Inserir signals failure with int.MinValue.
                response.Status = codigoOrdemEntrada != int.MinValue;
                response.Message = response.Status ? "Ordem de entrada cadastrada" : "Não foi possível cadastrar a ordem de entrada";

                if (codigoOrdemEntrada != int.MinValue)
                    return new
                    {
                        Status = response.Status,
                        Message = response.Message,
                        CdOrdemEntrada = codigoOrdemEntrada,
                    };
            }
            catch (Exception ex)
            {
                var mensagemError = $"Um erro ocorreu durante o cadastro da ordem de entrada";
                Methods.RegistraExecption(SERVICO, mensagemError, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa);
                response.Message = mensagemError + " - " + ex.Message;
            }
            return response;
        }

        private egestao.Negocio.clsPedidoCompra BindOrdemEntrada(OrdemEntrada o)
        {
            // Only the first address, that address's first person and that person's first contact
            // are used.
            var endereco = o.Cliente?.Enderecos?.FirstOrDefault();
            var pessoa = endereco?.Pessoas?.FirstOrDefault();

            // Missing codes map to int.MinValue, a missing date to DateTime.MinValue and missing
            // dollar fields to 0. Tipo is always 1.
            return new egestao.Negocio.clsPedidoCompra
            {
                CodigoPedidoCompra = o.CdOrdemEntrada ?? int.MinValue,
                Tipo = 1,
                CodigoCliente = o.Cliente?.CdCliente ?? int.MinValue,
                CodigoEndereco = endereco?.CdEndereco ?? int.MinValue,
                CodigoPessoa = pessoa?.CdPessoa ?? int.MinValue,
                CodigoTelefone = pessoa?.Contatos?.FirstOrDefault()?.CdContato ?? int.MinValue,
                CodigoContaContabil = o.ContaContabil?.CdContaContabil ?? int.MinValue,
                Data = o.DtPedido ?? DateTime.MinValue,
                CodigoInventarioDestino = o.Inventario?.CdInventario ?? int.MinValue,
                CondicaoFaturamento = o.PrazoFaturamento?.CdCondicaoFaturamento ?? int.MinValue,
                ValorDolar = o.ValorDolar ?? 0m,
                TipoDolar = o.TipoDolar ?? 0,
                Produto = o.DataTableProdutos,
                MateriaPrima = o.DataTableMateriasPrimas,
                UsuarioResponsavel = o.CdUsuario ?? int.MinValue
            };
        }
               
        /// <summary>
        /// Its only member is the filter passed to PesquisaInventarioEspecifico.
        /// </summary>
        enum TipoInventario
        {
            PropriedadeTerceiroMinhaPosse = 1,
        }
    }
}
