// Stand-in for UnityEngine (Unity engine): Camera — the main camera and rays through screen points.
namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        // Screen point in pixels, origin bottom-left; vertical fieldOfView.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Always a perspective ray across the whole screen; Unity uses the camera's pixel rect
            // and also handles orthographic cameras.
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = Screen.width > 0 ? pos.x / Screen.width * 2f - 1f : 0f;
            float y = Screen.height > 0 ? pos.y / Screen.height * 2f - 1f : 0f;
            Vector3 local = new Vector3(x * halfHeight * aspect, y * halfHeight, 1f);
            Vector3 direction = transform.rotation * local;
            Vector3 origin = transform.position + direction * nearClipPlane;
            return new Ray(origin, direction.normalized);
        }
    }
}
