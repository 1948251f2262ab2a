// Stand-in for UnityEngine.UI (Unity UI): InputField — a text box holding the text typed into it.
namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        private string currentText = "";

        public string text
        {
            get { return currentText; }
            set { currentText = value ?? ""; }
        }
    }
}
