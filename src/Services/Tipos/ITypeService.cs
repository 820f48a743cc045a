/*
 * Generic domain-table query that returns a ResponseTipo of T for a Tipodominio.
 */
using lormero.Negocio;
using WebApi.Models.ResponseAPI;

namespace WebApi.Services.Tipos
{
    public interface ITypeService
    {
        ResponseTipo<T> ConsultarTipo<T>(clsDominioBase.Tipodominio tipo, int cdEmpresa) where T : new();
    }
}
