// Stand-in for UnityEngine.Purchasing.MiniJSON (Unity IAP's JSON reader): Json, handing on to Newtonsoft.Json.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.MiniJSON
{
    public static partial class Json
    {
        public static object Deserialize(string json)
        {
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    return Convert(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dictionary[property.Name] = Convert(property.Value);
                    }
                    return dictionary;
                case JTokenType.String:
                    return token.Value<string>();
                // Arrays, numbers, booleans and null come back as strings from JToken.ToString
                // here, whereas MiniJSON returns List<object>, long or double, bool and null.
                default:
                    return token.ToString();
            }
        }
    }
}
