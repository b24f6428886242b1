using Newtonsoft.Json;

namespace AltaTix.Core.Resources.JsonParse
{
    public static class JsonHandler
    {
        public static T DeserializeObject<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
