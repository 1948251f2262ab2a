// Stand-in for UnityEngine (Unity engine): RectTransform.
namespace UnityEngine
{
    // Anchors and pivot stay at the parent's centre: anchoredPosition is the local position's x and y.
    public sealed partial class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            set { }
        }
    }
}
