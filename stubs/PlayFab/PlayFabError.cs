// Stand-in for the PlayFab client SDK (PlayFab): PlayFabError, the answer of a failed call.
namespace PlayFab
{
    public partial class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;
    }
}
