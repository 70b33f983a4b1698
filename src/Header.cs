using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar above the lobby and the games.
/// Shows the user name and balance, and switches between the lobby view and the game view. Its
/// close button leaves the running game and returns to the lobby.
/// </summary>
public class Header : MonoBehaviour
{
    public Text userNameTxt;
    public Text balanceTxt;
    public Text lobbyTxt;
    public GameObject logo;
    public GameObject lobbyView;
    public GameObject gameView;
    public Button closeGameBtn;

    public bool muteB { get; private set; }

    void Start()
    {
        closeGameBtn.onClick.RemoveAllListeners();
        closeGameBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            CloseTripleChance();
        });
    }

    public void UpdateUserName(string uName)
    {
        userNameTxt.text = uName;
    }

    public void UpdateBalance(string bal)
    {
        balanceTxt.text = bal;
    }

    public void EnableCloseGameBtn(bool enable)
    {
        closeGameBtn.interactable = enable;
    }

    /// <summary>
    /// Fades the lobby label while a game is open (true) and shows it in full in the lobby (false).
    /// </summary>
    public void ToggleLoobyFontOpacity(bool enable)
    {
        lobbyTxt.color = new Color(1f, 1f, 1f, enable ? 0.5f : 1f);
    }

    public void SwitchToLobby()
    {
        lobbyView.SetActive(true);
        gameView.SetActive(false);
        closeGameBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every game uses the same game view: the lobby view goes away and the close button appears.
    /// </summary>
    public void SwitchGame(GameUtils.GameType gameType)
    {
        Debug.Log("Header game view: " + gameType);
        lobbyView.SetActive(false);
        gameView.SetActive(true);
        closeGameBtn.gameObject.SetActive(true);
    }

    public void Mute()
    {
        muteB = !muteB;
        AudioManager.Instance.Mute(muteB);
    }

    /// <summary>
    /// Leaves the running game: its responses stop being handled, the game is removed and the
    /// lobby is shown again. Opening a game later loads it afresh and listens again.
    /// </summary>
    public void CloseTripleChance()
    {
        UIManager ui = UIManager.Instance;
        Galnevio.GameController.Instance.RemoveListener();
        if (ui.game != null)
        {
            Destroy(ui.game);
        }
        ui.SwitchTab(true);
        ui.frontPanel.SetActive(true);
        ui.EnableLobby(true);
        ui.lobbyTab.SetActive(true);
        ui.tripleChanceTab.SetActive(false);
        ui.lobbyTab.GetComponent<Button>().interactable = true;
        ToggleLoobyFontOpacity(false);
        SwitchToLobby();
        ui.bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
    }
}
