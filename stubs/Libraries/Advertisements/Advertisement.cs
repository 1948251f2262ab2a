// Stand-in for UnityEngine.Advertisements (Unity Ads, legacy API): Advertisement.
namespace UnityEngine.Advertisements
{
    public static partial class Advertisement
    {
        public static void Initialize(string gameId)
        {
            StandIn.Ads.Initialize();
        }

        /// <summary>
        /// In this stub any placement counts as ready once Initialize has run, whereas Unity Ads
        /// checks each placement.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return StandIn.Ads.Initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = StandIn.Ads.TakeResult(placementId);
            StandIn.Engine.Post(() => showOptions.resultCallback(result));
        }
    }
}
