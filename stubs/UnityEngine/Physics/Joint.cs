// Stand-in for UnityEngine (Unity engine): Joint, the base of the joint components (anchors and the connected body).
namespace UnityEngine
{
    public partial class Joint : Component
    {
        private Vector3 m_ConnectedAnchor;

        public Rigidbody connectedBody;
        public Vector3 anchor;
        public Vector3 axis = Vector3.right;
        public bool autoConfigureConnectedAnchor = true;
        public bool enableCollision;
        public bool enablePreprocessing = true;
        public float breakForce = Mathf.Infinity;
        public float breakTorque = Mathf.Infinity;

        // While auto-configured, the connected anchor is where the anchor lies in the connected body's space
        // (in world space when there is no connected body).
        public Vector3 connectedAnchor
        {
            get
            {
                if (!autoConfigureConnectedAnchor)
                {
                    return m_ConnectedAnchor;
                }
                Vector3 world = transform.TransformPoint(anchor);
                return connectedBody ? connectedBody.transform.InverseTransformPoint(world) : world;
            }
            set { m_ConnectedAnchor = value; }
        }
    }
}
