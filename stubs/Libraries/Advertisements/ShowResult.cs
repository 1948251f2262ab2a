// Stand-in for UnityEngine.Advertisements (Unity Ads, legacy API): ShowResult.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
