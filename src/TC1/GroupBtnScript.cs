// Stand-in for TC1's GroupBtnScript, of which only the static RefreshInfoUI is used.
using UnityEngine;

namespace TC1
{
    public static class GroupBtnScript
    {
        /// <summary>
        /// After a row, column or undo of several seats, the total-play info panels show old
        /// totals, so they are closed; they show fresh totals when opened again.
        /// </summary>
        public static void RefreshInfoUI()
        {
            GameModelTC game = Object.FindObjectOfType<GameModelTC>();
            game.totalPlayInfoUI.SetActive(false);
            game.totalPlayInfoRUI.SetActive(false);
        }
    }
}
