// Stand-in for UnityEngine (Unity engine): Animator — remembers the state played on each layer, its bool
// parameters and root motion; finds the bones of its humanoid Avatar among its transforms by name.
// There is no state machine: a state is entered only by Play/CrossFade (at once), and lasts one second.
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

        // A stable hash of a state or parameter name (FNV-1a over UTF-8).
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

        #region States

        public void Play(string stateName)
        {
            Enter(stateName, 0, 0f);
        }

        // The stand-in has no transitions: the state is entered at once, at the offset given.
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            Enter(stateName, layer, 0f);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
        {
            Enter(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
        }

        // The state last entered on the layer; IsName answers its short name or "Base Layer.<name>" ("Layer <n>." on
        // layer n). normalizedTime counts one per second since it was entered.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (layerIndex < 0 || layerIndex >= layers.Count) return new AnimatorStateInfo(0, 0, 0f, 1f);
            LayerState state = layers[layerIndex];
            return new AnimatorStateInfo(state.fullPathHash, state.shortNameHash, state.startOffset + (Time.time - state.startTime), 1f);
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

        #endregion

        #region Parameters

        public void SetBool(string name, bool value)
        {
            bools[StringToHash(name)] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(StringToHash(name), out value) && value;
        }

        #endregion

        // The transform of a bone of the humanoid Avatar: the first transform (this one or below it) named as the
        // avatar maps that bone; null without a humanoid avatar or when no such transform exists.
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
