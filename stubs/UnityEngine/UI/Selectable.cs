// Part of the Unity stand-in: an interactable UI control with explicit navigation neighbours.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Each FindSelectableOn method returns the set neighbour whatever the navigation mode is.
    /// Unity uses the explicit neighbours only in Explicit mode and otherwise searches by position
    /// or returns null.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private Navigation m_Navigation;
        [SerializeField]
        private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public Selectable FindSelectableOnUp()
        {
            return m_Navigation.selectOnUp ? m_Navigation.selectOnUp : null;
        }

        public Selectable FindSelectableOnDown()
        {
            return m_Navigation.selectOnDown ? m_Navigation.selectOnDown : null;
        }

        public Selectable FindSelectableOnLeft()
        {
            return m_Navigation.selectOnLeft ? m_Navigation.selectOnLeft : null;
        }

        public Selectable FindSelectableOnRight()
        {
            return m_Navigation.selectOnRight ? m_Navigation.selectOnRight : null;
        }

        public virtual void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject, null);
        }
    }
}
