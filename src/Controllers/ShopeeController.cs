/*
 * Handles Shopee webhook pushes and the authorization callback that exchanges a Shopee code for
 * access and refresh tokens. The callback first resolves a connection value from the tenant id in
 * the route and stores it in the session, before any of the business calls that follow. It then
 * loads Shopee partner credentials from the platform rows, requests tokens, and saves them against
 * the stored shop record, or a new one. Both webhook actions answer 200 on every path, whatever
 * the body holds. A second GET action on the callback route only checks its parameters and echoes
 * the id.
 */
using egestao.Negocio;
using egestao.Negocio.ShopeeAPI;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Web;
using System.Web.Http;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Shopee;

namespace WebApi.Controllers
{
    [RoutePrefix("api/Shopee")]
    public class ShopeeController : ApiController
    {
        /// <summary>
        /// Plain GET on the root route answers 200 with an empty body.
        /// </summary>
        [HttpGet]
        [Route("")]
        public IHttpActionResult WebHook()
        {
            return Ok();
        }

        [HttpPost]
        [Route("")]
        public IHttpActionResult WebHookPost([FromBody] ShopeeBaseBody<object> body)
        {
            // A null body or a code of zero or less skips processing, yet the caller still
            // receives 200, as it does after any exception below.
            if (body != null && body.Code > 0)
            {
                try
                {
                   // Data arrives as an untyped object, so it is serialized back to JSON and then
                   // deserialized into the typed push model.
                   if (body.Code == Convert.ToInt32(WebhookCodes.ShopAuthorization))
                    {
                        string dadosJson = Newtonsoft.Json.JsonConvert.SerializeObject(body.Data);
                        ShopeeAuthorizationPush authorization = JsonConvert.DeserializeObject<ShopeeAuthorizationPush>(dadosJson);
                    }

                    if (body.Code == Convert.ToInt32(WebhookCodes.OrderStatus))
                    {
                        string dadosJson = Newtonsoft.Json.JsonConvert.SerializeObject(body.Data);
                        ShopeeAuthorizationPush authorization = JsonConvert.DeserializeObject<ShopeeAuthorizationPush>(dadosJson);
                    }
                }
                catch (Exception)
                {
                }
                return Ok();
            }
            else
            {
                return Ok();
            }
        }

