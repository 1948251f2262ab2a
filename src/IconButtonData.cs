using UnityEngine;

/// <summary>
/// What an IconButton shows: its key (reported on click), label, icon, lock and selection mark.
/// </summary>
public class IconButtonData
{
    public int key;
    public string text;
    public bool locked;
    public Sprite icon;
    public bool selected;
}
