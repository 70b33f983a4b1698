using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The win dialog of a round without power spin, with the total won and the single, double and
    /// triple wins. The other games' dialogs of this kind derive from it.
    /// </summary>
    public class WinDialog : MonoBehaviour
    {
        public Text totalWinTxt;
        public Text singleWinTxt;
        public Text doubleWinTxt;
        public Text tripleWinTxt;

        public void EnableDialog(bool enable)
        {
            gameObject.SetActive(enable);
        }

        public void SetWinData(string totalWin, string singleWin, string doubleWin, string tripleWin)
        {
            totalWinTxt.text = totalWin;
            singleWinTxt.text = singleWin;
            doubleWinTxt.text = doubleWin;
            tripleWinTxt.text = tripleWin;
        }
    }
}
