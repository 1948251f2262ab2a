// Stand-in for UnityEngine (Unity engine): Animator — no state machine and no avatar: nothing is animated.
namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        public bool applyRootMotion;

        public void Play(string stateName)
        {
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        // No avatar maps the bones: none is found.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return null;
        }
    }
}
