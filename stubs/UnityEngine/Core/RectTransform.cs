// Stand-in for UnityEngine (Unity engine): RectTransform.
namespace UnityEngine
{
    public sealed partial class RectTransform : Transform
    {
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        private Rect ParentRect
        {
            get { return parent is RectTransform p ? p.rect : Rect.zero; }
        }

        // The point of the parent's rect that anchoredPosition is measured from.
        private Vector2 AnchorReference
        {
            get
            {
                Rect p = ParentRect;
                Vector2 anchor = new Vector2(m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x, m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
                return new Vector2(p.xMin + p.width * anchor.x, p.yMin + p.height * anchor.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference;
                return new Vector2(localPosition.x - reference.x, localPosition.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference;
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        public Vector2 sizeDelta
        {
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get
            {
                Rect p = ParentRect;
                float width = p.width * (m_AnchorMax.x - m_AnchorMin.x) + m_SizeDelta.x;
                float height = p.height * (m_AnchorMax.y - m_AnchorMin.y) + m_SizeDelta.y;
                return new Rect(-m_Pivot.x * width, -m_Pivot.y * height, width, height);
            }
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_Pivot = r.m_Pivot;
                m_SizeDelta = r.m_SizeDelta;
            }
        }
    }
}
