// Stand-in for UnityEngine (Unity engine): AnimationCurve and Keyframe, a curve of keys evaluated by linear interpolation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public partial struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            this.inTangent = 0f;
            this.outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        [SerializeField]
        private List<Keyframe> m_Curve = new List<Keyframe>();

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public Keyframe[] keys
        {
            get { return m_Curve.ToArray(); }
            set
            {
                m_Curve = new List<Keyframe>(value ?? new Keyframe[0]);
                m_Curve.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length { get { return m_Curve.Count; } }

        public Keyframe this[int index] { get { return m_Curve[index]; } }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Curve.Count; i++)
            {
                if (m_Curve[i].time == key.time)
                {
                    return -1;
                }
                if (m_Curve[i].time > key.time)
                {
                    m_Curve.Insert(i, key);
                    return i;
                }
            }
            m_Curve.Add(key);
            return m_Curve.Count - 1;
        }

        public void RemoveKey(int index)
        {
            m_Curve.RemoveAt(index);
        }

        // Linear interpolation between the keys around time; clamped to the first and last keys.
        public float Evaluate(float time)
        {
            if (m_Curve.Count == 0)
            {
                return 0f;
            }
            if (time <= m_Curve[0].time)
            {
                return m_Curve[0].value;
            }
            Keyframe last = m_Curve[m_Curve.Count - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            for (int i = 1; i < m_Curve.Count; i++)
            {
                Keyframe k1 = m_Curve[i];
                if (time <= k1.time)
                {
                    Keyframe k0 = m_Curve[i - 1];
                    float span = k1.time - k0.time;
                    float t = span > 0f ? (time - k0.time) / span : 1f;
                    return Mathf.LerpUnclamped(k0.value, k1.value, t);
                }
            }
            return last.value;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
        }
    }
}
