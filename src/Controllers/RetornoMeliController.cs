/*
 * Receives marketplace notifications by POST and points the session's connection string at the
 * database found for the fixed code 438. It maps the notification topic to a number and, for order
 * notifications, fetches the resource from the Mercado Livre API with a bearer token, then updates
 * the matching sales order's marketplace status. Two more public actions exist. One uploads an
 * image under the application's Arquivo folder to the marketplace pictures endpoint. The other
 * copies a product's publication attributes and variations from one company's database to
 * another's by switching the session connection string between the reads and the writes. The class
 * fields are shared by these actions: objEcommerce supplies the token and the integration code,
 * and objPedidoVenda carries the computed status. Failures are logged through objLog and turned
 * into HTTP responses with Portuguese messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using egestao.Negocio;
using egestao.Negocio.MercadoLivreAPI;
using WebApi.Models;
using egestao.Negocio.Segmento.Terceirista;
using System.Net.Http.Headers;
using egestao.Paginas.Externo;
using RestSharp;

namespace WebApi.Controllers
{
    [RoutePrefix("Api/RetornoMeli")]
    public class RetornoMeliController : ApiController
    {
        /// <summary>
        /// CarregaDadosWebService fills this object, and its DadosWebService.Rows[0] is then read.
        /// RetornoMeli reads ds_login_webservice as the token, and ReplicarPublicacao reads
        /// cd_dados_integracao_ecommerce. The first row must exist, or the indexing throws.
        /// </summary>
        clsECommerce objEcommerce = new egestao.Negocio.clsECommerce();
        /// <summary>
        /// Only AtualizacaoStatus uses this object. Its StatusPedidoMELI holds the computed status
        /// from the switch until the AlterarStatusMeli call.
        /// </summary>
        egestao.Negocio.Segmento.Terceirista.clsPedidoVenda objPedidoVenda = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
        /// <summary>
        /// Writes every service log entry in this class. The fourth argument is 2 on the error
        /// paths and 0 on the success entry in RetornoMeli.
        /// </summary>
        eGestaoIntegracaoSystax objLog = new eGestaoIntegracaoSystax();

        /// <summary>
        /// The body binds to RetornoMeliModel. A null body makes r.Topico throw inside the second
        /// try, which turns it into the 500 response. The method awaits nothing, so it runs
        /// synchronously.
        /// </summary>
        [AcceptVerbs("POST")]
        public async Task<HttpResponseMessage> RetornoMeli([FromBody]RetornoMeliModel r)
        {

            // Holds the request thread for 500 ms before any lookup starts.
            System.Threading.Thread.Sleep(500);
            //PASSO 1 - Busca nome do banco
            egestao.Negocio.Segmento.Terceirista.clsPedidoVenda obj = new egestao.Negocio.Segmento.Terceirista.clsPedidoVenda();
            // The company lookup uses the same fixed code 438 that every log entry in this action
            // receives. The first row's ds_banco is stored in the session before any of the
            // business calls below are made.
            try
            {
                //Busca Nome do Banco
                egestao.Negocio.clsECommerce ecommerce = new egestao.Negocio.clsECommerce();
                DataTable dtEmpresa = ecommerce.PesquisarStringConexao(438);

                if (dtEmpresa.Rows.Count == 0)
                {
                    // This exception is caught just below, logged, and replaced by a generic
                    // exception. The caller therefore gets the framework's error response instead
                    // of one of the responses built here, and the original message survives only
                    // in the log.
                    throw new Exception("Não existe empresa para o código");
                }
                HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
            }
            catch (Exception ex)
            {
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", 438, "INTEGRACAO RETORNO MELI", 2, DateTime.Now, "Erro consulta ao banco.", string.Empty, string.Empty, ex.Message, "");
                throw new Exception("Erro a Procurar a Empresa");
            }

            try
            {
                // Loads parameter record 1 and uses its plataformaEcommerce to fill
                // objEcommerce.DadosWebService. The ds_login_webservice value from that data
                // becomes the bearer token.
                clsParametrosEcommerce objParam = new clsParametrosEcommerce();
                objParam.Carregar(1);
                objEcommerce.CarregaDadosWebService(objParam.plataformaEcommerce);
                // Example: a topic of "orders_v2" is upper-cased and matches ORDERS_V2, giving 1,
                // the same as ORDERS. ITEMS gives 2 and PAYMENTS gives 3. In AtualizacaoStatus,
                // types 2 and 3 still fetch the resource, but nothing is done with it.
                int Topico = Int32.MinValue;
                switch (r.Topico.ToString().ToUpper())
                {
                    case "ORDERS":
                        Topico = 1;
                        break;
                    case "ORDERS_V2":
                        Topico = 1;
                        break;
                    case "ITEMS":
                        Topico = 2;
                        break;
                    case "PAYMENTS":
                        Topico = 3;
                        break;
                    default:
                        // Returned from inside the try, so an unknown topic writes neither the
                        // error entry nor the success entry to the log.
                        return Request.CreateResponse(HttpStatusCode.BadRequest, "Notificação Não Cadastrada.");
                }
                AtualizacaoStatus(r, objEcommerce.DadosWebService.Rows[0]["ds_login_webservice"].ToString(), Topico);
            }
            catch (Exception ex)
            {
                // r?.Resource keeps this log call working when the body was null, which is the
                // case where r.Topico failed above.
                objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", 438, "INTEGRACAO RETORNO MELI", 2, DateTime.Now, "Ao Cadastrar a Notificação.", Convert.ToString(r?.Resource), string.Empty, ex.Message, "");
                return Request.CreateResponse(HttpStatusCode.InternalServerError, "Erro ao Salvar a Notificação.");
            }
            // Reached whenever AtualizacaoStatus returns without throwing. That includes item and
            // payment topics and orders whose status is not PAID.
            objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", 438, "INTEGRACAO RETORNO MELI", 0, DateTime.Now, "OK", string.Empty, string.Empty, "", "");


            return Request.CreateResponse(HttpStatusCode.OK, "Mensagem Recebida.");
        }

        /// <summary>
        /// Fetches the notification's resource and, only when tipo is 1, reads it as an Order and
        /// updates the stored order's marketplace status. Example: a resource "/orders/123" is
        /// fetched from the configured base plus that path, and "123" becomes the key for the order
        /// search and the status update. An invalid resource, an access-denied body or a missing
        /// order throws, and RetornoMeli turns that into a 500 response.
        /// </summary>
        private void AtualizacaoStatus(RetornoMeliModel notificacao, string token, int tipo)
        {
            // o recurso da notificação é um caminho no host do Mercado Livre
            if (notificacao.Resource == null || !notificacao.Resource.StartsWith("/"))
            {
                throw new Exception("Recurso da notificação inválido");
            }
            // The base address comes from the url.mercadolivre app setting, and the resource
            // string is appended to it unchanged.
            var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["url.mercadolivre"] + notificacao.Resource);
            client.Timeout = -1;
            var request = new RestRequest(Method.GET);
            request.AddHeader("Authorization", "Bearer " + token);
            
            // Execute is synchronous and returns the reply whatever its HTTP status. Error replies
            // are therefore deserialized as an Order too, and the check below reads the body's
            // status field.
            IRestResponse response = client.Execute(request);

            if (tipo == 1)
            {
                Order dados = new Order();
                dados = Newtonsoft.Json.JsonConvert.DeserializeObject<Order>(response.Content.ToString());

                // Compares the deserialized status text with "403". The HTTP status code of the
                // reply is not looked at.
                if (dados.status=="403")
                {
                    throw new Exception("Erro de acesso Negado");
                }

                // Each call starts from int.MinValue. If the latest history entry matches none of
                // the cases below, AlterarStatusMeli receives that value.
                objPedidoVenda.StatusPedidoMELI = int.MinValue;
                // Orders in any status other than PAID end the method here, with no change.
                if (dados.status.ToString().ToUpper() == "PAID")
                {
                    DataTable objResultado = new DataTable();
                    egestao.Negocio.MercadoLivreAPI.Shipment objEntrega = new Shipment();

                    // Uses the same token and the order's shipping id, so dados.shipping must be
                    // present.
                    objEntrega = dados.CarregaInformacoesEntrega(token.ToString(), dados.shipping.id.ToString());

                    // "/orders/123" splits into "", "orders" and "123". The last element is the
                    // marketplace order id used in both the search and AlterarStatusMeli.
                    string[] partesRecurso = notificacao.Resource.Split('/');

                    // Every filter is left at MinValue, empty or Null except the string position
                    // that receives the marketplace order id. Only the first row of the first
                    // table is used.
                    objResultado = objPedidoVenda.Pesquisar(Int32.MinValue, string.Empty, string.Empty, Int32.MinValue, egestao.Negocio.clsPedidoVenda.eStatusPedidoVenda.Null, Int32.MinValue, Int32.MinValue, partesRecurso[partesRecurso.Length - 1].ToString(), DateTime.MinValue, DateTime.MinValue, Int32.MinValue, false, egestao.Negocio.clsPedidoVenda.eEcommerce.Null, false, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, Int32.MinValue, -1, 10, 1, string.Empty, int.MinValue, false, int.MinValue, DateTime.MinValue, DateTime.MinValue, int.MinValue, int.MinValue, false, Int32.MinValue, false, string.Empty, Int32.MinValue, Int32.MinValue).Tables[0];
                    // The cast makes this call go to egestao.Negocio.clsPedidoVenda's Carregar
                    // with the found cd_pedido_venda.
                    if (objResultado.Rows.Count > 0)
                    {
                        ((egestao.Negocio.clsPedidoVenda)objPedidoVenda).Carregar(Convert.ToInt32(objResultado.Rows[0]["cd_pedido_venda"]));
                    }
                    else
                    {
                        throw new Exception("Pedido Não Encontrado");
                    }

                    // An empty shipment history leaves the stored status untouched. Otherwise the
                    // last entry is taken as the current state.
                    int Quantidade = objEntrega.SubstatusHistory.Count;

                    if (Quantidade > 0)
                    {

                        //Faz a verificação de On Going
                        switch (objEntrega.SubstatusHistory[(Quantidade - 1)].StatusHist.ToUpper())
                        {
                            case "PENDING":
                                objPedidoVenda.StatusPedidoMELI = 0;
                                break;
                            case "HANDLING":
                                objPedidoVenda.StatusPedidoMELI = 1;
                                break;
                            case "READY_TO_SHIP":
                                if (objEntrega.SubstatusHistory[(Quantidade - 1)].SubstatusHist.ToUpper() == "READY_TO_PRINT")
                                {
                                    objPedidoVenda.StatusPedidoMELI = 9;
                                }
                                else if (objEntrega.SubstatusHistory[(Quantidade - 1)].SubstatusHist.ToUpper() == "IN_TRANSIT")
                                {
                                    objPedidoVenda.StatusPedidoMELI = 7;
                                }
                                else
                                {
                                    objPedidoVenda.StatusPedidoMELI = 2;
                                }
                                break;
                            case "DELIVERED":
                                objPedidoVenda.StatusPedidoMELI = 3;
                                break;
                            case "SHIPPED":
                                objPedidoVenda.StatusPedidoMELI = 7;
                                break;
                            case "CANCELLED":
                                objPedidoVenda.StatusPedidoMELI = 5;
                                break;
                        }
                        // The update is keyed by the marketplace order id taken from the resource,
                        // not by cd_pedido_venda.
                        objPedidoVenda.AlterarStatusMeli(partesRecurso[partesRecurso.Length - 1].ToString(), objPedidoVenda.StatusPedidoMELI ,1);

                    }
                }
            }
        }

        /// <summary>
        /// Each of the three strings must be non-empty, or a 400 with its own message is returned.
        /// The token is only checked for presence. The path is then confined to the Arquivo folder
        /// and the file is posted as multipart to /pictures/items/upload. A 201 reply passes the
        /// marketplace body back as 201. Any other reply becomes a 400, and an exception becomes a
        /// 404 carrying an error dictionary.
        /// </summary>
        public async Task<HttpResponseMessage> CargaImagem(string token, string tokenMELI, string caminhoArquivo)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            if (string.IsNullOrEmpty(token))
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Token Não informado.");
            }
            if (string.IsNullOrEmpty(tokenMELI))
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Token do Mercado Livre Não informado.");
            }
            if (string.IsNullOrEmpty(caminhoArquivo))
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Caminho do arquivo não informado.");
            }

            try
            {
                // só as imagens da pasta de arquivos da integração são enviadas
                string pasta = Path.GetFullPath(HttpContext.Current.Server.MapPath("~/") + "/Arquivo/");
                caminhoArquivo = Path.GetFullPath(Path.Combine(pasta, caminhoArquivo));
                // Example: with the site root at C:\site\, pasta becomes C:\site\Arquivo\.
                // "img\a.jpg" resolves to C:\site\Arquivo\img\a.jpg and passes. "..\web.config"
                // resolves to C:\site\web.config and is rejected. A rooted path is returned
                // unchanged by Path.Combine, so it is rejected too. The trailing separator stops a
                // sibling such as Arquivo2 from matching.
                if (!caminhoArquivo.StartsWith(pasta, StringComparison.OrdinalIgnoreCase))
                {
                    return Request.CreateResponse(HttpStatusCode.BadRequest, "Caminho do arquivo inválido.");
                }
            
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["url.mercadolivre"] + "/pictures/items/upload");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer "+ tokenMELI.ToString());
                request.AddHeader("content-type", "multipart/form-data");
                request.AddHeader("Content-Length", "0");
                // The file is read from the validated full path and sent under the form field
                // "file".
                request.AddFile("file", caminhoArquivo.ToString());
                IRestResponse response = client.Execute(request);
                

                // Only 201 counts as success. Any other upstream status, successful or not, goes
                // to the error branch.
                if (response.StatusCode == System.Net.HttpStatusCode.Created  )
                {
                    return Request.CreateResponse(HttpStatusCode.Created, response.Content.ToString());
                }
                else
                {
                    // Example message: "Retorno Mercado Livre: <body> Status: BadRequest". It is
                    // sent as 400 whatever the upstream code was.
                    string mensagemRetorno = "Retorno Mercado Livre: " + response.Content + " Status: " + response.StatusCode.ToString();
                    return Request.CreateErrorResponse(HttpStatusCode.BadRequest, mensagemRetorno);
                }
                           
            }
            catch (Exception ex)
            {
                dict.Add("error", ex.Message);
                // Exceptions from MapPath, path resolution or the upload are all reported as 404
                // with the message under the "error" key.
                return Request.CreateResponse(HttpStatusCode.NotFound, dict);
            }
        }

        /// <summary>
        /// Copies one product's publication from the source company to the target company. It reads
        /// everything from the source database first, then switches the session connection string
        /// and writes a new product-integration record with its attributes and variations in the
        /// target. codigoUsuarioLogado is not validated. Any exception, including the rethrown
        /// "Erro a Procurar a Empresa", ends in the outer catch as a 400 with an error dictionary.
        /// </summary>
        public async Task<HttpResponseMessage> ReplicarPublicacao(string token, int codigoEmpresaAdmin, int codigoEmpresaAdminReplicada, int codigoProduto, int codigoProdutoDadoIntegracaoEcommerce, int codigoUsuarioLogado)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            if (string.IsNullOrEmpty(token))
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Token Não informado.");
            }
            // Int32.MinValue marks a code as not supplied, the same sentinel these business
            // methods take as an empty filter.
            if (codigoEmpresaAdmin == Int32.MinValue)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Código da Empresa Admin Não informado.");
            }
            if (codigoEmpresaAdminReplicada == Int32.MinValue)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Código da Empresa Admin que recebera a publicação não informado.");
            }
            if (codigoProduto == Int32.MinValue)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Código do Produto não informado.");
            }
            if (codigoProdutoDadoIntegracaoEcommerce == Int32.MinValue)
            {
                return Request.CreateResponse(HttpStatusCode.BadRequest, "Código Produto Dado Integracao Ecommerce não informado.");
            }

            try
            {
                // Receives the id returned by Gravar for the new record. Every write below
                // attaches to it, and the success message reports it.
                int codigoProdutoDadoIntegracaoEcommerceReplica = Int32.MinValue;
               
                //Busca Nome do Banco
                //Empresa Admin
                egestao.Negocio.clsAtributoEcommerce objAtributoEcommerce = new egestao.Negocio.clsAtributoEcommerce();
                egestao.Negocio.MercadoLivreAPI.Product Produto = new egestao.Negocio.MercadoLivreAPI.Product();
                egestao.Negocio.MercadoLivreAPI.VariationRoot Variacao = new egestao.Negocio.MercadoLivreAPI.VariationRoot();

                try
                {
                    //Busca Nome do Banco
                    egestao.Negocio.clsECommerce ecommerce = new egestao.Negocio.clsECommerce();
                    // First switch, to the source company. All the Seleciona calls below read from
                    // it, so they must all complete before the second switch.
                    DataTable dtEmpresa = ecommerce.PesquisarStringConexao(codigoEmpresaAdmin);

                    if (dtEmpresa.Rows.Count == 0)
                    {
                        throw new Exception("Não existe empresa para o código");
                    }
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
                }
                catch (Exception ex)
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresaAdmin, "REPLICA PUBLICACAO", 2, DateTime.Now, "Erro consulta ao banco.", string.Empty, string.Empty, ex.Message, "");
                    throw new Exception("Erro a Procurar a Empresa");
                }

                // Reads the source's attribute sets by type: 1 and 0 filtered by product, and 5
                // and 4 by the integration code alone. Variations are read by integration code.
                DataTable dadtosEmpresaAdmin = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, Convert.ToInt32(codigoProduto), 1);
                //Atributos de Publicação
                DataTable objResultadoPublicacao = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, Int32.MinValue, 5);
                //Atributos da geral do Mercado Livre
                DataTable objResultadoGeral = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, Convert.ToInt32(codigoProduto), 0);
                //Carrega Atributos de Variação
                DataTable objResultadoVariacao = new DataTable();
                objResultadoVariacao = Variacao.Seleciona(Int32.MinValue, codigoProdutoDadoIntegracaoEcommerce);
                //Atributo de imagens   
                DataTable objImagens = new DataTable();
                objImagens = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerce, Int32.MinValue, 4);

                // Appends the image rows to the end of the general table by position, so both
                // tables need the same column layout. Example: 6 general rows and 2 images give 8
                // rows, with the images at indexes 6 and 7. The variation lookup below can then
                // match image attributes as well.
                for (int i = 0; i < objImagens.Rows.Count; i++)
                {
                    objResultadoGeral.Rows.Add(objImagens.Rows[i].ItemArray);
                }

                try
                {
                    //Busca Nome do Banco
                    egestao.Negocio.clsECommerce ecommerce = new egestao.Negocio.clsECommerce();
                    // Second switch, to the target company. Everything from here on writes to the
                    // target database.
                    DataTable dtEmpresa = ecommerce.PesquisarStringConexao(codigoEmpresaAdminReplicada);

                    if (dtEmpresa.Rows.Count == 0)
                    {
                        throw new Exception("Não existe empresa para o código");
                    }
                    HttpContext.Current.Session["v_connectionstring"] = Convert.ToString(dtEmpresa.Rows[0]["ds_banco"]);
                }
                catch (Exception ex)
                {
                    objLog.RegistroLogServico("LOG_SERVICE_KEY_PLACEHOLDER", codigoEmpresaAdminReplicada, "REPLICA PUBLICACAO", 2, DateTime.Now, "Erro consulta ao banco.", string.Empty, string.Empty, ex.Message, "");
                    throw new Exception("Erro a Procurar a Empresa");
                }
                
                
                // Loads the web service data with no platform filter. Its first row's
                // cd_dados_integracao_ecommerce links the new product record in the target.
                objEcommerce.CarregaDadosWebService(Int32.MinValue);
                
                //Grava o Item de Publicação
                egestao.Negocio.Segmento.Terceirista.clsProdutoEcommerce objProdutoEcommerce = new egestao.Negocio.Segmento.Terceirista.clsProdutoEcommerce();
                objProdutoEcommerce.codigoProduto = Convert.ToInt32(codigoProduto);
                objProdutoEcommerce.codigoDadosIntegracaoEcommerce = Convert.ToInt32(objEcommerce.DadosWebService.Rows[0]["cd_dados_integracao_ecommerce"]);
                objProdutoEcommerce.flagHabilitado = true;
                codigoProdutoDadoIntegracaoEcommerceReplica = objProdutoEcommerce.Gravar(codigoUsuarioLogado);

                // as imagens, juntadas ao fim da geral, são gravadas uma vez, com o tipo 4
                for (int i = 0; i < objResultadoGeral.Rows.Count - objImagens.Rows.Count; i++)
                {
                    // Continuing the example: i runs from 0 to 5 and writes type 0 using the
                    // requested codigoProduto. The publication and type-1 loops take cd_produto
                    // from each row instead.
                    objAtributoEcommerce.GravaAtributos(codigoProdutoDadoIntegracaoEcommerceReplica, Convert.ToInt32(codigoProduto), objResultadoGeral.Rows[i]["nr_atributo"].ToString(), objResultadoGeral.Rows[i]["ds_atributo"].ToString(), objResultadoGeral.Rows[i]["ds_valor_atributo"].ToString(), Convert.ToBoolean(objResultadoGeral.Rows[i]["fg_obrigatorio"].ToString()), codigoUsuarioLogado, 0, Int32.MinValue, string.Empty);
                }
                for (int i = 0; i < objImagens.Rows.Count; i++)
                {
                    // The image rows are written from objImagens itself with type 4, not from the
                    // copies appended to the general table.
                    objAtributoEcommerce.GravaAtributos(codigoProdutoDadoIntegracaoEcommerceReplica, Convert.ToInt32(codigoProduto), objImagens.Rows[i]["nr_atributo"].ToString(), objImagens.Rows[i]["ds_atributo"].ToString(), objImagens.Rows[i]["ds_valor_atributo"].ToString(), Convert.ToBoolean(objImagens.Rows[i]["fg_obrigatorio"].ToString()), codigoUsuarioLogado, 4, Int32.MinValue, string.Empty);
                }

                //Grava Atributos de Publicação
                for (int i = 0; i < objResultadoPublicacao.Rows.Count; i++)
                {
                    objAtributoEcommerce.GravaAtributos(codigoProdutoDadoIntegracaoEcommerceReplica, Convert.ToInt32(objResultadoPublicacao.Rows[i]["cd_produto"]), objResultadoPublicacao.Rows[i]["nr_atributo"].ToString(), objResultadoPublicacao.Rows[i]["ds_atributo"].ToString(), objResultadoPublicacao.Rows[i]["ds_valor_atributo"].ToString(), Convert.ToBoolean(objResultadoPublicacao.Rows[i]["fg_obrigatorio"].ToString()), codigoUsuarioLogado, 5, Int32.MinValue, string.Empty);
                }

                //Grava A geral
                for (int i = 0; i < dadtosEmpresaAdmin.Rows.Count; i++)
                {
                    // PERMALINK rows are skipped by an exact, case-sensitive comparison.
                    if (dadtosEmpresaAdmin.Rows[i]["nr_atributo"].ToString() != "PERMALINK")
                    {
                        objAtributoEcommerce.GravaAtributos(codigoProdutoDadoIntegracaoEcommerceReplica, Convert.ToInt32(dadtosEmpresaAdmin.Rows[i]["cd_produto"]), dadtosEmpresaAdmin.Rows[i]["nr_atributo"].ToString(), dadtosEmpresaAdmin.Rows[i]["ds_atributo"].ToString(), dadtosEmpresaAdmin.Rows[i]["ds_valor_atributo"].ToString(), Convert.ToBoolean(dadtosEmpresaAdmin.Rows[i]["fg_obrigatorio"].ToString()), codigoUsuarioLogado, 1, Int32.MinValue, string.Empty);
                    }
                }

                //Carrega a Variação atual
                egestao.Negocio.MercadoLivreAPI.VariationRoot objVariacaoAdmEmpresa = new egestao.Negocio.MercadoLivreAPI.VariationRoot();
                DataTable objRetornoAtributo = new DataTable();
                // Reads back the replica's type-0 attributes from the target, including those just
                // written. This lets each source variation be mapped to the new attribute ids.
                objRetornoAtributo = objAtributoEcommerce.Seleciona(codigoProdutoDadoIntegracaoEcommerceReplica, Int32.MinValue, 0);
                int codigoEcommerceVariacaoReplica = Int32.MinValue;
                for (int i = 0; i < objResultadoVariacao.Rows.Count; i++)
                {
                    
                    codigoEcommerceVariacaoReplica = Int32.MinValue;
                    //Verifica se contém na publicação Geral e Guarda o Código
                    DataRow[] drGeral = new DataRow[0];
                    DataRow[] dr = new DataRow[0];
                    bool verificaExisteGeral = false;
                    try
                    {
                        // Mapping chain: the variation's cd_atributo_ecommerce leads to its row in
                        // the source general table, then to that row's nr_atributo, then to the
                        // replica row with the same nr_atributo and that row's new id. Example:
                        // source attribute 55 with nr_atributo "COLOR", whose replica row has id
                        // 910, is written with 910. The nr_atributo value has its quotes doubled
                        // for DataTable expression syntax. Any exception in the lookup skips the
                        // variation.
                        drGeral = objResultadoGeral.Select("cd_atributo_ecommerce='" + Convert.ToInt32(objResultadoVariacao.Rows[i]["cd_atributo_ecommerce"]) + "'");
                        if (drGeral.Length > 0)
                        {
                            dr = objRetornoAtributo.Select("nr_atributo='" + drGeral[0]["nr_atributo"].ToString().Replace("'", "''") + "'");                            
                            verificaExisteGeral = false;
                            if (dr.Length > 0)
                            {
                                verificaExisteGeral = true;
                            }
                        }else
                        {
                            verificaExisteGeral = false;
                        }
                    }
                    catch 
                    {
                        verificaExisteGeral = false;
                    }
                    if (verificaExisteGeral)
                    {
                        // All six fields are set before each Gravar, so the reused instance
                        // carries none of these values over from the previous variation.
                        objVariacaoAdmEmpresa.CodigoProdutoDadoIntegracaoEcommerce = codigoProdutoDadoIntegracaoEcommerceReplica;
                        objVariacaoAdmEmpresa.CodigoProduto = Convert.ToInt32(objResultadoVariacao.Rows[i]["cd_produto"]);
                        objVariacaoAdmEmpresa.Quantidade = Convert.ToDouble(objResultadoVariacao.Rows[i]["nr_quantidade"]);
                        objVariacaoAdmEmpresa.CodigoAtributoEcommerce = Convert.ToInt32(dr[0]["cd_atributo_ecommerce"]);
                        objVariacaoAdmEmpresa.Preco = Convert.ToDouble(objResultadoVariacao.Rows[i]["vlr_preco"]);
                        objVariacaoAdmEmpresa.Valor = Convert.ToString(objResultadoVariacao.Rows[i]["ds_valor"]);
                        objVariacaoAdmEmpresa.Gravar(codigoUsuarioLogado);
                    }                    
                }

                // Example reply: "Replicação Criada com Sucesso, id:1234", where the number is the
                // new record's id.
                return Request.CreateResponse(HttpStatusCode.OK, "Replicação Criada com Sucesso, id:"+ codigoProdutoDadoIntegracaoEcommerceReplica.ToString());

            }
            catch (Exception ex)
            {
                dict.Add("error", ex.Message);
                return Request.CreateResponse(HttpStatusCode.BadRequest, dict);
            }
        }

        /// <summary>
        /// Replaces the cedilla and accented vowels with plain letters and removes tabs and
        /// newlines but not carriage returns. It turns ° and º into ":" and replaces acute accents
        /// and apostrophes with spaces. Example: "Ação º1\t" becomes "Acao :1". A null argument
        /// throws.
        /// </summary>
        private string RetiraEspeciais(string Campo)
        {
            Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
            Campo = Campo.Replace("Ã", "A").Replace("ã", "a").Replace("Â", "A").Replace("â", "a").Replace("Á", "A").Replace("á", "a").Replace("À", "A").Replace("à", "a").Replace("Ä", "A").Replace("ä", "a");
            Campo = Campo.Replace("Ê", "E").Replace("ê", "e").Replace("É", "E").Replace("é", "e").Replace("È", "E").Replace("è", "e").Replace("Ë", "E").Replace("ë", "e");
            Campo = Campo.Replace("Î", "I").Replace("î", "i").Replace("Í", "I").Replace("í", "i").Replace("Ì", "I").Replace("ì", "i").Replace("Ï", "I").Replace("ï", "i");
            Campo = Campo.Replace("Õ", "O").Replace("õ", "o").Replace("Ô", "O").Replace("ô", "o").Replace("Ó", "O").Replace("ó", "o").Replace("Ò", "O").Replace("ò", "o").Replace("Ö", "O").Replace("ö", "o");
            Campo = Campo.Replace("Û", "U").Replace("û", "u").Replace("Ú", "U").Replace("ú", "u").Replace("Ù", "U").Replace("ù", "u").Replace("Ü", "U").Replace("ü", "u");
            Campo = Campo.Replace("\t", "").Replace("\n", "");
            Campo = Campo.Replace("°", ":");
            Campo = Campo.Replace("º", ":");

            // The exact sequences "&amp;amp;" and "&amp;&amp;" are removed entirely, while a lone
            // "&amp;" or "&" is left as it is.
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;amp;", "");
            Campo = Campo.Replace("&amp;&amp;", "");
            Campo = Campo.Replace("´´", " ").Replace("´", " ");
            // Pairs are replaced before single marks, so "d''a" becomes "d a" with one space
            // rather than two. The acute-accent line above works the same way.
            Campo = Campo.Replace("''", " ").Replace("'", " ");

            return Campo;
        }
    }
}
