// Stand-in for UnityEngine.UI (Unity UI): InputField.
namespace UnityEngine.UI
{
    public partial class InputField : MonoBehaviour
    {
        private string currentText = "";

        public string text
        {
            get { return currentText; }
            set { currentText = value ?? ""; }
        }
    }
}
