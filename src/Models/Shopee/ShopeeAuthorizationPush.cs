/*
 * Holds the same four authorization fields as SellerShopAuthorization but maps them with
 * Newtonsoft attributes, so the snake_case names bind only under Json.NET.
 */
using Newtonsoft.Json;
using System.Web;

namespace WebApi.Models.Shopee
{
  public class ShopeeAuthorizationPush
  {
    [JsonProperty("authorize_type")]
    public string AuthorizeType { get; set; }

    [JsonProperty("extra")]
    public string Extra { get; set; }

    [JsonProperty("shop_id")]
    public int ShopId { get; set; }

    [JsonProperty("success")]
    public int Success { get; set; }
    
  }
}
