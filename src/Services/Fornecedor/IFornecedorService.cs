/*
 * Supplier contract: insert, change, fetch one, and page a filtered list.
 */
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Fornecedor
{
    public interface IFornecedorService
    {
        /// <summary>
        /// The model is qualified because inside this namespace the bare name Fornecedor resolves
        /// to the namespace.
        /// </summary>
        object AlterarFornecedor(int cdEmpresa, Models.Fornecedor.Fornecedor fornecedor);
        object InserirFornecedor(int cdEmpresa, Models.Fornecedor.Fornecedor fornecedor);
        ResponseFornecedor SelecionarFornecedor(int cdEmpresa, int? cdFornecedor, string documento, bool checkExist = false);
        object SelecionarFornecedores(int cdEmpresa, int pageCount, int pageNumber, Models.Fornecedor.Fornecedor fornecedor);
    }
}
