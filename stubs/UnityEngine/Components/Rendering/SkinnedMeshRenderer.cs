// Stand-in for UnityEngine (Unity engine): SkinnedMeshRenderer.
namespace UnityEngine
{
    public partial class SkinnedMeshRenderer : Renderer
    {
        private Transform[] boneList = new Transform[0];

        public Mesh sharedMesh;
        public Transform rootBone;
        public bool updateWhenOffscreen;
        public SkinQuality quality;

        public Transform[] bones
        {
            get { return (Transform[])boneList.Clone(); }
            set { boneList = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }
    }
}
