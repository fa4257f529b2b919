/*
 * Serializes any object to JSON with Json.NET's default settings.
 */
using Newtonsoft.Json;

namespace SoldeVex.PriveBex.Core.Util
{
    public static class JSONHelper
    {
        public static string objectToJson(object data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }
}
