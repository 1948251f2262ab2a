// Stand-in for UnityEngine (Unity engine): CanvasGroup.
namespace UnityEngine
{
    public sealed partial class CanvasGroup : Behaviour
    {
        private float opacity = 1f;

        public float alpha
        {
            get { return opacity; }
            set { opacity = Mathf.Clamp01(value); }
        }
    }
}
