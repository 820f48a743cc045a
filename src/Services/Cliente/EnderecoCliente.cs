using WebApi.Models.Cliente;

namespace WebApi.Services.Cliente
{
    using System.Collections.Generic;

    /// <summary>
    /// Representa os endereços do cliente. 
    /// </summary>
    internal class EnderecoCliente
    {
        /// <summary>
        /// Each entry is a person of type Pessoa from WebApi.Models.Cliente; the list stays null
        /// until a caller assigns it.
        /// </summary>
        public List<Pessoa> Pessoas { get; internal set; }
    }
}
