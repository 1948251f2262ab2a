// Stand-in for UnityEngine (Unity engine): Material.
namespace UnityEngine
{
    public partial class Material : Object
    {
        public Shader shader;

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
        }
    }
}
