// Stand-in for UnityEngine.UI (Unity UI): Image — fillAmount is kept within 0..1.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }
}
