// Stand-in for UnityEngine (Unity engine): PhysicMaterial (only its name is kept).
namespace UnityEngine
{
    public partial class PhysicMaterial : Object
    {
        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
