using UnityEngine;

namespace TC1
{
    /// <summary>
    /// Switches the ten tabs of three-digit seats. Tab n holds seats n00..n99; it is the GameObject
    /// "n00Pan" ("000Pan" for tab 0) that GameModelTC.InitTripleBetContainer fills.
    /// </summary>
    public class tripleNumberPanelSwitch : MonoBehaviour
    {
        private const int TabCount = 10;

        private readonly GameObject[] tabs = new GameObject[TabCount];

        public GameObject GetTabById(int id)
        {
            if (tabs[id] == null)
            {
                tabs[id] = FindTab((id == 0) ? "000Pan" : (id * 100) + "Pan");
            }
            return tabs[id];
        }

        /// <summary>
        /// Shows tab `id` alone. Random triple bets draw from the tab on screen
        /// (GameModelTC.tripleBetTabIndex).
        /// </summary>
        public void Switch(int id)
        {
            for (int i = 0; i < TabCount; i++)
            {
                GetTabById(i).SetActive(i == id);
            }
            var game = FindObjectOfType<GameModelTC>();
            if (game != null)
            {
                game.tripleBetTabIndex = id;
            }
        }

        /// <summary>
        /// Closes every tab; the caller then switches to the one to show.
        /// </summary>
        public void ResetTabs()
        {
            for (int i = 0; i < TabCount; i++)
            {
                GetTabById(i).SetActive(false);
            }
        }

        /// <summary>
        /// Back to the first tab for a new round.
        /// </summary>
        public void Reset()
        {
            Switch(0);
        }

        // The tabs sit somewhere in the hierarchy that holds this switch, open or closed.
        private GameObject FindTab(string tabName)
        {
            Transform top = transform;
            while (top.parent != null)
            {
                top = top.parent;
            }
            foreach (Transform t in top.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == tabName)
                {
                    return t.gameObject;
                }
            }
            return transform.Find(tabName).gameObject;
        }
    }
}
