/*
 * Contract that encrypts an array of strings and returns an object.
 */
namespace WebApi.Services.Tools
{
    public interface IToolsService
    {
        object Encrypt(string[] values);
    }
}
