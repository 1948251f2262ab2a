// Stand-in for UnityEngine (Unity engine): PhysicMaterial.
namespace UnityEngine
{
    public partial class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public float staticFriction = 0.6f;
        public float bounciness;

        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
