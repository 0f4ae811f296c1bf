// Stand-in for the maker's common library (Pro.Common): objects to JSON text.
using System.Text.Json;

namespace Pro.Common
{
    public static class MyJson
    {
        /// <summary>Public properties and fields, as JSON.</summary>
        public static string SerializeObject(object value)
        {
            return JsonSerializer.Serialize(value, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
