// Stand-in for UnityEngine.Advertisements (Unity Ads, legacy API): ShowOptions — the callback told how the ad ended.
using System;

namespace UnityEngine.Advertisements
{
    public partial class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
