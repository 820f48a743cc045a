using System.Linq;
using System.Web.Http.ModelBinding;

namespace WebApi.Helpers.Extensions
{
    public static class ModelStateExtension
    {
        /// <summary>
        /// Remove do ModelState os erros da propriedade informada e de tudo que está abaixo dela
        /// </summary>
        public static void RemoveSubClass(this ModelStateDictionary modelState, string subClasse)
        {
            foreach (var key in modelState.Keys.Where(k => k.Split('.').Contains(subClasse)).ToList())
                modelState.Remove(key);
        }
    }
}
