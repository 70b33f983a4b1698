using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sign-up panel of the login screen.
/// Init puts the panel in the state it opens in: fields empty, panel hidden until
/// Login.OnSignUp shows it; its close button hides it again.
/// </summary>
public class Signup : MonoBehaviour
{
    public Button closeBtn;

    public void Init()
    {
        foreach (InputField field in GetComponentsInChildren<InputField>(true))
        {
            field.text = string.Empty;
        }

        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        gameObject.SetActive(false);
    }
}
