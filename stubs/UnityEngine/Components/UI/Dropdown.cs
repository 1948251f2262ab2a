// Stand-in for UnityEngine.UI (Unity UI): Dropdown — a change raises onValueChanged and sets captionText.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class Dropdown : MonoBehaviour
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        private List<OptionData> optionList = new List<OptionData>();
        private int current;

        public Text captionText;
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();

        public List<OptionData> options
        {
            get { return optionList; }
        }

        public int value
        {
            get { return current; }
            set
            {
                int clamped = Mathf.Clamp(value, 0, Mathf.Max(0, optionList.Count - 1));
                if (clamped == current) return;
                current = clamped;
                RefreshShownValue();
                onValueChanged.Invoke(current);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                optionList.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            optionList.Clear();
            current = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = current < optionList.Count ? optionList[current].text ?? "" : "";
        }
    }
}
