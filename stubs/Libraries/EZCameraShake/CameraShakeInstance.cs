// Stand-in for EZCameraShake (EZ Camera Shake): CameraShakeInstance, fading in then out.
namespace EZCameraShake
{
    internal partial class CameraShakeInstance
    {
        private readonly float magnitude;
        private readonly float fadeInTime;
        private readonly float fadeOutTime;
        private float elapsed;

        internal CameraShakeInstance(float magnitude, float fadeInTime, float fadeOutTime)
        {
            this.magnitude = magnitude;
            this.fadeInTime = fadeInTime;
            this.fadeOutTime = fadeOutTime;
        }

        internal float CurrentMagnitude
        {
            get
            {
                float fade;
                if (elapsed < fadeInTime) fade = elapsed / fadeInTime;
                else if (elapsed - fadeInTime < fadeOutTime) fade = 1f - (elapsed - fadeInTime) / fadeOutTime;
                else fade = 0f;
                // Unlike EZ Camera Shake, no Perlin noise driven by roughness scales the result:
                // the magnitude follows only this straight fade up and back down.
                return magnitude * fade;
            }
        }

        internal bool IsShaking
        {
            get { return elapsed < fadeInTime + fadeOutTime; }
        }

        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
        }
    }
}