        [HttpGet]
        [Route("code/{id}")]
        public IHttpActionResult AutenticacaoCode(int id, string code, int? shop_id)
        {
            // The route id selects the tenant; -1 uses a fixed local ECOMMERCE connection instead
            // of a database lookup.
            int baseCode = id;
            clsECommerce objNegocioECommerce = new clsECommerce();

            try
            {
                string conexao = "";
                if (baseCode != -1)
                {
                    // A tenant with no row throws, and the catch below turns that into a 500
                    // carrying the exception.
                    DataTable dt = objNegocioECommerce.PesquisarStringConexao(baseCode);

                    if (dt.Rows.Count == 0)
                    {
                        throw new Exception("Não existe empresa para o código");
                    }
                    // Only the first row's ds_banco is used, and it is stored as read, without
                    // passing through Encrypt.
                    conexao = Convert.ToString(dt.Rows[0]["ds_banco"]);
                }
                else
                {

                    string connection_string = "Data Source=(local);Initial Catalog=ECOMMERCE;Persist Security Info=True;User ID=<db-user>;Password=<db-password>";
                    conexao = clsBase.Encrypt(connection_string, "<encryption-key>", true);
                }

                // Set before code and shop_id are validated, so a request missing either still
                // leaves this session value in place.
                HttpContext.Current.Session["v_connectionstring"] = conexao;
            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }

            if (code == null || shop_id == null)
            {
                return BadRequest("dados da loja não foram informados");
            }
            else
            {
                clsParametrosEcommerce objNegocioParametros = new clsParametrosEcommerce();
                // Loads parameter set 1.
                objNegocioParametros.Carregar(1);

                objNegocioECommerce.CarregaPlataformas();


                CredenciaisShopee credenciaisShopee = new CredenciaisShopee();


                DataTable dtWebService = objNegocioECommerce.PlataformasEcommerce;
                // Every platform row is scanned, so if several rows are Shopee the last one
                // supplies the credentials; if none match, the credentials keep whatever
                // CredenciaisShopee starts with.
                foreach (DataRow dr in dtWebService.Rows)
                {
                    if (Convert.ToInt32(dr["cd_plataforma_ecommerce"]) == Convert.ToInt32(plataformas.Shopee))
                    {
                        credenciaisShopee.PartnerId = Convert.ToInt32(dr["ds_parceiro_id"]);
                        credenciaisShopee.PartnerKey = dr["ds_parceiro_code"].ToString();
                    }
                }

                AuthorizationService authorizationService = new AuthorizationService(credenciaisShopee);

                // The cast cannot fail because a null shop_id was already rejected above.
                ResponseHelperShopee<TokenShopee> retornoTokens = authorizationService.GerarTokens(code, (int) shop_id);

                // A failed token exchange returns a 500 with no detail.
                if (retornoTokens.Status)
                {
                    try
                    {


                        // Loads the existing Shopee integration rows so the shop can be matched to
                        // a stored record.
                        objNegocioECommerce.CarregaDadosWebService(Convert.ToInt32(plataformas.Shopee));


                        string v_access_token = retornoTokens.Response.AccessToken;
                        string v_refresh_token = retornoTokens.Response.RefreshToken;
                        

                        int cd_dados = 0;
                        int v_cd_centro_custo = 0;

                        if (objNegocioECommerce.DadosWebService.Rows.Count > 0)
                        {

                            var v_select = objNegocioECommerce.DadosWebService.Select();
                            foreach (DataRow dr in v_select)
                            {
                                // Matches the shop id as text, e.g. shop_id 12345 matches "12345",
                                // and stops at the first match; with no match cd_dados stays 0.
                                if (shop_id.ToString() == dr.Field<string>("ds_indentificador_webservice"))
                                {
                                    cd_dados = dr.Field<int>("cd_dados_integracao_ecommerce"); 
                                    v_cd_centro_custo = dr.Field<int>("cd_centro_custo");
                                    break;
                                }
                            }
                        }

                        // Single-row table passed to Incluir; a cd_dados of 0 marks a shop with no
                        // existing record.
                        DataTable atualizarDados = new DataTable();

                        atualizarDados.Columns.Add("cd_dados_integracao_ecommerce", typeof(int));
                        atualizarDados.Columns.Add("ds_url_webservice", typeof(string));
                        atualizarDados.Columns.Add("ds_login_webservice", typeof(string));
                        atualizarDados.Columns.Add("ds_chave_webservice", typeof(string));
                        atualizarDados.Columns.Add("ds_indentificador_webservice", typeof(string));
                        atualizarDados.Columns.Add("ds_refresh_token", typeof(string));
                        atualizarDados.Columns.Add("cd_plataforma_ecommerce", typeof(int));
                        atualizarDados.Columns.Add("cd_centro_custo", typeof(int));

                        int v_cd_centro = 0;
                        // A matched shop keeps its stored cost centre, while a new shop is given
                        // cost centre 1.
                        if (cd_dados != 0)
                        {
                            v_cd_centro = v_cd_centro_custo;
                        }
                        else
                        {
                            v_cd_centro = 1;
                        }

                        // Column order follows the table above: the access token goes into
                        // ds_login_webservice and the refresh token into ds_refresh_token, while
                        // the URL and key columns are left empty.
                        atualizarDados.Rows.Add(cd_dados, string.Empty, v_access_token, string.Empty, shop_id, v_refresh_token, Convert.ToInt32(plataformas.Shopee), v_cd_centro);

                        clsECommerce.Incluir(atualizarDados, -2);
                    }
                    catch (Exception)
                    {
                        // Any exception while building or saving the row returns a 500 with no
                        // detail.
                        return InternalServerError();
                    }
                }
                else 
                {
                    return InternalServerError();
                }

               

                // The response returns both tokens along with the success message.
                return Ok(new { Sucesso = true , Message = "Conta cadastrada com sucesso" , Token_access =  retornoTokens.Response.AccessToken , Token_refresh = retornoTokens.Response.RefreshToken });
            }
        }

        [HttpGet]
        [Route("code/{id}")]
        public IHttpActionResult AutenticacaoCodeA(int id, string code, int? main_account_id)
        {
            // The reply always reports success and names the id from the route.
            Response response = new Response()
            {
                Status = true,
                Message = $"Requisicao de conta principal {id}"
            };

            // A missing code or main_account_id gives 400; otherwise the fixed response is
            // returned.
            if (code == null || main_account_id == null)
            {
                return BadRequest("dados da conta principal não foram informados!");
            }
            else
            {
              

                return Ok(response);
            }
        }
    }
}
