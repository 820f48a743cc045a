/*
 * Handles user authentication and password upkeep through clsUsuario. This covers an administrator
 * login that returns the companies the user may open, a per-company login that loads profile and
 * permissions, password change or temporary-password reset, and lookup of the password reminder.
 * The admin login reads a multi-table DataSet by table position and stores the first company's
 * connection string in the session. The company login needs that session value, or a company code,
 * before it can query. Each method catches exceptions, logs them with the e-mail involved and
 * returns a message instead of throwing.
 */
using lormero.Negocio;
using lormero.Negocio.DominiosWizQ;
using lormero.Paginas;
using lormero.Paginas.Comercial;
using lormero.Paginas.Financeiro;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Login;
using WebApi.Models.ResponseAPI;
using WebApi.Models.Validations;

namespace WebApi.Services.Usuario
{
    public class UsuarioService : IUsuarioService
    {
        private const string SERVICO = "Usuário";
        /// <summary>
        /// Fills the user entity with the credentials and with the caller's session id, IP and host
        /// name, then branches on cd_retorno from the first row of table 0. Code 1 means user not
        /// found, 2 a wrong password, 4 a lockout, and 0 or 3 proceed to build the admin info. Any
        /// other code, or a null one, leaves Status false and sets no message.
        /// </summary>
        public ResponseLoginAdmin UserLoginAdmin(string email, string senha)
        {
            ResponseLoginAdmin response = new ResponseLoginAdmin();
            LoginAdminInfo loginAdminInfo = new LoginAdminInfo();

            try
            {
                lormero.Negocio.clsUsuario clsUsuario = new lormero.Negocio.clsUsuario();
                clsUsuario.Pessoa.email = email;
                clsUsuario.Senha = senha;
                clsUsuario.Sessao = HttpContext.Current.Session.SessionID;
                clsUsuario.IP = HttpContext.Current.Request.UserHostAddress;
                clsUsuario.HostName = HttpContext.Current.Request.UserHostName;

                DataSet ds = clsUsuario.LoginAdmin();
                HttpSessionState session = HttpContext.Current.Session;

                if (ds.Tables.Count > 0)
                {
                    // Rows[0] is read without a row check, so an empty first table throws and is
                    // reported through the catch.
                    int? cdRetorno = ds.Tables[0].Rows[0].Field<int?>("cd_retorno");
                    if (cdRetorno == 1)
                        response.Message = "Usuario não encontrado / não cadatrado no sistema.";
                    else if (cdRetorno == 2)
                    {
                        response.Message = "Senha informada incorreta.";
                        if (Convert.ToInt32(ds.Tables[0].Rows[0]["ind_bloqueado"]) == 1)
                        {
                            response.Message += " Usuario foi bloquado por informar senha invalida.";
                        }
                        // On a wrong password and on lockout the session is abandoned, so it ends
                        // after this request; the user-not-found case leaves it alive.
                        session.Abandon();
                    }
                    else if (cdRetorno == 4)
                    {
                        response.Message = "Login do usuario bloquado por tentativas invalidas.";
                        session.Abandon();
                    }
                    else if (cdRetorno == 0 || cdRetorno == 3)
                    {
                        //Validar filtro de IP
                        bool bAcessoPermitido = true;
                        // Table 1 lists the allowed IPs. With no rows, access stays allowed.
                        // Otherwise the loop stops at the first row equal to the caller's address,
                        // and non-matching rows before it only set the flag false until that match
                        // resets it. Access is therefore denied only when no row matches.
                        foreach (DataRow row in ds.Tables[1].Rows)
                        {
                            if (row["nr_filtro_ip"].ToString() == HttpContext.Current.Request.UserHostAddress.ToString())
                            {
                                bAcessoPermitido = true;
                                break;
                            }
                            else
                            {
                                bAcessoPermitido = false;
                            }
                        }

                        // A denied IP gets the same not-found wording as code 1, with Status false
                        // and the session kept.
                        if (!bAcessoPermitido)
                        {
                            response.Message = "Usuario não encontrado / não cadatrado no sistema. Erro 500.";
                            return response;
                        }

                        loginAdminInfo.Nr_filtro_mac = "";
                        // MAC addresses from table 4 are joined with a bar after each one: rows A
                        // and B give "A|B|", and no rows leave an empty string.
                        foreach (DataRow row in ds.Tables[4].Rows)
                        {
                            loginAdminInfo.Nr_filtro_mac += row["nr_mac_address"].ToString() + "|";
                        }

                        //Empresas Vinculadas ao Usuário
                        DataTable dt = ds.Tables[2];
                        // Only the first company row's fg_bloqueada is checked, and only when that
                        // column exists; a value of 1 stops the login with Status false.
                        if (dt.Columns.Contains("fg_bloqueada") && Convert.ToInt32(dt.Rows[0]["fg_bloqueada"]) == 1)
                        {
                            response.Message = "Empresa com Bloqueio administrativo, por favor, entre em contato com o Depto Administrativo da Sistemas Exemplo.";
                            return response;
                        }
                        else
                        {
                            // The projection writes into the DataTable rows, rewriting
                            // cd_empresa_admin 116 to 64 and 20 to 17 before reading it. Because
                            // Select is deferred, these writes happen when ToList runs below.
                            var empresas = dt.AsEnumerable().Select(row =>
                           {

                               if (row["cd_empresa_admin"].ToString() == "116")
                               {
                                   row["cd_empresa_admin"] = "64";
                               }

                               if (row["cd_empresa_admin"].ToString() == "20")
                               {
                                   row["cd_empresa_admin"] = "17";
                               }

                               var utilizaNfe = row.GetValue<bool>("fg_utiliza_nfe");

                               // Pasta prefers ds_pasta_empresa_matriz and falls back to ds_pasta
                               // when that is empty. Ambiente_nfe is forced false whenever
                               // fg_utiliza_nfe is false.
                               return new EmpresaInfo()
                               {
                                   Codigo = row["cd_empresa_admin"].ToString(),
                                   Nome = row["ds_nome_empresa"].ToString(),
                                   Pasta = row["ds_pasta_empresa_matriz"].ToString() == string.Empty ? row["ds_pasta"].ToString() : row["ds_pasta_empresa_matriz"].ToString(),
                                   Segmento_pasta = row["ds_segmento_pasta"].ToString(),
                                   Logotipo = row["ds_caminho_logotipo"].ToString(),
                                   Logotipo_etiqueta = row["ds_caminho_logotipo_etiqueta"].ToString(),
                                   Utiliza_indexacao_cambial = row.GetValue<bool>("fg_utiliza_indexacao_cambial"),
                                   Atividade = Convert.ToInt32(row["ind_atividade"]),
                                   Beneficiadora = Convert.ToBoolean(row.GetValue<int>("fg_beneficiadora")),
                                   Beneficiada = Convert.ToBoolean(row.GetValue<int>("fg_beneficiada")),
                                   Gnre_producao = row.GetValue<bool>("fg_gnre_producao"),
                                   Utiliza_gnre = row.GetValue<bool>("fg_utiliza_gnre"),
                                   Utiliza_procob = row.GetValue<bool>("fg_utiliza_procob"),
                                   Utiliza_sintegra_procob = row.GetValue<bool>("fg_utiliza_sintegra_procob"),
                                   Utiliza_nfe = utilizaNfe,
                                   Utiliza_remessa_pagamento = row.GetValue<bool>("fg_utiliza_remessa_pagamento"),
                                   Tipo_faturamento = row["ind_tipo_faturamento"].ToString(),
                                   Utiliza_aplicativo = row.GetValue<bool>("fg_utiliza_aplicativo"),
                                   Utiliza_bi = row.GetValue<bool>("fg_utiliza_bi"),
                                   Utiliza_systax = row.GetValue<bool>("fg_utiliza_systax"),
                                   Ambiente_nfe = utilizaNfe ? row.GetValue<bool>("fg_ambiente_nfe") : false,
                                   Connection_string = row["ds_banco"].ToString(),
                                   Codigo_cliente_selecionado = null
                               };
                           });

                            loginAdminInfo.Lista_Empresas = empresas.ToList();
                        }

                        DataTable dtVersoesApp = ds.Tables[5];
                        // Each empty version column maps to int.MinValue rather than null, so the
                        // nullable properties always hold a value. With no rows in table 5,
                        // Controle_Versao_APP is left unset.
                        if (dtVersoesApp.Rows.Count > 0)
                        {
                            var row = dtVersoesApp.Rows[0];
                            loginAdminInfo.Controle_Versao_APP = new ControleVersaoApp()
                            {
                                ForcaVenda = new int?(String.IsNullOrEmpty(row["nr_forca_venda"].ToString()) ? int.MinValue : int.Parse(row["nr_forca_venda"].ToString())),
                                Fair = new int?(String.IsNullOrEmpty(row["nr_fair"].ToString()) ? int.MinValue : int.Parse(row["nr_fair"].ToString())),
                                DashBoard = new int?(String.IsNullOrEmpty(row["nr_dashboard"].ToString()) ? int.MinValue : int.Parse(row["nr_dashboard"].ToString())),
                                Wms = new int?(String.IsNullOrEmpty(row["nr_wms"].ToString()) ? int.MinValue : int.Parse(row["nr_wms"].ToString()))
                            };
                        }

                        // Table 3 must have at least one row; this admin user code is also what
                        // the login token is generated for.
                        loginAdminInfo.Admin_usuario_codigo = Convert.ToInt32(ds.Tables[3].Rows[0]["cd_usuario_admin"]);

                        // The session's connection string becomes the first company's. An empty
                        // company list makes FirstOrDefault return null, and this line then throws
                        // into the catch.
                        session["v_connectionstring"] = loginAdminInfo.Lista_Empresas.FirstOrDefault().Connection_string;

                        // An ind_troca_senha of 0 lets the client load the system directly; any
                        // other value flags a required password change instead, so exactly one of
                        // the two flags is set.
                        if (Convert.ToInt32(ds.Tables[0].Rows[0]["ind_troca_senha"]) == 0)
                        {
                            loginAdminInfo.Carrega_sistema = true;
                        }
                        else
                        {
                            loginAdminInfo.Troca_senha = true;
                        }

                        /*********** Adicionando trava nável na API ***********/
                        var tokenResponse = clsBase.GenerateLoginToken(loginAdminInfo.Admin_usuario_codigo, clsBase.GetIp());
                        // The login succeeds only when the token service reports success and HTTP
                        // 200. Otherwise the UnauthorizedAccessException is caught below, Status
                        // stays false and the message carries the service's reason.
                        if (tokenResponse.DeserializedClass.ResponseStatus && tokenResponse.ResponseCode == HttpStatusCode.OK)
                            loginAdminInfo.Admin_usuario_token = tokenResponse.DeserializedClass.UserToken;
                        else
                            throw new UnauthorizedAccessException($"Autenticação inválida:{tokenResponse.DeserializedClass.ResponseMessage}");

                        response.AdminInfo = loginAdminInfo;
                        response.Message = "Login Admin realizado com sucesso";
                        response.Status = true;
                    }
                }
                else
                    response.Message = "Algo deu errado durante o login de admin";
            }
            catch (Exception ex)
            {
                var message = $"Erro durante o login Admin";
                // Logged without a company code, but with the e-mail that was tried.
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, null, email);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Needs either cdEmpresa or a connection string already left in the session, for example
        /// by the admin login. With neither, an ArgumentNullException is raised and returned as a
        /// message.
        /// </summary>
        public ResponseLoginEmpresa LoginEmpresa(string email, int? cdEmpresa = null)
        {
            ResponseLoginEmpresa response = new ResponseLoginEmpresa();
            LoginEmpresaInfo loginEmpresaInfo = new LoginEmpresaInfo();

            try
            {
                if (cdEmpresa != null)
                    HttpContext.Current.Session["v_connectionstring"] = Methods.GetConnectionStringEmpresa(cdEmpresa.Value);

                if (HttpContext.Current.Session["v_connectionstring"] == null)
                    throw new ArgumentNullException("Empresa não encontrada");

                clsConfiguracaoSistema clsCfgSistema = new clsConfiguracaoSistema();
                // The system configuration is loaded here and returned as is in
                // Configuracao_Empresa.
                clsCfgSistema.Carregar();

                clsUsuario clsUsuarioLogin = new clsUsuario();
                clsUsuarioLogin.Pessoa.email = email;

                DataSet ds = clsUsuarioLogin.Login();

                // Permissions map the function code in column 0 of table 1 to the value in column
                // 1. On a duplicate code the first row wins: rows (10,1) and (10,2) keep 10→1.
                HybridDictionary permissoes = new HybridDictionary();
                for (int i = 0; i <= ds.Tables[1].Rows.Count - 1; i++)
                {
                    if (!permissoes.Contains(Convert.ToInt32(ds.Tables[1].Rows[i][0])))
                    {
                        permissoes.Add(Convert.ToInt32(ds.Tables[1].Rows[i][0]), Convert.ToInt32(ds.Tables[1].Rows[i][1]));
                    }
                }

                // The user fields come from the first row of table 0, which must exist. The
                // executive-account, chief and commission columns map DBNull to null through
                // Field<T?>.
                loginEmpresaInfo.PerfilUsuario = new PerfilUsuario()
                {
                    Codigo_usuario = Convert.ToInt32(ds.Tables[0].Rows[0]["cd_usuario"]),
                    Nome_usuario = ds.Tables[0].Rows[0]["ds_usuario"].ToString(),
                    Codigo_perfil = Convert.ToInt32(ds.Tables[0].Rows[0]["cd_perfil"]),
                    Codigo_executivo_conta = ds.Tables[0].Rows[0].Field<int?>("cd_executivo_conta"),
                    Codigo_representante_chefe = ds.Tables[0].Rows[0].Field<int?>("cd_usuario_chefe"),
                    Comissao_executivo_conta = ds.Tables[0].Rows[0].Field<decimal?>("vlr_comissao"),
                    Perfil_funcoes = permissoes
                };

                loginEmpresaInfo.Configuracao_Empresa = clsCfgSistema;

                response.EmpresaInfo = loginEmpresaInfo;
                response.Message = "Login na empresa realizado!";
                response.Status = true;
            }
            catch (Exception ex)
            {
                var message = $"Erro durante o login na Empresa";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, cdEmpresa, email);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Works in two modes. With SenhaTemporaria, the reminder and old password are not set, and
        /// a generated password is passed to TrocaSenha and then e-mailed. Otherwise the given new
        /// password is passed together with the old password and the reminder.
        /// </summary>
        public Response TrocarSenha(UsuarioValidationModel model)
        {
            Response response = new Response();

            try
            {
                //Validando Troca de Senha
                lormero.Negocio.clsUsuario clsUsuario = new lormero.Negocio.clsUsuario();
                if (!model.SenhaTemporaria)
                {
                    clsUsuario.LembreteSenha = model.LembreteSenha;
                    clsUsuario.SenhaAntiga = model.SenhaAntiga;
                }
                clsUsuario.Pessoa.email = model.Email;

                // strSenha stays null outside the temporary mode and is only read inside it.
                string strSenha = model.SenhaTemporaria ? clsUsuario.GeraSenha() : null;

                clsUsuario.Senha = model.SenhaTemporaria ? strSenha : model.Senha;

                bool Sucesso = clsUsuario.TrocaSenha(model.SenhaTemporaria);

                if (Sucesso && model.SenhaTemporaria)
                {
                    string strMSG = string.Empty;

                    lormero.Ipadraopagina clsIpadraoPagina = new lormero.Ipadraopagina();

                    // The admin company code defaults to 1 when the model has none; it is stored
                    // in the session before the e-mail is sent.
                    HttpContext.Current.Session["v_admin_empresa_codigo"] = model.CdEmpresa.HasValue ? model.CdEmpresa: 1;

                    strMSG = "Olá ";
                    // Hours 19 to 23 get the evening greeting, 12 to 18 the afternoon one and 0 to
                    // 11 the morning one. For example, 18:30 has Hour 18 and gets the afternoon
                    // greeting.
                    if (DateTime.Now.Hour > 18 && DateTime.Now.Hour <= 23)
                        strMSG += "Boa Noite!";
                    else if (DateTime.Now.Hour >= 12)
                        strMSG += "Boa Tarde!";
                    else
                        strMSG += "Bom dia!";
                    strMSG += " ";

                    strMSG = strMSG + "Segue senha temporária de acesso:" + strSenha.ToString();

                    // TrocaSenha has already succeeded at this point, yet a mail failure returns
                    // Status false with its own message and is logged separately.
                    try
                    {
                        clsIpadraoPagina.EnvioEmail("aviso@sistemasexemplo.example", "Solicitação de nova senha", strMSG, model.Email);
                    }
                    catch (Exception exEmail)
                    {
                        response.Status = false;
                        response.Message = "Falha enviando e-mail para troca de senha.";
                        Methods.RegistraExecption(SERVICO, response.Message, MethodBase.GetCurrentMethod().Name, exEmail, null, model.Email);
                        return response;
                    }
                }

                response.Status = Sucesso;
                // On failure the text depends on the mode: a temporary reset reports a generation
                // error, and a normal change reports a wrong password.
                response.Message = Sucesso ? "Senha alterada com sucesso!" : model.SenhaTemporaria ? "Erro ao gerar nova senha temporária." : "Senha informada incorreta.";
            }
            catch (Exception ex)
            {
                var message = "Erro durante a troca de senha";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, null, model.Email);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }

        /// <summary>
        /// Returns the reminder only when EsqueciSenha yields non-blank text. A blank result
        /// returns a plain Response with Status false and a not-found message, so success and
        /// failure differ in shape.
        /// </summary>
        public object ConsultarLembreteSenha(EsqueciSenhaValidation model)
        {
            Response response = new Response();

            try
            {
                //Validando Troca de Senha
                lormero.Negocio.clsUsuario clsUsuario = new lormero.Negocio.clsUsuario();
                clsUsuario.Pessoa.email = model.Email;

                string strLembreteSenha = clsUsuario.EsqueciSenha();

                response.Status = !string.IsNullOrWhiteSpace(strLembreteSenha);
                response.Message = response.Status ? "Usuário encontrado!" : "Usuário não encontrado.";

                if (response.Status)
                    return new
                    {
                        response.Status,
                        response.Message,
                        LembreteSenha = strLembreteSenha
                    };
            }
            catch (Exception ex)
            {
                var message = "Erro durante a busca do lembrete de senha";
                Methods.RegistraExecption(SERVICO, message, MethodBase.GetCurrentMethod().Name, ex, null, model.Email);
                response.Message = $"{message} - {ex.Message}";
            }

            return response;
        }
    }
}
