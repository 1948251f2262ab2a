// Stand-in for UnityEngine (Unity engine): CharacterJoint and SoftJointLimit.
namespace UnityEngine
{
    public partial struct SoftJointLimit
    {
        public float limit;
    }

    public partial class CharacterJoint : Joint
    {
        public SoftJointLimit lowTwistLimit = new SoftJointLimit { limit = -20f };
        public SoftJointLimit highTwistLimit = new SoftJointLimit { limit = 70f };
        public SoftJointLimit swing1Limit = new SoftJointLimit { limit = 40f };
        public SoftJointLimit swing2Limit = new SoftJointLimit { limit = 40f };
    }
}
