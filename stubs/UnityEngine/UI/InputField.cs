// Part of the Unity stand-in: a text input; the console's `type` sets its text.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField]
        private string m_Text = "";
        internal bool focused;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public void ActivateInputField()
        {
            focused = true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Select();
            ActivateInputField();
        }
    }
}
