// Stand-in for the PlayFab client SDK (PlayFab): PlayFabError, the answer of a failed call.
namespace PlayFab
{
    public partial class PlayFabError
    {
        internal string apiEndpoint;
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return (string.IsNullOrEmpty(apiEndpoint) ? string.Empty : apiEndpoint + ": ") + ErrorMessage;
        }

        public override string ToString()
        {
            return GenerateErrorReport();
        }
    }
}
