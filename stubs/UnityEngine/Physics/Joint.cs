// Stand-in for UnityEngine (Unity engine): Joint.
namespace UnityEngine
{
    public partial class Joint : Component
    {
        private Vector3 m_ConnectedAnchor;

        public Rigidbody connectedBody;
        public Vector3 anchor;
        public bool autoConfigureConnectedAnchor = true;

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
