// Stand-in for UnityEngine.Advertisements (Unity Ads, legacy API): ShowOptions.
using System;

namespace UnityEngine.Advertisements
{
    public partial class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
