/*
 * Relays three GraphQL calls to Pipefy: listing the cards of a phase page by page, moving a card
 * to another phase, and reading one card's fields. Each action checks its inputs in a fixed order
 * and stops at the first missing one with CodigoRetorno 0. It then POSTs a JSON body to the
 * url.pipefy setting plus /graphql, authorised by the caller's tokenPipefy. Results come back in
 * ClasseRetornoPipefy: code 1 with a payload on success, or code 0 with the exception message on
 * any failure. The private helpers at the end normalise text, format numbers and detect sentinel
 * "empty" values.
 */
using egestao.integracoes.Pipefy;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Web;
using System.Web.Http;
using WebApi.Models;

namespace WebApi.Controllers
{
    /// <summary>
    /// Integer inputs use int.MinValue to mean "not informed", the same sentinel IsNull checks for.
    /// </summary>
    public class integracaoPipefyController : ApiController
    {
        /// <summary>
        /// Returns one page of cards for phaseId. Pass the endCursor from the previous page's
        /// pageInfo as startCursor to get the next page; leave it empty for the first page.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetornoPipefy ConsultarCardPipefy(string CNPJ, string token, int codigoEmpresa, string tokenPipefy, int phaseId, string startCursor)
        {
            ClasseRetornoPipefy Retorno = new ClasseRetornoPipefy();
            // The success path never sets this field, so it stays empty in every outcome.
            Retorno.ValorRetornoComplementar = string.Empty;

            // The checks run in the order token, CNPJ, company code, phaseId, Pipefy token, and
            // only the first failing check is reported.
            if (string.IsNullOrEmpty(token))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Token não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "CNPJ não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }            

            if (codigoEmpresa == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Código da Empresa não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }            

            if (phaseId == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "PhaseId não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (string.IsNullOrEmpty(tokenPipefy))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Token do Pipefy não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            // Removes any double quotes around the CNPJ, turning "\"123\"" into "123".
            CNPJ = CNPJ.Replace("\"", "");

            string strRetorno;
            try {
 

                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["url.pipefy"] + "/graphql");
                // RestSharp hands -1 to the underlying request as an infinite timeout, so the call
                // waits until Pipefy answers or the connection fails.
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                // The bearer credential is the caller's Pipefy token, not this API's own token.
                request.AddHeader("Authorization", "Bearer " + tokenPipefy);
                request.AddHeader("ContentType", "application/json");
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Cookie", "__cfruid=479331cf767a99ab7f6c63645bb77852e2174452-1642621863");
                // Only the cards(...) argument differs between the two branches; both request card
                // fields, two levels of child_relations and pageInfo.
                if (string.IsNullOrEmpty(startCursor))
                {
                    // The GraphQL text sits inside a JSON string, so its line breaks are written
                    // as escaped \r\n sequences.
                    request.AddParameter("application/json", "{\"query\":\"{\\r\\n    phase(id:" + phaseId + "){\\r\\n        cards{\\r\\n            edges{\\r\\n                node{\\r\\n                    id\\r\\n                    title\\r\\n                    fields{\\r\\n                        name\\r\\n                        value\\r\\n                        report_value\\r\\n                    }\\r\\n                    child_relations{\\r\\n                        cards{\\r\\n                            id\\r\\n                            fields{\\r\\n                                name\\r\\n                                value\\r\\n                            }\\r\\n                            child_relations{\\r\\n                                cards{\\r\\n                                    id\\r\\n                                    fields{\\r\\n                                        name\\r\\n                                        value\\r\\n                                    }\\r\\n                                }   \\r\\n                            }\\r\\n                        }\\r\\n                    }\\r\\n                }\\r\\n            }\\r\\n            pageInfo{\\r\\n                hasNextPage\\r\\n                hasPreviousPage\\r\\n                endCursor\\r\\n            }\\r\\n        }\\r\\n    }\\r\\n}\",\"variables\":{}}", ParameterType.RequestBody);
                }
                else
                {
                    // The inner ToString makes a GraphQL string literal and the outer one escapes
                    // it for the JSON body. Trace for abc: inner gives "abc", outer gives
                    // "\"abc\"", and Substring strips the outer quotes to leave \"abc\", which
                    // JSON decoding turns back into "abc" inside the query.
                    string cursorLiteral = JsonConvert.ToString(JsonConvert.ToString(startCursor));
                    cursorLiteral = cursorLiteral.Substring(1, cursorLiteral.Length - 2);
                    request.AddParameter("application/json", "{\"query\":\"{\\r\\n    phase(id:" + phaseId + "){\\r\\n        cards(after:" + cursorLiteral + "){\\r\\n            edges{\\r\\n                node{\\r\\n                    id\\r\\n                    title\\r\\n                    fields{\\r\\n                        name\\r\\n                        value\\r\\n                        report_value\\r\\n                    }\\r\\n                    child_relations{\\r\\n                        cards{\\r\\n                            id\\r\\n                            fields{\\r\\n                                name\\r\\n                                value\\r\\n                            }\\r\\n                            child_relations{\\r\\n                                cards{\\r\\n                                    id\\r\\n                                    fields{\\r\\n                                        name\\r\\n                                        value\\r\\n                                    }\\r\\n                                }   \\r\\n                            }\\r\\n                        }\\r\\n                    }\\r\\n                }\\r\\n            }\\r\\n            pageInfo{\\r\\n                hasNextPage\\r\\n                hasPreviousPage\\r\\n                endCursor\\r\\n            }\\r\\n        }\\r\\n    }\\r\\n}\",\"variables\":{}}", ParameterType.RequestBody);
                }
                IRestResponse response = client.Execute(request);
                // A non-2xx status or a transport failure becomes an exception, carrying
                // RestSharp's error message or else the response body, and the catch below turns
                // it into code 0.
                if (!response.IsSuccessful) throw new Exception(response.ErrorMessage ?? response.Content);
                // The raw JSON body is returned unparsed; a 2xx body that contains a GraphQL
                // errors array still counts as success here.
                strRetorno = response.Content;                
            }
            catch (Exception ex)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = ex.Message;
                Retorno.ValorRetorno  = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            // Code 1 marks success; ValorRetorno holds Pipefy's JSON for the caller to parse.
            Retorno.CodigoRetorno = 1;
            Retorno.MensagemRetorno = "Requisição executada com sucesso";
            Retorno.ValorRetorno = strRetorno;

            return Retorno;
        }


