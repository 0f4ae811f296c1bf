// Stand-in for the maker's common library (Pro.Common): JSON text to objects.
using System.Text.Json;

namespace Pro.Common
{
    public static class JsonHelper
    {
        public static T Deserialize<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json);
        }
    }
}
