// Stand-in for UnityEngine (Unity engine): Renderer — holds the materials it would draw with.
namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private Material[] shared = new Material[0];

        // Nothing is drawn: whether it would be is not kept.
        public bool enabled
        {
            set { }
        }

        public Material material
        {
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] materials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
    }
}
