// Stand-in for the HUD indicator asset: bl_HudManager (draws nothing).
using UnityEngine;

public partial class bl_HudManager : MonoBehaviour
{
    private static bl_HudManager current;

    public bool showHUD;

    public static bl_HudManager instance
    {
        get
        {
            if (current == null) current = FindObjectOfType<bl_HudManager>();
            return current;
        }
    }

    public void CreateHud(bl_HudInfo info)
    {
    }
}
