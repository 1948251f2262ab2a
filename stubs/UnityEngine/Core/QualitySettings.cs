// Stand-in for UnityEngine (Unity engine): QualitySettings.
namespace UnityEngine
{
    public static partial class QualitySettings
    {
        public static int vSyncCount = 1;
        public static int masterTextureLimit;

        /// <summary>
        /// Empty here, unlike Unity, which changes the quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
        }

        internal static void Clear()
        {
            vSyncCount = 1;
            masterTextureLimit = 0;
        }
    }
}
