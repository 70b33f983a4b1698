// Part of the Unity stand-in: the UI selection holder; the scene's "EventSystem" object is made on first use.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem active;
        private GameObject selected;

        public static EventSystem current
        {
            get
            {
                // If the scene has no EventSystem, Unity returns null; this stub makes one on
                // first read.
                if (!active)
                {
                    GameObject go = Placeholders.MakeRoot("EventSystem");
                    active = go.GetComponent<EventSystem>();
                }
                return active;
            }
        }

        internal static void Clear()
        {
            active = null;
        }

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            this.selected = selected;
        }

        internal void Select(GameObject go)
        {
            selected = go;
        }

        void Awake()
        {
            if (!active) active = this;
        }
    }
}
