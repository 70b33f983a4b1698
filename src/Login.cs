/*
 * Handles the login panel's keyboard input and loader. Focus starts on the username field, Tab
 * moves the selection to the control below, and Enter starts the login through the LoginController
 * on the Main Camera. It also toggles the loader animation and the close-button background.
 */
using UnityEngine;
using Galnevio;
using UnityEngine.UI;
using Sfs2X.Core;
using UnityEngine.EventSystems;

public class Login : MonoBehaviour {

    public Image clsBtnHolderBg;
	private Animator animator;
	public GameObject loader;
    public Button loginButton;

    public InputField usernameField;
    private EventSystem system;
	public Toggle rememberMe;
	void Start () 
	{
		system = EventSystem.current;
		animator = loader.GetComponent<Animator> ();
        // On first activation Start runs after OnEnable, so this selection of the login button
        // replaces the username focus set there.
        system.SetSelectedGameObject(loginButton.gameObject, new BaseEventData(system));
    }

    void OnEnable()
    {
        usernameField.Select();
        usernameField.ActivateInputField();
    }
    public void OnSignUp()
    {
        UIManager.Instance.signupPanel.SetActive(true);
    }
    public void EnableBtnHolderBg(bool enable)
    {
        clsBtnHolderBg.gameObject.SetActive(enable);
    }
	public void PlayLoaderAnim()
	{
		animator.gameObject.SetActive(true);
		animator.CrossFade ("loadersmall", 0f);
	}

	public void StopLoaderAnim()
	{
		animator.gameObject.SetActive (false);
	}

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject)
        {
            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                {
                    // The simulated click puts the input field into typing mode rather than only
                    // selecting it.
                    inputfield.OnPointerClick(new PointerEventData(system));
                }

                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
            else
            {
                // With nothing below, focus returns to the username field, so Tab cycles back to
                // the top.
                print("next nagivation element not found");
                OnEnable();
            }


        }

        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter"))
        {
            // Needs a GameObject named Main Camera carrying a LoginController, and it is looked up
            // again on each Enter press.
            LoginController controller = GameObject.Find("Main Camera").GetComponent<LoginController>();
            controller.OnLoginButtonClick();
        }

    }
}