        /// <summary>
        /// Moves cardId into phaseId, the destination phase. It validates the same inputs as
        /// ConsultarCardPipefy plus cardId, in the order token, CNPJ, company, phase, card, Pipefy
        /// token.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetornoPipefy MoverCardPhase(string CNPJ, string token, int codigoEmpresa, string tokenPipefy, int phaseId, int cardId)
        {
            ClasseRetornoPipefy Retorno = new ClasseRetornoPipefy();
            Retorno.ValorRetornoComplementar = string.Empty;

            if (string.IsNullOrEmpty(token))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Token não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "CNPJ não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }            

            if (codigoEmpresa == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Código da Empresa não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }
            
            if (phaseId == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "PhaseId não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }
            
            if (cardId == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "CardId não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (string.IsNullOrEmpty(tokenPipefy))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Token do Pipefy não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            CNPJ = CNPJ.Replace("\"", "");

            string strRetorno;
            try {
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["url.pipefy"] + "/graphql");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + tokenPipefy);
                request.AddHeader("ContentType", "application/json");
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Cookie", "__cfruid=fa0977e603b67e93b4dc97977c73bfe819d4f430-1622224184; __cfruid=dc8659653c76bc2eccf9f26fe3583d2e063a8763-1622644510");
            
                // Both ids are spliced in as integer literals, so no escaping is needed; the
                // mutation asks back only clientMutationId.
                request.AddParameter("application/json", "{\"query\":\"mutation{\\r\\n    moveCardToPhase(input:{\\r\\n        card_id:" + cardId + "\\r\\n        destination_phase_id:" + phaseId + "\\r\\n    }){\\r\\n        clientMutationId\\r\\n    }\\r\\n}\",\"variables\":{}}", ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // GraphQL can report errors with HTTP 200, so the body is also parsed and any
                // errors key counts as failure. Parse runs only when the status was successful,
                // and a non-JSON body makes it throw into the same catch.
                if (!response.IsSuccessful || JObject.Parse(response.Content)["errors"] != null)
                    throw new Exception(response.ErrorMessage ?? response.Content);
                // On success ValorRetorno holds this fixed message, not Pipefy's response.
                strRetorno = "Card movido com sucesso";              
            }
            catch (Exception ex)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = ex.Message;
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            Retorno.CodigoRetorno = 1;
            Retorno.MensagemRetorno = "Requisição executada com sucesso";
            Retorno.ValorRetorno = strRetorno;

            return Retorno;
        }


