// Stand-in for UnityEngine (Unity engine): Mesh — a mesh asset (only its name is kept).
namespace UnityEngine
{
    public sealed partial class Mesh : Object
    {
        public Mesh()
        {
        }
    }
}
