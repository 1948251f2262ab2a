// Stand-in for UnityEngine.Advertisements (Unity Ads, legacy API): ShowResult.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Skipped = 1,
        Finished = 2
    }
}
