/*
 * Contract for turning an object into JSON and sending JSON text.
 */
namespace Beltaro.Etl.Integration.Interfaces
{
    public interface IJsonServices
    {
        bool SendJson(string json);

        string GenerateJson(object objectClass);
    }
}
