// Stand-in for the PlayFab client SDK (PlayFab.ClientModels): ExecuteCloudScriptRequest, ExecuteCloudScriptResult, ScriptExecutionError and LogStatement.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    [Serializable]
    public partial class ExecuteCloudScriptRequest : PlayFabRequestCommon
    {
        public string FunctionName;
        /// <summary>The function's arguments: any object that serialises to a JSON object (e.g. an anonymous object).</summary>
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    [Serializable]
    public partial class ExecuteCloudScriptResult : PlayFabResultCommon
    {
        public string FunctionName;
        /// <summary>What the function returned: a PlayFab.Json.JsonObject (ToString gives its JSON), or null.</summary>
        public object FunctionResult;
        public List<LogStatement> Logs;
        /// <summary>Set when the function failed (unknown name, bad input); FunctionResult is then null.</summary>
        public ScriptExecutionError Error;
    }

    [Serializable]
    public partial class ScriptExecutionError
    {
        public string Error;
        public string Message;
    }

    [Serializable]
    public partial class LogStatement
    {
        public string Level;
        public string Message;
    }
}
