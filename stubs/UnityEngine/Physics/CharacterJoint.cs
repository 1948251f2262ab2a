// Stand-in for UnityEngine (Unity engine): CharacterJoint and SoftJointLimit.
namespace UnityEngine
{
    public partial struct SoftJointLimit
    {
        public float limit;
    }

    public partial class CharacterJoint : Component
    {
        private Vector3 givenConnectedAnchor;

        public Rigidbody connectedBody;
        public Vector3 anchor;
        public bool autoConfigureConnectedAnchor = true;

        public SoftJointLimit lowTwistLimit = new SoftJointLimit { limit = -20f };
        public SoftJointLimit highTwistLimit = new SoftJointLimit { limit = 70f };
        public SoftJointLimit swing1Limit = new SoftJointLimit { limit = 40f };
        public SoftJointLimit swing2Limit = new SoftJointLimit { limit = 40f };

        public Vector3 connectedAnchor
        {
            get
            {
                if (!autoConfigureConnectedAnchor)
                {
                    return givenConnectedAnchor;
                }
                Vector3 world = transform.TransformPoint(anchor);
                return connectedBody ? connectedBody.transform.InverseTransformPoint(world) : world;
            }
            set { givenConnectedAnchor = value; }
        }
    }
}
