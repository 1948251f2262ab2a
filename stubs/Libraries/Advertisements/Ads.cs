// Stand-in host control (namespace StandIn) for Unity Ads.
using System.Collections.Generic;
using UnityEngine.Advertisements;

namespace StandIn
{
    public static partial class Ads
    {
        private static bool initialized;
        private static ShowResult? nextResult;
        private static readonly List<string> shown = new List<string>();

        static Ads()
        {
            Engine.OnReset += () =>
            {
                initialized = false;
                nextResult = null;
                shown.Clear();
            };
        }

        internal static bool Initialized
        {
            get { return initialized; }
        }

        public static IReadOnlyList<string> Shown
        {
            get { return shown; }
        }

        // Once; afterwards ads finish again.
        public static void SetNextResult(ShowResult result)
        {
            nextResult = result;
        }

        internal static void Initialize()
        {
            initialized = true;
        }

        /// <summary>
        /// No ad plays: the placement is only logged and given a result, whereas Unity Ads reports
        /// how a shown ad ended.
        /// </summary>
        internal static ShowResult TakeResult(string placementId)
        {
            shown.Add(placementId);
            ShowResult result = nextResult ?? ShowResult.Finished;
            nextResult = null;
            return result;
        }
    }
}
