// Stand-in for EZCameraShake (EZ Camera Shake): CameraShaker — random offsets while shakes run.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public partial class CameraShaker : MonoBehaviour
    {
        private static readonly Vector3 PosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        private static readonly Vector3 RotInfluence = new Vector3(1f, 1f, 1f);

        private List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        private Vector3 restPosition;
        private Vector3 restEulerAngles;

        // Roughness plays no part: a new offset is drawn each frame.
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            if (shakes.Count == 0)
            {
                // The rest pose is captured from the transform when the first shake starts; the
                // real shaker instead adds offsets to its RestPositionOffset and
                // RestRotationOffset fields, which default to zero.
                restPosition = transform.localPosition;
                restEulerAngles = transform.localEulerAngles;
            }
            CameraShakeInstance shake = new CameraShakeInstance(magnitude, fadeInTime, fadeOutTime);
            shakes.Add(shake);
        }

        private void Update()
        {
            // While no shake runs, the transform is left alone, so other scripts may move the
            // camera; the real shaker sets the local pose on every Update.
            if (shakes.Count == 0) return;
            Vector3 posOffset = Vector3.zero;
            Vector3 rotOffset = Vector3.zero;
            foreach (CameraShakeInstance shake in shakes)
            {
                shake.Advance(Time.deltaTime);
                Vector3 amount = Random.insideUnitSphere * shake.CurrentMagnitude;
                posOffset += Vector3.Scale(amount, PosInfluence);
                rotOffset += Vector3.Scale(amount, RotInfluence);
            }
            shakes.RemoveAll(s => !s.IsShaking);
            if (shakes.Count == 0)
            {
                posOffset = Vector3.zero;
                rotOffset = Vector3.zero;
            }
            transform.localPosition = restPosition + posOffset;
            transform.localEulerAngles = restEulerAngles + rotOffset;
        }
    }
}
