using System;
using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The row/column button of the Triple Chance and Double Chance boards. A click lays the
    /// current chip on the ten seats of its line (SendBetArrayRequest). Its name says which line:
    /// "doubleRow4" is seats 40..49, "doubleCol4" is 04, 14 .. 94, "tripleRow4" and "tripleCol4"
    /// the same lines in the triple tab on screen.
    /// </summary>
    public class GroupBtnScript : MonoBehaviour
    {
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        public void OnClick()
        {
            int section = name.StartsWith("triple") ? 3 : 2;
            bool row = name.Contains("Row");
            GameModelTC tripleChance = FindObjectOfType<GameModelTC>();
            int tab = (tripleChance != null) ? tripleChance.tripleBetTabIndex : 0;
            UIManager.Instance.SendBetArrayRequest(section, row, tab, name.Substring(name.Length - 1), OnError);
        }

        // The game's own error display: the status message and the alert.
        void OnError(Exception e)
        {
            GameModelTC tripleChance = FindObjectOfType<GameModelTC>();
            if (tripleChance != null)
            {
                tripleChance.OnError(e);
            }
            else
            {
                FindObjectOfType<DC1.GameDC>().OnError(e);
            }
        }

        /// <summary>
        /// After a row, column or undo of several seats, the total-play info panels show old
        /// totals, so they are closed; they show fresh totals when opened again.
        /// </summary>
        public static void RefreshInfoUI()
        {
            GameModelTC game = FindObjectOfType<GameModelTC>();
            game.totalPlayInfoUI.SetActive(false);
            game.totalPlayInfoRUI.SetActive(false);
        }
    }
}
