// Stand-in for UnityEngine (Unity engine): Renderer — holds the materials it would draw with.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        private bool isEnabled = true;
        private Material[] shared = new Material[0];
        // The copies made by reading `materials` (Unity's instancing).
        private List<Material> ownInstances = new List<Material>();

        public bool enabled
        {
            set { isEnabled = value; }
        }

        public Material sharedMaterial
        {
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material material
        {
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    if (shared[i] != null) shared[i] = OwnInstance(shared[i]);
                }
                return (Material[])shared.Clone();
            }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        private Material OwnInstance(Material source)
        {
            if (ownInstances.Contains(source)) return source;
            Material copy = new Material(source);
            copy.name = source.name + " (Instance)";
            ownInstances.Add(copy);
            return copy;
        }
    }
}
