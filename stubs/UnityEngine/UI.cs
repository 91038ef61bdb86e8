// Stand-in for Unity's uGUI widgets (UnityEngine.UI): they hold what the scripts set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public int fontSize;
        public Color color;
        public Font font;
        public VerticalWrapMode verticalOverflow;
        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public class InputField : Behaviour { public string text = ""; }

    public class ScrollRect : Behaviour { public RectTransform content; }

    public class Dropdown : Behaviour
    {
        /// <summary>
        /// This is a plain field; Unity's Dropdown.value setter clamps to the options and raises
        /// onValueChanged.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();
        public void AddOptions(List<OptionData> items) { options.AddRange(items); }

        public class OptionData
        {
            public string text;
            public OptionData(string text, Object image) { this.text = text; }
        }
    }
}
