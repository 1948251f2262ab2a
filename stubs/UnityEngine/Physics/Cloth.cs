// Stand-in for UnityEngine (Unity engine): Cloth, the cloth component with the capsules it collides with.
namespace UnityEngine
{
    public partial class Cloth : Component
    {
        public bool enabled = true;
        public CapsuleCollider[] capsuleColliders = new CapsuleCollider[0];
    }
}
