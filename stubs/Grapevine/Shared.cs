// Stand-in for the Grapevine REST library (not served by NuGet): the shared enums its callers use.
namespace Grapevine.Shared
{
    public enum HttpMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }

    public enum ContentType
    {
        JSON
    }

    public enum UriScheme
    {
        Http,
        Https
    }

    public static class ContentTypeExtensions
    {
        public static string ToValue(this ContentType contentType)
        {
            return "application/json";
        }
    }
}