        /// <summary>
        /// Reads the name and value of every field on cardId and returns Pipefy's raw JSON; unlike
        /// the other two actions it needs no phaseId.
        /// </summary>
        [AcceptVerbs("GET")]
        public ClasseRetornoPipefy BaixarAnexos(string CNPJ, string token, int codigoEmpresa, string tokenPipefy, int cardId)
        {
            ClasseRetornoPipefy Retorno = new ClasseRetornoPipefy();
            Retorno.ValorRetornoComplementar = string.Empty;

            if (string.IsNullOrEmpty(token))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Token não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (string.IsNullOrEmpty(CNPJ))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "CNPJ não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (codigoEmpresa == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Código da Empresa não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (cardId == int.MinValue)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "CardId não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            if (string.IsNullOrEmpty(tokenPipefy))
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = "Token do Pipefy não informado";
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            CNPJ = CNPJ.Replace("\"", "");

            string strRetorno;
            try
            {
                var client = new RestClient(System.Configuration.ConfigurationManager.AppSettings["url.pipefy"] + "/graphql");
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + tokenPipefy);
                request.AddHeader("ContentType", "application/json");
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Cookie", "__cfruid=fa0977e603b67e93b4dc97977c73bfe819d4f430-1622224184; __cfruid=0c43f5bd60815ce6dba6e6098760760f84c0aa23-1625155958");
                request.AddParameter("application/json", "{\"query\":\"{ card (id: "+ cardId + ") {\\r\\n        fields{\\r\\n            name\\r\\n            value\\r\\n        }\\r\\n    }\\r\\n}\\r\\n\",\"variables\":{}}", ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                Console.WriteLine(response.Content);
                // As in ConsultarCardPipefy, only the HTTP status decides failure; an errors array
                // in a 2xx body is passed through in ValorRetorno.
                if (!response.IsSuccessful) throw new Exception(response.ErrorMessage ?? response.Content);
                strRetorno = response.Content;                
            }
            catch (Exception ex)
            {
                Retorno.CodigoRetorno = 0;
                Retorno.MensagemRetorno = ex.Message;
                Retorno.ValorRetorno = string.Empty;
                Retorno.ValorRetornoComplementar = string.Empty;
                return Retorno;
            }

            Retorno.CodigoRetorno = 1;
            Retorno.MensagemRetorno = "Requisição executada com sucesso";
            Retorno.ValorRetorno = strRetorno;

            return Retorno;
        }

