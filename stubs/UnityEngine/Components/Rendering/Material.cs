// Stand-in for UnityEngine (Unity engine): Material.
namespace UnityEngine
{
    public partial class Material : Object
    {
    }
}
