// Stand-in for UnityEngine (Unity engine): Shader — a shader known by its name.
namespace UnityEngine
{
    public sealed partial class Shader : Object
    {
        private Shader(string name)
        {
            this.name = name;
        }

        public static Shader Find(string name)
        {
            return new Shader(name);
        }
    }
}
