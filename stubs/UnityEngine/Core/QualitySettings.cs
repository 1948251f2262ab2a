// Stand-in for UnityEngine (Unity engine): QualitySettings.
namespace UnityEngine
{
    public static partial class QualitySettings
    {
        private static int level = 2;

        public static int vSyncCount = 1;
        public static int masterTextureLimit;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }

        internal static void Clear()
        {
            level = 2;
            vSyncCount = 1;
            masterTextureLimit = 0;
        }
    }
}
