// Stand-in for the HUD indicator asset: bl_HudInfo, one on-screen marker.
using System;
using UnityEngine;

[Serializable]
public partial class bl_HudInfo
{
    [Serializable]
    public partial class m_Arrow
    {
        public Texture2D ArrowIcon;
    }

    public Transform m_Target;
    public Texture2D m_Icon;
    public Color m_Color;
    public float m_MaxSize;
    public bool ShowDistance;
    public float HideOnCloseDistance;
    public m_Arrow Arrow;
}
