// Stand-in for UnityEngine (Unity engine): AnimatorStateInfo — the state an Animator layer is in.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        private float normalized;

        public float normalizedTime
        {
            get { return normalized; }
        }
    }
}
