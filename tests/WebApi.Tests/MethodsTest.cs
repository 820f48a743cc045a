using System;
using System.Data;
using WebApi.Helpers;
using WebApi.Models;
using WebApi.Models.Endereco;
using Xunit;

namespace WebApi.Tests
{
    public class MethodsTest
    {
        private static DataTable Tabela()
        {
            var dt = new DataTable();
            dt.Columns.Add("cd_transportadora", typeof(long));
            dt.Columns.Add("ds_razao_social_transportadora", typeof(string));
            dt.Columns.Add("fg_caminhao", typeof(long));
            dt.Columns.Add("altura", typeof(decimal));
            dt.Rows.Add(7L, DBNull.Value, 1L, 2.5m);
            return dt;
        }

        [Fact]
        public void DataTableToList_ConverteTiposENulos()
        {
            var t = Tabela().DataTableToList<TransportadoraModel>(false)[0];

            Assert.Equal(7, t.CodigoTransportadora);
            Assert.Null(t.RazaoSocial);
            Assert.True(t.Caminhao);
            Assert.Null(t.Cubagem);
        }

        [Fact]
        public void DataTableToList_PreencheObjetosAninhadosQuandoPedido()
        {
            var t = Methods.DataTableToList<TransportadoraModel>(Tabela(), true)[0];

            Assert.Equal(2.5m, t.Cubagem.Altura);
            Assert.Empty(t.Placas);
        }

        [Fact]
        public void DataTableToSingleObject_EnumPeloNomeETabelaVazia()
        {
            var dt = new DataTable();
            dt.Columns.Add("ds_uf", typeof(string));
            Assert.Null(Methods.DataTableToSingleObject<EnderecoModel>(dt, true));

            dt.Rows.Add("RJ");
            Assert.Equal(UF.RJ, Methods.DataTableToSingleObject<EnderecoModel>(dt, true).UF);
        }
    }
}