        /// <summary>
        /// Converts Portuguese accented vowels and cedillas to plain ASCII letters, drops tabs and
        /// line feeds, turns degree and ordinal signs into colons, strips escaped ampersand
        /// sequences, and replaces acute accents and single quotes with spaces. Example: "Ação 1º"
        /// becomes "Acao 1:".
        /// </summary>
        private string RetiraEspeciais(string Campo)
        {

            Campo = Campo.Replace("ç", "c").Replace("Ç", "C");
            Campo = Campo.Replace("Ã", "A").Replace("ã", "a").
                          Replace("Â", "A").Replace("â", "a").
                          Replace("Á", "A").Replace("á", "a").
                          Replace("À", "A").Replace("à", "a").
                          Replace("Ä", "A").Replace("ä", "a");

            Campo = Campo.Replace("Ê", "E").Replace("ê", "e").
                          Replace("É", "E").Replace("é", "e").
                          Replace("È", "E").Replace("è", "e").
                          Replace("Ë", "E").Replace("ë", "e");

            Campo = Campo.Replace("Î", "I").Replace("î", "i").
                          Replace("Í", "I").Replace("í", "i").
                          Replace("Ì", "I").Replace("ì", "i").
                          Replace("Ï", "I").Replace("ï", "i");

            Campo = Campo.Replace("Õ", "O").Replace("õ", "o").
                          Replace("Ô", "O").Replace("ô", "o").
                          Replace("Ó", "O").Replace("ó", "o").
                          Replace("Ò", "O").Replace("ò", "o").
                          Replace("Ö", "O").Replace("ö", "o");

            Campo = Campo.Replace("Û", "U").Replace("û", "u").
                          Replace("Ú", "U").Replace("ú", "u").
                          Replace("Ù", "U").Replace("ù", "u").
                          Replace("Ü", "U").Replace("ü", "u");


            Campo = Campo.Replace("\t", "").Replace("\n", "");
            Campo = Campo.Replace("°", ":");//°
            Campo = Campo.Replace("º", ":");//º
            Campo = Campo.Replace("&amp;amp;", ""); // e comercial
            Campo = Campo.Replace("&amp;amp;", ""); // e comercial
            Campo = Campo.Replace("&amp;&amp;", ""); // e comercial
            Campo = Campo.Replace("´´", " ").Replace("´", " ");
            // The doubled quote is replaced first, so "D''Ávila" becomes "D Avila" with one space
            // rather than two.
            Campo = Campo.Replace("''", " ").Replace("'", " ");

            return Campo;
        }

        /// <summary>
        /// Formats a number with thousands grouping and exactly intDecimais decimal places, or
        /// returns the HTML non-breaking space when IsNull says the value is empty.
        /// </summary>
        private string ReturnValueMoney(object obj, int intDecimais)
        {
            string strRetorno = "";

            if (IsNull(obj))
            {
                strRetorno = "&nbsp;";
            }
            else
            {
                // For intDecimais 2 the loop builds "#,##0.00", so 1234.5 prints as 1,234.50 under
                // an English culture; separators follow the current thread culture, for example
                // 1.234,50 under pt-BR.
                string strFormat = "#,##0";

                if (intDecimais > 0)
                {
                    strFormat = strFormat + ".";
                }

                for (int i = 0; i < intDecimais; i++)
                {
                    strFormat = strFormat + "0";
                }

                strRetorno = Convert.ToDecimal(obj).ToString(strFormat);
            }

            return strRetorno;
        }

        /// <summary>
        /// Treats DBNull and the MinValue sentinel of each numeric or date type as null, and a
        /// string as null when it is empty.
        /// </summary>
        private bool IsNull(object obj)
        {
            bool blnRetorno = false;

            if (obj == Convert.DBNull)
            {
                blnRetorno = true;
            }
            else
            {
                // The switch matches CLR type names such as Int32 and DateTime; strings fall to
                // the default branch.
                switch (obj.GetType().Name)
                {
                    // Booleans have no sentinel, so they are never reported as null.
                    case "Boolean":
                        break;
                    case "Double":
                        double Vldbl = Convert.ToDouble(obj);
                        blnRetorno = Vldbl == double.MinValue;
                        break;
                    case "Decimal":
                        decimal Vldec = Convert.ToDecimal(obj);
                        blnRetorno = Vldec == decimal.MinValue;
                        break;
                    case "int":
                    case "Int32":
                        int Vlint = (int)obj;
                        blnRetorno = Vlint == int.MinValue;
                        break;
                    case "long":
                    case "Int64":
                        long VlLong = Convert.ToInt64(obj);
                        blnRetorno = VlLong == long.MinValue;
                        break;
                    case "DateTime":
                        DateTime VlDt = (DateTime)obj;
                        blnRetorno = VlDt == DateTime.MinValue;
                        break;
                    case "string":
                        blnRetorno = obj.ToString() == string.Empty;
                        break;
                    // Any other type counts as null only when its ToString() is empty.
                    default:
                        blnRetorno = obj.ToString() == string.Empty;
                        break;
                }
            }

            return blnRetorno;
        }
    }
}
