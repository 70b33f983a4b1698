// Part of the Unity stand-in: a UI label (text, alignment and font size kept as state).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField]
        private int m_FontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
