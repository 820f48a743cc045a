// Stand-in for the business layer's Mercado Livre client (egestao.Negocio.MercadoLivreAPI): orders
// and shipment history read from the Mercado Livre API (its base URL is Web.config's
// url.mercadolivre), and listing variations kept in the company's database.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace egestao.Negocio.MercadoLivreAPI
{
    public class Order
    {
        public string status { get; set; }
        public OrderShipping shipping { get; set; }

        /// <summary>O histórico de status da entrega (GET /shipments/{id}/history).</summary>
        public Shipment CarregaInformacoesEntrega(string token, string codigoEntrega)
        {
            var request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["url.mercadolivre"] + "/shipments/" + codigoEntrega + "/history");
            request.Headers[HttpRequestHeader.Authorization] = "Bearer " + token;
            using (var response = request.GetResponse())
            using (var leitor = new StreamReader(response.GetResponseStream()))
            {
                return new Shipment { SubstatusHistory = JsonConvert.DeserializeObject<List<ShipmentHistory>>(leitor.ReadToEnd()) };
            }
        }
    }

    public class OrderShipping
    {
        public long id { get; set; }
    }

    public class Shipment
    {
        public List<ShipmentHistory> SubstatusHistory { get; set; } = new List<ShipmentHistory>();
    }

    public class ShipmentHistory
    {
        [JsonProperty("status")]
        public string StatusHist { get; set; }

        [JsonProperty("substatus")]
        public string SubstatusHist { get; set; }
    }

    public class Product
    {
    }

    /// <summary>Variações de uma publicação (produto, quantidade, preço e o atributo que as distingue).</summary>
    public class VariationRoot : clsBase
    {
        public int CodigoProdutoDadoIntegracaoEcommerce { get; set; } = int.MinValue;
        public int CodigoProduto { get; set; } = int.MinValue;
        public double Quantidade { get; set; }
        public int CodigoAtributoEcommerce { get; set; } = int.MinValue;
        public double Preco { get; set; }
        public string Valor { get; set; }

        public DataTable Seleciona(int codigoVariacao, int codigoProdutoDadoIntegracaoEcommerce)
        {
            return Consultar(ConexaoEmpresa,
                "SELECT cd_variacao_ecommerce, cd_produto_dado_integracao_ecommerce, cd_produto, nr_quantidade, cd_atributo_ecommerce, vlr_preco, ds_valor " +
                "FROM variacao_ecommerce WHERE (@p0 = @p2 OR cd_variacao_ecommerce = @p0) AND cd_produto_dado_integracao_ecommerce = @p1 ORDER BY cd_variacao_ecommerce",
                codigoVariacao, codigoProdutoDadoIntegracaoEcommerce, int.MinValue).Tables[0];
        }

        public int Gravar(int codigoUsuario)
        {
            return Inserir(ConexaoEmpresa,
                "INSERT INTO variacao_ecommerce (cd_produto_dado_integracao_ecommerce, cd_produto, nr_quantidade, cd_atributo_ecommerce, vlr_preco, ds_valor, cd_usuario) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                CodigoProdutoDadoIntegracaoEcommerce, CodigoProduto, (decimal)Quantidade, CodigoAtributoEcommerce, (decimal)Preco, Valor, codigoUsuario);
        }
    }
}
