// Stand-in for UnityEngine (Unity engine): AnimatorStateInfo — the state an Animator layer is in.
namespace UnityEngine
{
    public partial struct AnimatorStateInfo
    {
        private int fullPath;
        private int shortName;
        private float normalized;
        private float stateLength;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime, float length)
        {
            fullPath = fullPathHash;
            shortName = shortNameHash;
            normalized = normalizedTime;
            stateLength = length;
        }

        public float normalizedTime
        {
            get { return normalized; }
        }

        public float length
        {
            get { return stateLength; }
        }

        // True for the state's short name ("Flip") or its full path ("Base Layer.Flip").
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == fullPath || hash == shortName;
        }
    }
}
