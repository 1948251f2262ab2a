// Stand-in for the PlayFab title service (server side of the PlayFab client SDK): PlayFabServerError, thrown by a
// call's handler to answer the call with a PlayFabError.
using System;
using PlayFab;

namespace StandIn
{
    internal partial class PlayFabServerError : Exception
    {
        public readonly PlayFabError Error;

        public PlayFabServerError(PlayFabErrorCode code, string message, int httpCode = 400) : base(message)
        {
            Error = new PlayFabError
            {
                HttpCode = httpCode,
                Error = code,
                ErrorMessage = message
            };
        }
    }
}
