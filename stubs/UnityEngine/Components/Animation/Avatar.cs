// Stand-in for UnityEngine (Unity engine): Avatar — which named transform is which human bone.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Avatar : Object
    {
        private readonly Dictionary<HumanBodyBones, string> boneNames = new Dictionary<HumanBodyBones, string>();

        internal Avatar()
        {
        }

        public bool isHuman
        {
            get { return boneNames.Count > 0; }
        }

        internal string GetBoneName(HumanBodyBones bone)
        {
            string transformName;
            return boneNames.TryGetValue(bone, out transformName) ? transformName : null;
        }
    }
}
