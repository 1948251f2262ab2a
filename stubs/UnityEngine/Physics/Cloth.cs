// Stand-in for UnityEngine (Unity engine): Cloth.
namespace UnityEngine
{
    public partial class Cloth : Component
    {
        public CapsuleCollider[] capsuleColliders = new CapsuleCollider[0];
    }
}
