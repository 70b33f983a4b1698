using UnityEngine;
using UnityEngine.UI;

namespace Galnevio
{
    /// <summary>
    /// The login form's fields and its submit: connects to the server and logs in through
    /// SFSConnect. Lives on the "Main Camera" object, where Login and UIManager look for it.
    /// </summary>
    public class LoginController : MonoBehaviour
    {
        public InputField nameInput;
        public InputField passInput;

        void Start()
        {
            // The login button submits the form, as wired in the scene.
            UIManager.Instance.login.GetComponent<Login>().loginButton.onClick.AddListener(OnLoginButtonClick);
        }

        public void OnLoginButtonClick()
        {
            Debug.Log("Login: " + nameInput.text);
            UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();
            SFSConnect.Instance.Connect(nameInput.text, passInput.text);
        }
    }
}
