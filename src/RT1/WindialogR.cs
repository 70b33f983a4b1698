// Replacement for the project's missing RT1.WindialogR: the roulette's win dialog. GameR opens and
// closes it itself (gameObject.SetActive) and sets the amount won.
using UnityEngine;
using UnityEngine.UI;

namespace RT1
{
    public class WindialogR : MonoBehaviour
    {
        public Text winAmountTxt;

        public void SetWinAmount(string win)
        {
            winAmountTxt.text = win;
        }
    }
}
