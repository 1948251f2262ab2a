// Stand-in for UnityEngine.UI (Unity UI): Slider — a value kept within minValue..maxValue.
namespace UnityEngine.UI
{
    public partial class Slider : MonoBehaviour
    {
        private float min;
        private float max = 1f;
        private float current;

        public float maxValue
        {
            get { return max; }
            set
            {
                max = value;
                current = Mathf.Clamp(current, min, max);
            }
        }

        public float value
        {
            get { return current; }
            // Setting the value here raises no onValueChanged event, unlike Unity's Slider.
            set { current = Mathf.Clamp(value, min, max); }
        }
    }
}
