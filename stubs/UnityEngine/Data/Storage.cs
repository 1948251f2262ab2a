// Stand-in control (host side, not part of Unity): StandIn.Storage, where the PlayerPrefs stand-in keeps its file.
namespace StandIn
{
    public static class Storage
    {
        // null = PlayerPrefs in memory only. Setting a path loads PlayerPrefs from that file when it exists;
        // from then on every Set/Delete/Save writes it. Engine.Reset puts it back to null.
        public static string PlayerPrefsFile
        {
            get { return UnityEngine.PlayerPrefs.CurrentFile; }
            set { UnityEngine.PlayerPrefs.UseFile(value); }
        }
    }
}
