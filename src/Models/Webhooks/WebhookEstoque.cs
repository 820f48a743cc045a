/*
 * Extends WebhookBase with a required EstoqueLiquidoProduto, so validation needs both the client
 * URL and this stock object to be present.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Models.Estoque;

namespace WebApi.Models.Webhooks
{
    public class WebhookEstoque : WebhookBase
    {
        private EstoqueLiquidoProduto estoque_produto;

        [Required(ErrorMessage = "O objeto 'EstoqueProduto' deve ser inicializado")]
        public EstoqueLiquidoProduto EstoqueProduto
        {
            get
            {
                return estoque_produto;
            }

            set
            {
                estoque_produto = value;
            }
        }
    }
}
