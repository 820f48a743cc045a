// Stand-in for the business layer's lookup domains (egestao.Negocio.clsDominioBase): each domain
// is a table of the company's database, read whole.
using System.Collections.Generic;
using System.Data;

namespace egestao.Negocio
{
    public class clsDominioBase : clsBase
    {
        public enum Tipodominio
        {
            TipoCliente = 1,
            Regiao = 2,
            Especies = 3,
            TipoEndereco = 4,
            TipoTelefone = 5,
            TipoDocumento = 6,
            CondicaoFaturamento = 7,
            TipoProduto = 8,
            Empresa_Papel = 9,
            tbPais = 10,
            Inventarios = 11,
            Origem_Tributaria = 12,
            Marca = 13,
            Inventario = 14
        }

        private static readonly Dictionary<Tipodominio, string> tabelas = new Dictionary<Tipodominio, string>
        {
            { Tipodominio.TipoCliente, "tipo_cliente" },
            { Tipodominio.Regiao, "regiao" },
            { Tipodominio.Especies, "unidade_medida" },
            { Tipodominio.TipoEndereco, "tipo_endereco" },
            { Tipodominio.TipoTelefone, "tipo_telefone" },
            { Tipodominio.TipoDocumento, "tipo_documento" },
            { Tipodominio.CondicaoFaturamento, "condicao_faturamento" },
            { Tipodominio.TipoProduto, "tipo_produto" },
            { Tipodominio.Empresa_Papel, "cargo" },
            { Tipodominio.tbPais, "pais" },
            { Tipodominio.Inventarios, "inventario" },
            { Tipodominio.Origem_Tributaria, "icms_origem_mercadoria" },
            { Tipodominio.Marca, "marca" },
            { Tipodominio.Inventario, "inventario" }
        };

        private readonly Tipodominio tipo;

        public clsDominioBase(Tipodominio tipo)
        {
            this.tipo = tipo;
        }

        /// <summary>As linhas do domínio, pela ordem do código.</summary>
        public DataSet Pesquisar()
        {
            return Consultar(ConexaoEmpresa, "SELECT * FROM " + tabelas[tipo] + " ORDER BY 1");
        }

        /// <summary>A linha padrão (fg_padrao) do domínio, nos que a têm (condição de faturamento, país).</summary>
        public DataSet PesquisarPadrao()
        {
            return Consultar(ConexaoEmpresa, "SELECT * FROM " + tabelas[tipo] + " WHERE fg_padrao = 1");
        }

        /// <summary>Os inventários do tipo informado, com o cliente a que cada um pertence.</summary>
        public DataSet PesquisaInventarioEspecifico(int tipoInventario)
        {
            return Consultar(ConexaoEmpresa, "SELECT cd_inventario, ds_inventario, ind_tipo_inventario, cd_cliente FROM inventario WHERE ind_tipo_inventario = @p0 ORDER BY 1",
                tipoInventario);
        }
    }
}
