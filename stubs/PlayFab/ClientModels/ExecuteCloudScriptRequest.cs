// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): ExecuteCloudScriptRequest, ExecuteCloudScriptResult and ScriptExecutionError.
using System;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        /// <summary>The function's arguments: any object that serialises to a JSON object (e.g. an anonymous object).</summary>
        public object FunctionParameter;
    }

    [Serializable]
    public partial class ExecuteCloudScriptResult
    {
        /// <summary>What the function returned: a PlayFab.Json.JsonObject (ToString gives its JSON), or null.</summary>
        public object FunctionResult;
        /// <summary>Set when the function failed (unknown name, bad input, a refusal); FunctionResult is then null.</summary>
        public ScriptExecutionError Error;
    }

    [Serializable]
    public partial class ScriptExecutionError
    {
        public string Error;
        public string Message;
    }
}
