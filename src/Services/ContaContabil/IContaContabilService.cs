/*
 * Contract to list ledger accounts, optionally by account type and parent, plus the account types.
 */
namespace WebApi.Services.ContaContabil
{
    public interface IContaContabilService
    {
        object ConsultarContasContabeis(int cdEmpresa, int? cdTipoContaContabil, int? cdContaContabilPai);
        object ConsultarTipoContaContabil(int cdEmpresa);
    }
}
