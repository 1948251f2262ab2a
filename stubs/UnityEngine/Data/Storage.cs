// Stand-in control (host side): StandIn.Storage, where PlayerPrefs keeps its file.
namespace StandIn
{
    public static class Storage
    {
        // null: memory only. Setting a path loads the file; every Set/Delete writes it.
        public static string PlayerPrefsFile
        {
            get { return UnityEngine.PlayerPrefs.CurrentFile; }
            set { UnityEngine.PlayerPrefs.UseFile(value); }
        }
    }
}
