/*
 * Carries a generated label for a sales order: its content as Base64 and/or a download link, its
 * file extension and the order code. Only CdPedidoVenda uses the standard Required. The link is
 * tied to EtiquetaBase64 through RequiredIfNull, and the extension through EnumDefined.
 */
using System.ComponentModel.DataAnnotations;
using WebApi.Helpers;
using WebApi.Helpers.CustomAttributes;

namespace WebApi.Models.PedidoVenda
{
    /// <summary>
    /// Model para salvar as etiquetas geradas no sistema
    /// </summary>
    public class EnvioEtiquetaPedidoVenda
    {
        #region Atributos
        /// <summary>
        /// The Base64 content and the link are plain strings, with no size or format check in this
        /// class.
        /// </summary>
        private string base64Etiqueta;

        private string linkDownloadEtiqueta;

        /// <summary>
        /// A non-nullable enum, so when the input omits it the field keeps the enum's zero value
        /// rather than null.
        /// </summary>
        private ExtensoesEtiqueta extensaoArquivo;

        /// <summary>
        /// Nullable so Required can tell a missing order code from 0; a plain int would default to
        /// 0 and always pass.
        /// </summary>
        private int? cd_pedido_venda;
        #endregion

        /// <summary>
        /// Etiqueta em Base64
        /// </summary>
        public string EtiquetaBase64
        {
            get
            {
                return this.base64Etiqueta;
            }
            set
            {
                this.base64Etiqueta = value;
            }
        }

        /// <summary>
        /// Link direto para download da etiqueta
        /// </summary>
        [RequiredIfNull("EtiquetaBase64", true)]
        public string LinkDownloadEtiqueta
        {
            get
            {
                return this.linkDownloadEtiqueta;
            }
            set
            {
                this.linkDownloadEtiqueta = value;
            }
        }

        /// <summary>
        /// Extensão da etiqueta
        /// </summary>
        [EnumDefined]
        public ExtensoesEtiqueta ExtensaoArquivo
        {
            get
            {
                return this.extensaoArquivo;
            }
            set
            {
                this.extensaoArquivo = value;
            }
        }

        /// <summary>
        /// Código do pedido de venda
        /// </summary>
        [Required(ErrorMessage = "O campo 'CdPedidoVenda' deve ser informado")]
        public int? CdPedidoVenda
        {
            get
            {
                return this.cd_pedido_venda;
            }
            set
            {
                this.cd_pedido_venda = value;
            }
        }
    }
}
