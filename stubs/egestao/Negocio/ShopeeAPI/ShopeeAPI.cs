// Stand-in for the business layer's Shopee client (egestao.Negocio.ShopeeAPI). Shopee's token exchange is a sign-in
// service, so AuthorizationService.GerarTokens does not call Shopee: it refuses a request without the partner
// credentials or the code, as Shopee does, and otherwise makes the shop's access and refresh tokens here.
using System;
using System.Security.Cryptography;
using System.Text;

namespace egestao.Negocio.ShopeeAPI
{
    public class CredenciaisShopee
    {
        public int PartnerId { get; set; }
        public string PartnerKey { get; set; }
    }

    public class TokenShopee
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }

    public class ResponseHelperShopee<T>
    {
        public bool Status { get; set; }
        public string Message { get; set; }
        public T Response { get; set; }
    }

    public class AuthorizationService
    {
        private readonly CredenciaisShopee credenciais;

        public AuthorizationService(CredenciaisShopee credenciais)
        {
            this.credenciais = credenciais;
        }

        /// <summary>Os tokens da loja pelo código de autorização: HMAC-SHA256 com a chave do parceiro.</summary>
        public ResponseHelperShopee<TokenShopee> GerarTokens(string code, int shopId)
        {
            if (credenciais == null || credenciais.PartnerId <= 0 || string.IsNullOrEmpty(credenciais.PartnerKey) || string.IsNullOrEmpty(code))
                return new ResponseHelperShopee<TokenShopee> { Status = false, Message = "error_param" };
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(credenciais.PartnerKey)))
            {
                string Token(string tipo) => BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes($"{tipo}|{credenciais.PartnerId}|{shopId}|{code}|{Guid.NewGuid()}")))
                    .Replace("-", "").Substring(0, 32).ToLowerInvariant();
                return new ResponseHelperShopee<TokenShopee> { Status = true, Response = new TokenShopee { AccessToken = Token("access"), RefreshToken = Token("refresh") } };
            }
        }
    }
}
