using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with an OK button; the button closes the dialog.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text messageTxt;
    public Button okButton;

    void Awake()
    {
        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SetText(string message)
    {
        messageTxt.text = message;
    }

    public void ButtonEnable(bool enable)
    {
        okButton.gameObject.SetActive(enable);
    }
}
