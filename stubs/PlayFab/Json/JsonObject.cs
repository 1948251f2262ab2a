// Stand-in for the PlayFab client SDK (PlayFab.Json): JsonObject, the parsed JSON object a cloud script returns
// (ExecuteCloudScriptResult.FunctionResult); ToString gives its JSON text.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlayFab.Json
{
    public partial class JsonObject : JObject
    {
        public JsonObject(JObject content) : base(content)
        {
        }

        public override string ToString()
        {
            return ToString(Formatting.None);
        }
    }
}
