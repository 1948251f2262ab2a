// Stand-in for UnityEngine (Unity engine): Material — a material asset with its shader.
namespace UnityEngine
{
    public partial class Material : Object
    {
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
        }
    }
}
