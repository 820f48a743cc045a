/*
 * Generic System.Text.Json envelope whose data member holds a payload of type T beside partner,
 * shop, code and timestamp fields; shop_id is long here, int elsewhere.
 */
using System.Text.Json.Serialization;

namespace WebApi.Models.Shopee
{
  public class ShopeeBaseBody<T>
  {
    [JsonPropertyName("data")]
    public T Data { get; set; }

    [JsonPropertyName("partner_id")]
    public int PartnerId { get; set; }

    [JsonPropertyName("shop_id")]
    public long ShopId { get; set; }

    [JsonPropertyName("code")]
    public int Code { get; set; }

    [JsonPropertyName("timestamp")]
    public int Timestamp { get; set; }
    
  }
}
