// Stand-in for UnityEngine (Unity engine): Behaviour.
namespace UnityEngine
{
    public partial class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject is not null) Lifecycle.Refresh(gameObject);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && gameObject is not null && gameObject.activeInHierarchy; }
        }
    }
}
