/*
 * Maps a Shopee shop authorization payload for System.Text.Json, binding snake_case JSON names
 * such as shop_id to PascalCase properties.
 */
using System.Text.Json.Serialization;

namespace WebApi.Models.Shopee
{
  public class SellerShopAuthorization
  {
    [JsonPropertyName("authorize_type")]
    public string AuthorizeType { get; set; }

    [JsonPropertyName("extra")]
    public string Extra { get; set; }

    [JsonPropertyName("shop_id")]
    public int ShopId { get; set; }

    [JsonPropertyName("success")]
    public int Success { get; set; }
     
  }
}
