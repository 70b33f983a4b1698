using UnityEngine;
using UnityEngine.UI;

namespace RT1
{
    /// <summary>
    /// The roulette's win dialog. GameR opens and closes it itself (gameObject.SetActive) and sets
    /// the amount won.
    /// </summary>
    public class WindialogR : MonoBehaviour
    {
        public Text winAmountTxt;

        public void SetWinAmount(string win)
        {
            winAmountTxt.text = win;
        }
    }
}
