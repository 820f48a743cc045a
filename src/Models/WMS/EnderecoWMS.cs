/*
 * Describes one WMS storage address: an id, a free description, street, building and floor parts,
 * a stored address code, and three nullable placement flags. NrEndereco and Fixo are computed on
 * read from the other fields. Their results can therefore change when Rua, Predio, Andar, Movel or
 * Transitorio change, even if NrEndereco and Fixo are never set directly.
 */
using System.ComponentModel.DataAnnotations;

namespace WebApi.Models.WMS
{
    public class EnderecoWMS
    {
        private int? cd_wms_endereco;
        private string ds_endereco;
        private string ds_rua;
        private string ds_predio;
        private string ds_andar;
        private string ds_endereco_codigo;
        private bool? fg_transitorio;
        private bool? fg_movel;
        private bool? fg_fixo;

        public int? CdEnderecoWMS
        {
            get
            {
                return cd_wms_endereco;
            }

            set
            {
                cd_wms_endereco = value;
            }
        }

        public string Endereco
        {
            get
            {
                return ds_endereco;
            }

            set
            {
                ds_endereco = value;
            }
        }

        /// <summary>
        /// [Required] validates what the getter returns, so three non-null parts satisfy it even
        /// when no code was ever set.
        /// </summary>
        [Required]
        public string NrEndereco
        {
            get
            {
                // The three parts win only when all of them are non-null. For example, Rua "A",
                // Predio "03" and Andar "2" give "A.03.2", while a null Andar falls back to the
                // stored code. Empty strings count as present, so Rua "" gives ".03.2".
                return ds_rua != null && ds_predio != null && ds_andar != null ?
                    ds_rua + "." + ds_predio + "." + ds_andar
                    : ds_endereco_codigo;
            }

            set
            {
                // Writes only the fallback code. When all three parts are set, a value assigned
                // here is stored but not returned.
                ds_endereco_codigo = value;
            }
        }

        public string Rua
        {
            get
            {
                return ds_rua;
            }

            set
            {
                ds_rua = value;
            }
        }

        public string Predio
        {
            get
            {
                return ds_predio;
            }

            set
            {
                ds_predio = value;
            }
        }

        public string Andar
        {
            get
            {
                return ds_andar;
            }

            set
            {
                ds_andar = value;
            }
        }

        public bool? Transitorio
        {
            get
            {
                return fg_transitorio;
            }

            set
            {
                fg_transitorio = value;
            }
        }

        public bool? Movel
        {
            get
            {
                return fg_movel;
            }

            set
            {
                fg_movel = value;
            }
        }

        /// <summary>
        /// With Fixo never set, Movel false and Transitorio null give true, Movel true gives false,
        /// and both null give null.
        /// </summary>
        public bool? Fixo
        {
            get
            {
                // An explicit value wins. Otherwise the result is null when both movable and
                // transitory flags are null, and true only when neither is true.
                return fg_fixo ?? ((fg_movel != null || fg_transitorio != null)
                    ? fg_movel != true && fg_transitorio != true
                    : default(bool?));
            }

            set
            {
                fg_fixo = value;
            }
        }
    }
}
