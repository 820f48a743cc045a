using Newtonsoft.Json;

namespace WebApi.Helpers.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// Tenta ler o texto como JSON; devolve falso quando ele não é um JSON válido
        /// </summary>
        public static bool TryParseJson(this string texto, out object resultado)
        {
            try
            {
                resultado = JsonConvert.DeserializeObject(texto);
                return resultado != null;
            }
            catch (JsonException)
            {
                resultado = null;
                return false;
            }
        }
    }
}
