// Stand-in for UnityEngine (Unity engine): Animator — no state machine: Play/CrossFade enter a state at once.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        private struct LayerState
        {
            public int fullPathHash;
            public int shortNameHash;
            public float startTime;
            public float startOffset;
        }

        public Avatar avatar;
        public bool applyRootMotion;

        private List<LayerState> layers = new List<LayerState>();
        private Dictionary<int, bool> bools = new Dictionary<int, bool>();

        // FNV-1a over UTF-8.
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
                {
                    hash = (hash ^ b) * 16777619;
                }
                return (int)hash;
            }
        }

        public void Play(string stateName)
        {
            Enter(stateName, 0, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            Enter(stateName, layer, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            Enter(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
        }

        private void Enter(string stateName, int layer, float offset)
        {
            if (layer < 0) layer = 0;
            string name = stateName ?? "";
            int dot = name.LastIndexOf('.');
            string shortName = dot >= 0 ? name.Substring(dot + 1) : name;
            string fullPath = dot >= 0 ? name : (layer == 0 ? "Base Layer" : "Layer " + layer) + "." + name;
            while (layers.Count <= layer)
            {
                layers.Add(new LayerState());
            }
            layers[layer] = new LayerState
            {
                fullPathHash = StringToHash(fullPath),
                shortNameHash = StringToHash(shortName),
                startTime = Time.time,
                startOffset = offset
            };
        }

        public void SetBool(string name, bool value)
        {
            bools[StringToHash(name)] = value;
        }

        // The first transform (this one or below) named as the avatar maps that bone.
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (avatar == null || !avatar.isHuman) return null;
            string boneName = avatar.GetBoneName(humanBoneId);
            return boneName == null ? null : FindByName(transform, boneName);
        }

        private static Transform FindByName(Transform root, string boneName)
        {
            if (root.name == boneName) return root;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform found = FindByName(root.GetChild(i), boneName);
                if (found != null) return found;
            }
            return null;
        }
    }
}
