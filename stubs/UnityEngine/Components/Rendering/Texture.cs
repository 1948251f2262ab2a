// Stand-in for UnityEngine (Unity engine): Texture — the base of the textures, with their size.
namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
