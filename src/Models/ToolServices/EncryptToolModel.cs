/*
 * Holds an array of string values checked by the custom ListRequired attribute.
 */
using WebApi.Helpers.CustomAttributes;

namespace WebApi.Models.ToolServices
{
    public class EncryptToolModel
    {
        private string[] _values;

        [ListRequired(true)]
        public string[] Values { get => _values; set => _values = value; }
    }
}
