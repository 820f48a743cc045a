// Stand-in for the business layer's bank domain (egestao.Negocio.clsDominioBanco): the bank's
// "nosso número" sequence, kept in the company's database.
using System;

namespace egestao.Negocio
{
    public class clsDominioBanco : clsBase
    {
        /// <summary>O próximo nosso número do banco, com 11 dígitos.</summary>
        public string GeraNossoNumero(int codigoBanco)
        {
            int numero = Convert.ToInt32(Consultar(ConexaoEmpresa,
                "UPDATE banco SET nr_ultimo_nosso_numero = nr_ultimo_nosso_numero + 1 WHERE cd_banco = @p0; SELECT nr_ultimo_nosso_numero FROM banco WHERE cd_banco = @p0",
                codigoBanco).Tables[0].Rows[0][0]);
            return numero.ToString("00000000000");
        }
    }
}
