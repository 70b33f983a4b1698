using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win dialog of a power-spin round (shared by TC1, DC1, JJ1, JJ3, SC1 and FC1, so it is
/// global), with the amount won and the multiplier.
/// </summary>
public class Windialog2X : MonoBehaviour
{
    public Text winAmountTxt;
    public Text multiplierTxt;

    public void EnableDialog(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// `multiplier` is the round's power spin value: 2 shows "2X".
    /// </summary>
    public void SetWinData(string winAmount, int multiplier)
    {
        winAmountTxt.text = winAmount;
        multiplierTxt.text = multiplier + "X";
    }
}
