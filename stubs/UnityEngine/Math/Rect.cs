// Stand-in for UnityEngine (Unity engine): Rect, a 2D rectangle by position and size.
namespace UnityEngine
{
    public partial struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            xMin = x;
            yMin = y;
            this.width = width;
            this.height = height;
        }

        public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

        public float xMin { get; }
        public float yMin { get; }
        public float width { get; }
        public float height { get; }
    }
}
