// Stand-in for UnityEngine (Unity engine): CharacterJoint (ragdoll joint with twist and swing limits) and SoftJointLimit.
namespace UnityEngine
{
    public partial struct SoftJointLimit
    {
        public float limit;
        public float bounciness;
        public float contactDistance;
    }

    public partial class CharacterJoint : Joint
    {
        public Vector3 swingAxis = Vector3.up;
        public SoftJointLimit lowTwistLimit = new SoftJointLimit { limit = -20f };
        public SoftJointLimit highTwistLimit = new SoftJointLimit { limit = 70f };
        public SoftJointLimit swing1Limit = new SoftJointLimit { limit = 40f };
        public SoftJointLimit swing2Limit = new SoftJointLimit { limit = 40f };
        public bool enableProjection;
    }
}
