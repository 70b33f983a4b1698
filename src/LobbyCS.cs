/*
 * Runs the lobby screen. It shows only the game buttons assigned to the player, joins rooms on
 * request, switches the UI into lobby mode and reacts to server replies about password changes and
 * refused room joins. The extension response handler is attached only while this component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Galnevio;
using System;


public class LobbyCS : MonoBehaviour
{

	public GameObject bannerDialog;

	Button tab1Btn;
	Button tab2Btn;
	Button tab3Btn;
	Button tab4Btn;
    Button tab5Btn;
	public GameObject[] tabs;
	public Text[] tabTitle;
	public GameObject[] gameButtons;

    public bool showBanner { get; set; }

	// Use this for initialization
	void Start()
	{
		// Every button is hidden first, then each assigned game name re-enables the button whose
		// GameObject name matches, and names with no button are ignored. Even-index buttons get
		// MoveUp(true) and odd ones MoveUp(false), so neighbouring buttons are offset.
		if (gameButtons.Length > 0)
		{
			foreach (var item in gameButtons)
			{
				item.gameObject.SetActive(false);
			}

			foreach (var item in GameController.Instance.assginedGames)
			{
				for (int i = 0; i < gameButtons.Length; i++)
				{
					if (gameButtons[i].name == item)
					{
						gameButtons[i].SetActive(true);
						if (i % 2 == 0)
						{
							gameButtons[i].transform.GetChild(0).GetComponent<ImageHover>().MoveUp(true);
						}
						else
						{
							gameButtons[i].transform.GetChild(0).GetComponent<ImageHover>().MoveUp(false);
						}
					}
				}
			}
		}

		// Moves the second child of the first child to world position (1, 1, 1).
		Transform BoardCast = transform.GetChild(0).GetChild(1).transform;
		BoardCast.position = new Vector3(1f, 1f, 1f);
	}


    private void EnableTabAt(int index, bool enable)
	{
    }

	void OnClickGame(string gameName, int index)
	{
		// Only index 18 joins a room; any other index does nothing.
		switch (index)
		{
			case 18:
				SFSConnect.Instance.JoinRoom(gameName);
				break;
		}

	}

	public void OnLobbyJoined()
	{
        var ui = UIManager.Instance;
        ui.login.SetActive(false);
        ui.EnableHeader(true);
        ui.lobby.SetActive(true);
        ui.lobbyTab.SetActive(true);
        ui.tripleChanceTab.SetActive(false);
        ui.SwapLobbyTabSprite(true);
        ui.login.GetComponent<Login>().EnableBtnHolderBg(false);
        ui.lobbyTab.GetComponent<Button>().interactable = true;
        ui.header.GetComponent<Header>().ToggleLoobyFontOpacity(false);
        UIManager.Instance.header.GetComponent<Header>().SwitchToLobby();
        UIManager.Instance.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
    }

	void OnEnable()
	{
		// Subscribed on enable and removed on disable, so replies are handled only while the lobby
		// object is active.
		SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
	}

	void OnDisable()
	{
		SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
	}



	public void gamePlayBtnPressed(string roomName)
	{
		SFSConnect.Instance.JoinRoom(roomName);
	}

	void OnExtensionResponse(string cmd, Sfs2X.Entities.Data.ISFSObject dt)
	{
		try
		{

			switch (cmd)
			{
                case "password_change_invalid":
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_INVALID);
                    break;
                case "password_change_success":
                    UIManager.Instance.passwordDialog.SetActive(false);
                    UIManager.Instance.ShowAlertDialog(Constants.PASSWORD_CHANGED_MSG);
                    break;
                case "join_room":
                    // Any join_room reply is treated as a refusal; the error code is only logged.
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("You are not authorized to join this room...");
                    UIManager.Instance.alertDialog.SetActive(true);
                    Debug.Log("room join failed " + dt.GetLong("error_code"));
                    break;

			}
		}
		catch (Exception e)
		{
			Debug.Log("Exception handling " + cmd + ": " + e.Message + " >>> " + e.StackTrace);
		}
	}
}
