// Stand-in for UnityEngine (Unity engine): AnimatorStateInfo — the state an Animator layer is in.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        public float normalizedTime { get; }
    }
}
