/*
 * Acts as the central hub between the login, lobby and header UI and whichever game is currently
 * loaded, holding that game's component in gc and forwarding server responses and player requests
 * to it. Loading runs as a chain: SwitchGame destroys the old game and starts WaitForSceneLoad,
 * which records gameType and asks AssetLoader to download a bundle. AssetLoader then raises
 * onDownloadSuccess, and OnDownloadSuccess attaches the object, picks gc through AssignInterface,
 * initialises it and switches the tabs to game mode. Login details and print settings are kept in
 * PlayerPrefs, with the password encrypted per Windows user.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Found through the static Instance property; most members that reach gc expect a game to be
/// loaded first.
/// </summary>
public class UIManager : MonoBehaviour
{
    public bool calculateReportFromGameHistory;

    /// <summary>
    /// Component of the loaded game, set only by AssignInterface. Most forwarding methods below
    /// call it without a null check, so calling them before a game has loaded throws
    /// NullReferenceException.
    /// </summary>
    private GameUtils.GameCentre gc;
    /// <summary>
    /// Room or game identifier saved by SwitchGame and later passed to gc.Init once the download
    /// finishes.
    /// </summary>
    private string currentGameID;
    /// <summary>
    /// Cache behind Instance, filled on first access.
    /// </summary>
    private static UIManager uiManager;

    public GameObject frontPanel;
    public Header header;
    public GameObject login;
    public GameObject lobby;
    public GameObject gameLoader;
    public GameObject passwordDialog;
    public GameObject lobbyTab;
    public Text lobbyText;
    public GameObject tripleChanceTab;
    public Text GameNameTxt;
    public Sprite tabEnableSprite;
    public Sprite tabDisableSprite;
    public Sprite pwdDisable;
    public Sprite pwdEnable;
    public GameObject keyBtn;
    public GameObject retryConPanel;
    public GameObject networkErrorPanel;
    public GameObject signupPanel;

    public GameObject winParticlePrefab;
    [HideInInspector]
    public GameObject section1WinPS;
    [HideInInspector]
    public GameObject section2WinPS;
    [HideInInspector]
    public GameObject section3WinPS;

    public Texture2D cursor;
    [HideInInspector]
    public GameObject game;
    public GameObject bulletinBoard;
    public GameObject updateDialog;

    /// <summary>
    /// Set by WaitForSceneLoad before the download starts, so AssignInterface, SwitchTab and
    /// RandBet all read the type of the game being loaded.
    /// </summary>
    public GameUtils.GameType gameType
    {
        get; set;
    }

    /// <summary>
    /// Mirrors the login Remember Me toggle and is written into the saved user record as "1" or
    /// "0".
    /// </summary>
    public bool rememberMe;

    public bool GameActive;
    public bool cancelPrint;
    public bool claimPrint;
    public bool autoClaim;

    public PrinterComponents.PrinterJob printJob;
    private AsyncOperation sceneLoadAsync;
    public GameObject alertDialog;
    public GameObject popUpMsg;
    public InputType inputType;

    #region Time Utils
    /// <summary>
    /// Returns 0 when no game is loaded, so callers can read it before a game is attached.
    /// </summary>
    internal int gameTime
    {
        get
        {
            int time = 0;
            if (gc != null)
            {
                time = gc.gameTime;
            }
            return time;
        }
    }
    #endregion

    #region PowerSpin
    /// <summary>
    /// Reads and writes go straight to the loaded game, so this throws when gc is null.
    /// </summary>
    internal bool powerSpinMode
    {
        get
        {
            return gc.powerSpinMode;
        }
        set
        {
            gc.powerSpinMode = value;
        }
    }

    internal int powerSpinValue
    {
        get
        {
            return gc.powerSpinValue;
        }
        set
        {
            gc.powerSpinValue = value;
        }
    }
    #endregion

    /// <summary>
    /// Passes through to the loaded game's per-seat bet totals; there is no local copy.
    /// </summary>
    public Dictionary<string, int> seatBetDict
    {
        get
        {
            return gc.seatBetDict;
        }
        set
        {
            gc.seatBetDict = value;
        }
    }

    #region Window Utils
    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetWindowThreadProcessId(HandleRef handle, out int processId);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    static extern bool EnumWindows(EnumWindowsProc callback, IntPtr extraData);

    [DllImport("user32.dll")]
    static extern bool ShowWindow(System.IntPtr hwnd, int nCmdShow);
    [DllImport("user32.dll")]
    static extern IntPtr GetActiveWindow();

    private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);


    /// <summary>
    /// Minimises the active window of the calling thread; 2 is the Win32 SW_SHOWMINIMIZED command,
    /// so this only works on Windows.
    /// </summary>
    public void OnMinimizeButtonClick()
    {
        ShowWindow(GetActiveWindow(), 2);
    }
    #endregion

    #region GameLoader Utils
    /// <summary>
    /// Lazily finds the scene's UIManager and caches it. It returns null when none exists.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (uiManager == null)
            {
                uiManager = FindObjectOfType<UIManager>();
            }
            return uiManager;
        }
    }

    /// <summary>
    /// Sets dataPath before Init so it is ready for any later use.
    /// </summary>
    private void Awake()
    {

        dataPath = Application.dataPath + "/Data.json";
        Init();
    }

    /// <summary>
    /// The order matters. The Remember Me toggle is cleared first and LoadUser may turn it back on.
    /// LoadUser can also wipe every PlayerPrefs key, so LoadGameDetails runs afterwards and
    /// re-creates the print settings with their defaults.
    /// </summary>
    public void Init()
    {
        header.gameObject.SetActive(false);
        passwordDialog.SetActive(false);
        gameLoader.SetActive(false);
        // Also resets the signup panel.
        signupPanel.GetComponent<Signup>().Init();
        updateDialog.SetActive(false);
        // Only the Login toggle and the rememberMe field are cleared here; LoadUser sets the
        // separate rememberMeT toggle.
        login.GetComponent<Login>().rememberMe.isOn = false;
        rememberMe = false;
        LoadUser();
        section1WinPS = Instantiate(winParticlePrefab);
        section2WinPS = Instantiate(winParticlePrefab);
        section3WinPS = Instantiate(winParticlePrefab);
        section1WinPS.SetActive(false);
        section2WinPS.SetActive(false);
        section3WinPS.SetActive(false);
        LoadGameDetails();
    }
    private string dataPath;
    /// <summary>
    /// Game Version Text
    /// </summary>
    public Text[] gameVersion;
    /// <summary>
    /// Writes the same "V " plus the application version string into every linked text, e.g.
    /// version 1.4 shows "V 1.4".
    /// </summary>
    void UpdateGameVersion()
    {
        foreach (var item in gameVersion)
        {
            item.text = "V " + UnityEngine.Application.version;
        }
    }
    [SerializeField] public Toggle rememberMeT;
    /// <summary>
    /// Subscribing here makes OnDownloadSuccess the continuation of every SwitchGame call.
    /// </summary>
    void Start()
    {
        UpdateGameVersion();

        AssetLoader.Instance.onDownloadSuccess += OnDownloadSuccess;
    }

    /// <summary>
    /// Each of the three print flags is read from its PlayerPrefs key as 0 for off and anything
    /// else for on. When a key is absent it is written as 1 and the flag becomes true, so a fresh
    /// install prints on claim, cancel and ticket.
    /// </summary>
    public void LoadGameDetails()
    {
        if (PlayerPrefs.HasKey("NPLPGDcl"))
        {
            if (PlayerPrefs.GetInt("NPLPGDcl") == 0)
            {
                claimPrint = false;
            }
            else
            {
                claimPrint = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDcl", 1);
            claimPrint = true;
        }

        if (PlayerPrefs.HasKey("NPLPGDccl"))
        {
            if (PlayerPrefs.GetInt("NPLPGDccl") == 0)
            {
                cancelPrint = false;
            }
            else
            {
                cancelPrint = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDccl", 1);
            cancelPrint = true;
        }

        if (PlayerPrefs.HasKey("NPLPGDP"))
        {
            if (PlayerPrefs.GetInt("NPLPGDP") == 0)
            {
                printTicket = false;
            }
            else
            {
                printTicket = true;
            }
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDP", 1);
            printTicket = true;
        }
    }

    /// <summary>
    /// Persists only the ticket-print flag; claimPrint and cancelPrint are not saved by this class.
    /// </summary>
    internal void SavePrintToggleData()
    {
        if (printTicket)
        {
            PlayerPrefs.SetInt("NPLPGDP", 1);
        }
        else
        {
            PlayerPrefs.SetInt("NPLPGDP", 0);
        }
    }

    /// <summary>
    /// Stores one comma-separated record of name, Base64 of the DPAPI-protected password, and the
    /// remember flag. The key is the application identifier followed directly by the version, so a
    /// new version number looks under a new key.
    /// </summary>
    public void SaveUser()
    {
        // Looks up the login controller on the object named "Main Camera"; renaming that object
        // breaks saving and loading.
        Galnevio.LoginController loginController = GameObject.Find("Main Camera").GetComponent<Galnevio.LoginController>();
        // The password is kept protected for the current user, never in plain text.
        var savedUser = loginController.nameInput.text + "," + Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(loginController.passInput.text), null, DataProtectionScope.CurrentUser)) + "," + (rememberMe == true ? ("1") : ("0"));
        Debug.Log("Saving Data : " + loginController.nameInput.text);
        PlayerPrefs.SetString(Application.identifier + string.Empty + Application.version, savedUser);
    }
    /// <summary>
    /// Reads the record written by SaveUser. The name and password are restored only when the third
    /// field is "1", otherwise both inputs are cleared. When no record exists for this identifier
    /// and version, every PlayerPrefs key is deleted, not just the user record.
    /// </summary>
    public void LoadUser()
    {
        Debug.Log(Application.identifier + string.Empty + Application.version);
        if (PlayerPrefs.HasKey(Application.identifier + string.Empty + Application.version))
        {
            Galnevio.LoginController loginController = GameObject.Find("Main Camera").GetComponent<Galnevio.LoginController>();
            var savedUser = PlayerPrefs.GetString(Application.identifier + string.Empty + Application.version);
            // Expects at least three fields; field 2 is the remember flag written by SaveUser.
            string[] fields = savedUser.Split(',');
            bool isRememberedMe = fields[2] == "1";
            if (isRememberedMe)
            {
                loginController.nameInput.text = fields[0];
                try
                {
                    // Base64-decodes and then DPAPI-unprotects the password, which only succeeds
                    // for the same Windows user account that saved it.
                    loginController.passInput.text = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(fields[1]), null, DataProtectionScope.CurrentUser));
                }
                catch (Exception e) when (e is FormatException || e is CryptographicException)
                {
                    // A value saved in plain text or by another user reads as no password.
                    loginController.passInput.text = string.Empty;
                }
                // Sets only the toggle, not the rememberMe field, so saving again needs the field
                // set through RemeberToggle.
                rememberMeT.isOn = true;
            }
            else
            {
                loginController.nameInput.text = string.Empty;
                loginController.passInput.text = string.Empty;
                rememberMeT.isOn = false;
            }
        }
        else
        {
            rememberMeT.isOn = false;
            // Clears all saved preferences, including the print flags that Init reloads right
            // after.
            PlayerPrefs.DeleteAll();
        }
    }

    #endregion

    #region DataBinding with Draw my own Data

    /// <summary>
    /// Valid only while the loaded game has a TC1.GameModelTC component; for other games
    /// GetComponent returns null and the access throws.
    /// </summary>
    internal GameObject totalPlayInfoRUI
    {
        get
        {
            return game.GetComponent<TC1.GameModelTC>().totalPlayInfoRUI;
        }
    }

    internal GameObject totalPlayInfoUI
    {
        get
        {
            return game.GetComponent<TC1.GameModelTC>().totalPlayInfoUI;
        }
    }
    #endregion

    #region Login
    /// <summary>
    /// Flips rememberMe and keeps the Login panel toggle in step with it.
    /// </summary>
    public void RemeberToggle()
    {
        if (rememberMe == true)
        {
            login.GetComponent<Login>().rememberMe.isOn = false;
            rememberMe = false;
        }
        else
        {
            login.GetComponent<Login>().rememberMe.isOn = true;
            rememberMe = true;
        }
    }
    #endregion

    /// <summary>
    /// Holding C and L together deletes the key made of "PJ" plus the application version, on every
    /// frame the keys are held.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.L))
        {
            PlayerPrefs.DeleteKey("PJ" + Application.version);
        }

        if (sceneLoadAsync != null && !sceneLoadAsync.isDone)
        {
            // Unity reports scene load progress only up to 0.9 until activation, so dividing by
            // 0.9 maps it to 0 to 1; for example 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(sceneLoadAsync.progress / 0.9f);
            gameLoader.GetComponent<GenericLoader>().SetProgress(progress);
        }
    }


    /// <summary>
    /// The value sent is the checkbox state itself: with the box on, autoClaim becomes false and
    /// the request carries !autoClaim, which is true.
    /// </summary>
    public void AutoClaim()
    {
        Debug.Log("autoclim");
        if (autoClaimCheckBox.isOn)
        {
            autoClaim = false;
        }
        else
        {
            autoClaim = true;
        }
        SendAutoClaimRequest();
    }

    /// <summary>
    /// The checkbox belongs to the loaded game, so this needs gc to be set.
    /// </summary>
    internal Toggle autoClaimCheckBox
    {
        get
        {
            return gc.autoClaimTog;
        }
    }


    /// <summary>
    /// Disables the checkbox while the request is pending. This class does not turn it back on;
    /// UpdateAutoClaimResponse hands the result to gc.
    /// </summary>
    public void SendAutoClaimRequest()
    {
        autoClaimCheckBox.interactable = false;
        Debug.Log("SendAutoClaimRequest: ");
        Sfs2X.Entities.Data.SFSObject request = new Sfs2X.Entities.Data.SFSObject();
        request.PutBool("auto_claim", !autoClaim);
        request.PutUtfString("cmd", "auto_claim");
        Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_AUTO_CLAIM", request);
        Debug.Log("end: ");
    }

    /// <summary>
    /// Sends a claim for the current spin and the given ticket number. Both values are parsed as
    /// 64-bit integers, so non-numeric text throws a FormatException. An empty string shows the
    /// invalid-claim status instead of sending.
    /// </summary>
    public void ClaimTicket(string data)
    {
        if (data != string.Empty)
        {
            Sfs2X.Entities.Data.SFSObject request = new Sfs2X.Entities.Data.SFSObject();
            request.PutLong("game_id", long.Parse(Galnevio.GameController.Instance.spinID));
            request.PutLong("ticket_id", Convert.ToInt64(data));
            request.PutUtfString("cmd", "claim_ticket");
            Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", request);
        }
        else
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }
    }

    #region RandomBet
    /// <summary>
    /// Binds button n to chip value n of the same section, so secRandBetChips must have at least as
    /// many entries as randButtons.
    /// </summary>
    void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        for (int n = 0; n < randButtons.Length; n++)
        {
            // Copies the chip and button into locals so each listener captures its own values. The
            // for-loop variable n is shared, so capturing it directly would make every button use
            // the final index.
            int randomChip = secRandBetChips[n];
            Button randButton = randButtons[n];
            randButtons[n].onClick.AddListener(() => { RandBet(section, randomChip, randButton); });
        }
    }

    /// <summary>
    /// Sends the random bet only to TC1, TC2, both spin games and DOUBLE_CHANCE; for any other game
    /// type, or when no game is loaded, the click does nothing.
    /// </summary>
    private void RandBet(int section, int randomChip, Button button)
    {
        if (game != null)
        {
            switch (gameType)
            {
                case GameUtils.GameType.TC1:
                case GameUtils.GameType.TC2:
                    game.GetComponent<TC1.GameModelTC>().RandBet(section, randomChip, button);
                    break;
                case GameUtils.GameType.GameS2W:
                    game.GetComponent<STW1.GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameUtils.GameType.GameS2W2:
                    game.GetComponent<STW2.GameSpin>().RandBet(section, randomChip, button);
                    break;
                case GameUtils.GameType.DOUBLE_CHANCE:
                    game.GetComponent<DC1.GameDC>().RandBet(section, randomChip, button);
                    break;
            }
        }
    }

    #endregion

    #region UI Changes

    /// <summary>
    /// Login and lobby are toggled independently, and the login button-holder background follows
    /// the login state.
    /// </summary>
    public void ResetLoginAndLobby(bool enableLogin, bool enableLobby)
    {
        EnableLogin(enableLogin);
        EnableLobby(enableLobby);
        login.GetComponent<Login>().EnableBtnHolderBg(enableLogin);
    }

    public void EnableLogin(bool enable)
    {
        login.SetActive(enable);
    }

    public void EnableLobby(bool enable)
    {
        lobby.SetActive(enable);
    }

    public void EnableHeader(bool enable)
    {
        header.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Gives the title shown on the game tab. Types without a case return null, which leaves
    /// GameNameTxt empty.
    /// </summary>
    private string GameName()
    {
        string gameName = null;
        switch (gameType)
        {
            case GameUtils.GameType.GameS2W:
            case GameUtils.GameType.GameS2W2:
                gameName = "SPIN2WIN TIMER";
                break;
            case GameUtils.GameType.TC1:
            case GameUtils.GameType.TC2:
                gameName = "TRIPLE CHANCE TIMER";
                break;
            case GameUtils.GameType.DOUBLE_CHANCE:
                gameName = "DOUBLE CHANCE TIMER";
                break;
            case GameUtils.GameType.GameJJ1:
            case GameUtils.GameType.GameJJ2:
            case GameUtils.GameType.GameJJ3:
                gameName = "JEETO JOKER TIMER";
                break;
            case GameUtils.GameType.Game16C:
                gameName = "16 CARDS TIMER";
                break;
            case GameUtils.GameType.Game52C:
                gameName = "52 CARDS TIMER";
                break;
            case GameUtils.GameType.RT1:
                gameName = "JEETO VIP 36 TIMER";
                break;
            case GameUtils.GameType.ABC1:
                gameName = "ANDAR BAHAR CARDS TIMER";
                break;
            case GameUtils.GameType.TFC1:
                gameName = "24 CARDS CARDS TIMER";
                break;
            case GameUtils.GameType.HR1:
                gameName = "HORSE RACE TIMER";
                break;
            case GameUtils.GameType.DC_AB1:
                gameName = "DOUBLE CHANCE ANDAR BAHAR TIMER";
                break;
        }

        return gameName;
    }
    /// <summary>
    /// With lobby true the lobby tab sprite is shown enabled and the password button made usable.
    /// With false the game tab takes focus, the lobby button is made non-interactive, the title is
    /// set from GameName and the header switches to the game. ABC1, TFC1, HR1 and DC_AB1 have no
    /// case here, so their tabs are left unchanged.
    /// </summary>
    public void SwitchTab(bool lobby)
    {

        switch (gameType)
        {
            case GameUtils.GameType.TC1:
            case GameUtils.GameType.TC2:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    header.ToggleLoobyFontOpacity(false);
                    header.logo.SetActive(false);
                    // Text colours are set from fixed RGBA bytes for the lobby and game states.
                    lobbyText.color = new Color32(73, 29, 1, 255);
                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.color = new Color32(68, 48, 11, 255);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.ToggleLoobyFontOpacity(true);
                    EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(true);
                    // Places the logo at a fixed local offset with unit scale for TC games.
                    header.logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            case GameUtils.GameType.GameS2W:
            case GameUtils.GameType.GameS2W2:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    // For spin games the header's first two children are toggled by index, so the
                    // header child order matters here.
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(false);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    header.transform.GetChild(0).gameObject.SetActive(true);
                    header.transform.GetChild(1).gameObject.SetActive(true);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(false);
                }
                break;
            case GameUtils.GameType.DOUBLE_CHANCE:
                if (lobby)
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(true);
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyTab.SetActive(true);
                    lobbyText.gameObject.SetActive(false);
                    EnablePasswordButton(true);
                }
                else
                {
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    Instance.EnablePasswordButton(false);
                    header.SwitchGame(gameType);
                    header.logo.SetActive(true);
                    header.logo.transform.localPosition = new Vector3(-265, -20, 0);
                    header.logo.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            case GameUtils.GameType.GameJJ1:
            case GameUtils.GameType.GameJJ2:
            case GameUtils.GameType.GameJJ3:
                if (lobby)
                {
                    SwapLobbyTabSprite(true);

                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    Instance.EnablePasswordButton(true);
                    header.logo.SetActive(false);
                }
                else
                {
                    Instance.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.SwitchGame(gameType);
                }
                break;
            case GameUtils.GameType.Game16C:
            case GameUtils.GameType.Game52C:
                if (lobby)
                {
                    SwapLobbyTabSprite(true);

                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                    header.logo.SetActive(false);
                }
                else
                {
                    Instance.EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.SwitchGame(gameType);
                }
                break;
            case GameUtils.GameType.RT1:
                if (lobby)
                {
                    SwapLobbyTabSprite(true);
                    SwapTCTabSprite(false);
                    lobbyText.gameObject.SetActive(true);
                    EnablePasswordButton(true);
                }
                else
                {
                    EnablePasswordButton(false);
                    bulletinBoard.GetComponent<BulletinBoard>().Enable(false);
                    lobbyTab.GetComponent<Button>().interactable = false;
                    lobbyText.gameObject.SetActive(true);
                    SwapLobbyTabSprite(false);
                    SwapTCTabSprite(true);
                    lobbyTab.SetActive(true);
                    tripleChanceTab.SetActive(true);
                    GameNameTxt.text = GameName();
                    header.SwitchGame(gameType);
                }
                break;
        }
    }

    /// <summary>
    /// Picks the enabled or disabled tab sprite for the lobby tab.
    /// </summary>
    public void SwapLobbyTabSprite(bool enable)
    {
        if (enable)
        {
            lobbyTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            lobbyTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    /// <summary>
    /// Same as SwapLobbyTabSprite but for the game tab.
    /// </summary>
    public void SwapTCTabSprite(bool enable)
    {
        if (enable)
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabEnableSprite;
        }
        else
        {
            tripleChanceTab.GetComponent<Image>().sprite = tabDisableSprite;
        }
    }

    /// <summary>
    /// The password key button simply follows the enable argument.
    /// </summary>
    public void EnablePasswordButton(bool enable)
    {
        var gc = Galnevio.GameController.Instance;
        if (gc.balance <= 0)
        {
        }
        keyBtn.GetComponent<Button>().interactable = enable;
    }
    #endregion

    #region Scene Management
    /// <summary>
    /// Remembers the ID for the later InitGame call, shows the loader, and destroys the previous
    /// game before starting the coroutine. The loader's progress begins at a random value between
    /// 0.17 and 0.3.
    /// </summary>
    public void SwitchGame(GameUtils.GameType gameType, string gameID)
    {
        currentGameID = gameID;
        gameLoader.SetActive(true);
        if (game != null)
        {
            Destroy(game);
        }
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.17f, 0.3f);
        StartCoroutine(WaitForSceneLoad(gameType));
    }

    /// <summary>
    /// Called by AssetLoader after a bundle loads. If the "Game90" scene is loaded, the received
    /// object is replaced by the first child of any Canvas root in that scene. The object is then
    /// moved under the object named "Canvas", set to fill it, and initialised. AssignInterface must
    /// run before InitGame because InitGame calls through gc.
    /// </summary>
    public void OnDownloadSuccess(GameObject game)
    {
        Debug.Log("OnDownloadSuccess: " + game);
        Scene scene = SceneManager.GetSceneByName("Game90");
        if (scene.isLoaded)
        {
            var rootObjects = scene.GetRootGameObjects();
            foreach (var obj in rootObjects)
            {
                Canvas canvas = obj.GetComponent<Canvas>();
                if (canvas != null)
                {
                    Debug.Log("obj: " + obj.transform.GetChild(0).gameObject.name);

                    if (obj.transform.childCount > 0)
                    {
                        // With several Canvas roots, the last one that has children decides which
                        // object is used.
                        game = obj.transform.GetChild(0).gameObject;
                    }
                }
            }
        }



        this.game = game;
        this.game.transform.SetParent(GameObject.Find("Canvas").transform);
        // Zero offsets stretch the RectTransform to its parent's anchors; unit scale undoes any
        // scale picked up while reparenting.
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().transform.position = new Vector3(0, 0, 0);
        this.game.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        this.game.transform.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        this.game.transform.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        AssignInterface();
        InitGame(currentGameID);
        this.game.SetActive(true);

        // Placed first among its siblings so that UI drawn later in the same Canvas, such as
        // dialogs, renders on top of the game.
        this.game.transform.SetAsFirstSibling();

        gameLoader.SetActive(false);
        frontPanel.SetActive(false);
        SwitchTab(false);

        // Server listeners are added and the spawn request sent only after the game and gc are
        // ready to take the responses.
        Galnevio.GameController.Instance.AddListener();
        Galnevio.GameController.Instance.SendSpawnRequest();
    }

    /// <summary>
    /// Picks gc as the loaded object's component for the current gameType. GameJJ1 and GameJJ2 both
    /// use JJ1.GameJoker. A type without a case leaves gc as it was.
    /// </summary>
    void AssignInterface()
    {
        switch (gameType)
        {
            case GameUtils.GameType.TC1:
            case GameUtils.GameType.TC2:
                gc = new TC1.GameModelTC();
                gc = game.GetComponent<TC1.GameModelTC>();
                break;
            case GameUtils.GameType.GameS2W:
                gc = new STW1.GameSpin();
                gc = game.GetComponent<STW1.GameSpin>();
                break;
            case GameUtils.GameType.GameS2W2:
                gc = new STW2.GameSpin();
                gc = game.GetComponent<STW2.GameSpin>();
                break;
            case GameUtils.GameType.DOUBLE_CHANCE:
                gc = new DC1.GameDC();
                gc = game.GetComponent<DC1.GameDC>();
                break;
            case GameUtils.GameType.GameJJ1:
                gc = new JJ1.GameJoker();
                gc = game.GetComponent<JJ1.GameJoker>();
                break;
            case GameUtils.GameType.GameJJ2:
                gc = new JJ1.GameJoker();
                gc = game.GetComponent<JJ1.GameJoker>();
                break;
            case GameUtils.GameType.GameJJ3:
                gc = new JJ3.GameJoker();
                gc = game.GetComponent<JJ3.GameJoker>();
                break;
            case GameUtils.GameType.Game16C:
                gc = new SC1.GameJoker16C();
                gc = game.GetComponent<SC1.GameJoker16C>();
                break;
            case GameUtils.GameType.Game52C:
                gc = new FC1.Game52C();
                gc = game.GetComponent<FC1.Game52C>();
                break;
            case GameUtils.GameType.RT1:
                gc = new RT1.GameR();
                gc = game.GetComponent<RT1.GameR>();
                break;
            case GameUtils.GameType.ABC1:
                gc = new ABC1.GameAB();
                gc = game.GetComponent<ABC1.GameAB>();
                break;
            case GameUtils.GameType.TFC1:
                gc = new TFC1.GameTFC();
                gc = game.GetComponent<TFC1.GameTFC>();
                break;
            case GameUtils.GameType.HR1:
                gc = new HR1.GameTez();
                gc = game.GetComponent<HR1.GameTez>();
                break;
            case GameUtils.GameType.DC_AB1:
                gc = new AB1.GameAB();
                gc = game.GetComponent<AB1.GameAB>();

                break;
        }
    }



    /// <summary>
    /// Forwards the room or game ID to the loaded game.
    /// </summary>
    void InitGame(string rName)
    {
        gc.Init(rName);
    }

    /// <summary>
    /// Maps the game type to an asset bundle name and a scene name, sets the wheel sound for the
    /// types that have one, then waits for AssetLoader.DownloadAsset. Game16C loads the "jj2"
    /// bundle. A type without a case passes empty names.
    /// </summary>
    IEnumerator WaitForSceneLoad(GameUtils.GameType gameType)
    {
        string sceneName = string.Empty;
        string assetBundleName = string.Empty;

        switch (gameType)
        {
            case GameUtils.GameType.GameS2W:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "stw1";
                sceneName = "GameS2W";
                break;
            case GameUtils.GameType.GameS2W2:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "stw2";
                sceneName = "GameS2W2";
                break;
            case GameUtils.GameType.TC1:
            case GameUtils.GameType.TC2:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "tc1";
                sceneName = "Game90";
                break;
            case GameUtils.GameType.DOUBLE_CHANCE:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "dc1";
                sceneName = "GameDC";
                break;
            case GameUtils.GameType.GameJJ1:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj1";
                sceneName = "GameJJ_PS";
                break;
            case GameUtils.GameType.GameJJ2:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj2";
                sceneName = "GameJJ2";
                break;
            case GameUtils.GameType.GameJJ3:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj3";
                sceneName = "GameJJ3";
                break;
            case GameUtils.GameType.Game16C:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "jj2";
                sceneName = "Game16C";
                break;
            case GameUtils.GameType.Game52C:
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelSpinClipJJ;
                assetBundleName = "fc1";
                sceneName = "Game52C";
                break;
            case GameUtils.GameType.RT1:
                assetBundleName = "rt1";
                sceneName = "GameR";
                Galnevio.GameController.Instance.wheelSpinSound.clip = AudioManager.Instance.wheelR;
                break;
            case GameUtils.GameType.ABC1:
                assetBundleName = "abc1";
                sceneName = "GameABC";
                break;
            case GameUtils.GameType.TFC1:
                assetBundleName = "tfc1";
                sceneName = "GameTFC1";
                break;
            case GameUtils.GameType.HR1:
                assetBundleName = "hr1";
                sceneName = "GameTez";
                break;
            case GameUtils.GameType.DC_AB1:
                assetBundleName = "ab1";
                sceneName = "GameAB";
                break;
        }
        // Set here rather than in SwitchGame, but still before the download, so OnDownloadSuccess
        // sees the new type.
        this.gameType = gameType;
        // Both progress assignments happen in the same frame, so the value that stays is the one
        // between 0.8 and 1.0.
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.3f, 0.8f);
        gameLoader.GetComponent<GenericLoader>().progress = UnityEngine.Random.Range(0.8f, 1.0f);
        yield return StartCoroutine(AssetLoader.Instance.DownloadAsset(assetBundleName, sceneName));
    }

    /// <summary>
    /// Moves game under the unloading scene's Canvas first, which moves it into that scene, so the
    /// game is unloaded together with it. Nothing happens if the scene is not loaded.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        Scene scene = SceneManager.GetSceneByName(sceneName);
        if (scene.isLoaded)
        {
            var rootObjects = scene.GetRootGameObjects();
            foreach (var obj in rootObjects)
            {
                Canvas canvas = obj.GetComponent<Canvas>();
                if (canvas != null)
                {
                    game.transform.SetParent(canvas.transform);
                }
            }
            SceneManager.UnloadSceneAsync(scene);
        }
    }

    /// <summary>
    /// Sets the message before showing the dialog so it never opens with old text.
    /// </summary>
    public void ShowAlertDialog(string message)
    {
        alertDialog.GetComponent<AlertDialog>().SetText(message);
        alertDialog.SetActive(true);
    }

    /// <summary>
    /// Moves the pre-made particle object for section 1, 2 or 3 to the parent's world position and
    /// replays it. Any other index is ignored.
    /// </summary>
    public void PlayWinPS(Transform parent, int index)
    {
        switch (index)
        {
            case 1:
                section1WinPS.SetActive(true);
                section1WinPS.transform.position = parent.transform.position;
                section1WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 2:
                section2WinPS.SetActive(true);
                section2WinPS.transform.position = parent.transform.position;
                section2WinPS.GetComponent<ParticleSystem>().Play();
                break;
            case 3:
                section3WinPS.SetActive(true);
                section3WinPS.transform.position = parent.transform.position;
                section3WinPS.GetComponent<ParticleSystem>().Play();
                break;
        }
    }

    /// <summary>
    /// Hides the popup after 2 seconds through Invoke by method name, so renaming hideMsgPopUp
    /// silently stops the hide. Each call schedules its own hide, so a second message shown within
    /// 2 seconds closes when the first timer fires.
    /// </summary>
    public void ShowMsgPopUp(string data)
    {
        popUpMsg.SetActive(true);
        popUpMsg.transform.GetChild(0).GetComponent<Text>().text = data;
        Invoke("hideMsgPopUp", 2f);
    }

    void hideMsgPopUp()
    {
        popUpMsg.SetActive(false);
    }

    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }
    #endregion

    #region Response Handler from Server
    public void UpdateUserName(string uName)
    {
        header.UpdateUserName(uName);
    }

    /// <summary>
    /// Shows the balance as its plain decimal string, e.g. 1500 becomes "1500".
    /// </summary>
    public void UpdatePlayerBalance(int bal)
    {
        header.UpdateBalance("" + Convert.ToString(bal));
    }

    internal void UpdateAdjustPointsResponse(int aPoint)
    {
        gc.UpdateAdjustPointResponse(aPoint);
    }

    internal void UpdateTransferPointsResponse(int tPoint)
    {
        gc.UpdateTransferPointResponse(tPoint);
    }

    /// <summary>
    /// Updates the header before passing the data on. With less than 5 seconds left the close-game
    /// button is disabled, e.g. 4 disables it and 5 enables it. The bet limits are truncated to int
    /// for the game, so 99.9 becomes 99.
    /// </summary>
    internal void UpdateInitResponse(string uName, int balance, int inplay, string roomID, int gameTime, string rules,
        float singleBetLimit, float doubleBetLimit,
        float tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtils.SpinHistory> spinHistory, bool gameStarted, string spinID, string drawT, bool autoC)
    {
        UpdatePlayerBalance(balance);
        UpdateUserName(uName.ToUpper());
        // A zero or negative balance locks the password key button.
        if (balance <= 0)
        {
            EnablePasswordButton(false);
        }
        if (gameTime < 5)
        {
            header.EnableCloseGameBtn(false);
        }
        else
        {
            header.EnableCloseGameBtn(true);
        }
        // Sets the field and the game's checkbox from the server value before the game gets the
        // same value.
        autoClaim = autoC;
        autoClaimCheckBox.isOn = autoC;
        gc.UpdateInitResponse(balance, inplay, roomID, gameTime, rules, (int)singleBetLimit, (int)doubleBetLimit, (int)tripleBetLimit, powerSpinMode, powerSpinValue, spinHistory, gameStarted, spinID, drawT, autoC);
    }

    internal void UpdateCurrentTimeResponse(int sec)
    {
        gc.UpdateCurrentTimeResponse(sec);
    }

    internal void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
    {
        gc.UpdateRoundTwoResponse(sec, seatBet);
    }

    internal void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, GameUtils.TotalWinAmount TWA, List<GameUtils.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        gc.UpdateLuckyResponse(luckyNumber, hasWin, betAmount, winAmount, TWA, spinHistory, bal, gID, powerSpinM, powerSpinV);
    }

    public void UpdateCheckNetworkResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj)
    {
        gc.UpdateCheckNetworkResponse(cmd, obj);
    }

    public void UpdateBettingResponse(Sfs2X.Entities.Data.ISFSObject dt, int bal, int betInplay)
    {
        gc.UpdateBettingResponse(dt, bal, betInplay);
    }

    internal void UpdateDoubleResponse(int bal, int betInplay, Sfs2X.Entities.Data.ISFSArray seatsChipsDoubeArr)
    {
        gc.UpdateDoubleResponse(bal, betInplay, seatsChipsDoubeArr);
    }

    public void UpdateClearResponse(int bal, int betInplay)
    {
        gc.UpdateClearResponse(bal, betInplay);
    }

    /// <summary>
    /// Safe to call when no game is loaded, unlike most forwarding methods.
    /// </summary>
    internal void StopGame()
    {
        if (gc != null)
        {
            gc.StopGame();
        }
    }

    internal void ClearGame()
    {
        if (gc != null)
        {
            gc.ClearGame();
        }
    }

    /// <summary>
    /// Handles a lost or stopped server session by clearing and stopping the game, returning to
    /// login with the front and retry panels shown, and opening an alert with its button enabled.
    /// The game gets its own stop notice last, if one is loaded.
    /// </summary>
    public void UpdateStopResponse()
    {
        ClearGame();
        StopGame();
        lobby.GetComponent<LobbyCS>().showBanner = true;
        EnableHeader(false);
        ResetLoginAndLobby(true, false);
        frontPanel.SetActive(true);
        retryConPanel.SetActive(true);
        alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
        alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
        alertDialog.SetActive(true);
        if (gc != null)
        {
            gc.UpdateStopResponse();
        }
    }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
        gc.UpdateBonusResponse(powerMode, powerValue);
    }

    /// <summary>
    /// Re-enables the close-game button before the game processes the reset.
    /// </summary>
    public void UpdateResetResponse(GameUtils.ResetData rData)
    {
        header.EnableCloseGameBtn(true);
        gc.UpdateResetResponse(rData);
    }


    public void UpdateHistoryResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj)
    {
    }

    public void UpdateBetSavedResponse(GameHistory tickData, int balance, string ticketID, string nextSpinHis)
    {
        gc.UpdateBetSavedResponse(tickData, balance, ticketID, nextSpinHis);
    }

    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        gc.UpdateClaimTicketResponse(ticketID, bal);
    }

    /// <summary>
    /// The stored flag follows the server's answer, not the value that was requested.
    /// </summary>
    public void UpdateAutoClaimResponse(bool autoC)
    {
        autoClaim = autoC;
        gc.UpdateAutoClaimResponse(autoC);
    }

    internal void UpdateClrMbResponse(Sfs2X.Entities.Data.ISFSArray undobets, int bal, int betInplay)
    {
    }

    public void UpdateClaimTodayTicketResponse(int bal)
    {
        gc.UpdateClaimTodayTicketResponse(bal);
    }

    public void UpdateNotClaimedResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj)
    {
        gc.UpdateNotClaimedResponse(cmd, obj);
    }

    public void UpdateDeleteResponse(string tid, int balance)
    {
        gc.UpdateDeleteResponse(tid, balance);
    }

    public void UpdateRebetResponse(Sfs2X.Entities.Data.ISFSArray seatsChipsArr, float bal, int betInplay)
    {
    }

    public void UpdateClrSbResponse(float bal, string seatNo, int lastBet, int betInplay)
    {
    }

    public void UpdateBetArrResponse(Sfs2X.Entities.Data.ISFSArray bets, int betInplay, float bal)
    {
    }

    public void UpdateRandomBetResponse(Sfs2X.Entities.Data.ISFSArray betsArray, float bal, int betInplay)
    {
    }

    public void UpdatePaySlipResponse(string cmd, Sfs2X.Entities.Data.SFSObject obj)
    {
    }

    /// <summary>
    /// The three handlers below skip the call when no game is loaded.
    /// </summary>
    public void UpdateBetResponse(int bal, int betInplay)
    {
        if (gc != null)
        {
            gc.UpdateBetResponse(bal, betInplay);
        }
    }

    public void UpdateBetErrorResponse()
    {
        if (gc != null)
        {
            gc.UpdateBetErrorResponse();
        }
    }

    public void UpdateBetNotSavedResponse(int bal)
    {
        if (gc != null)
        {
            gc.UpdateBetNotSavedResponse(bal);
        }
    }

    /// <summary>
    /// The session keep-alive request is sent even when no game is loaded.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        if (gc != null)
        {
            gc.UpdateStopBettingResponse();
        }
        Galnevio.SFSConnect.Instance.SendNeverExpireSessionRequest();
    }

    /// <summary>
    /// The request helpers below need a loaded game, since they call gc directly.
    /// </summary>
    internal void SendBetRequest(string betName, Action<Exception> onError)
    {
        gc.SendBetRequest(betName, onError);
    }

    internal void SendClearSingleBetRequest(int lastBet, string seat, bool group)
    {
        gc.SendClearSingleBetRequest(lastBet, seat, group);
    }

    internal void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
    {
        gc.SendBetArrayRequest(section, row, tab, name, onError);
    }

    internal void SendUndoGroupBetRequest(Sfs2X.Entities.Data.ISFSArray betArray)
    {
        gc.SendUndoGroupBetRequest(betArray);
    }

    internal void UpdateGameTimer(int seconds)
    {
        gc.UpdateGameTimer(seconds);
    }

    internal void SendGroupBetRequest(string seat, string groupName, Action<Exception> onError)
    {
        gc.SendGroupBetRequest(seat, groupName, onError);
    }

    internal void UpdateStatusMsg(string msg)
    {
        gc.UpdateStatusMsg(msg);
    }
    #endregion

    /// <summary>
    /// Null or empty IDs are ignored. If the text is not a valid long, TryParse sets ticketLong to
    /// 0 and a delete for ticket 0 is sent.
    /// </summary>
    public void DeleteTicket(string selectedTicket)
    {
        if (!string.IsNullOrEmpty(selectedTicket))
        {
            Sfs2X.Entities.Data.SFSObject request = new Sfs2X.Entities.Data.SFSObject();
            long.TryParse(selectedTicket, out ticketLong);
            Debug.Log(selectedTicket);
            request.PutLong("ticket_id", ticketLong);
            request.PutUtfString("cmd", "delete");
            Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", request);
        }
    }
    /// <summary>
    /// Default only; LoadGameDetails replaces it from PlayerPrefs during Init.
    /// </summary>
    public bool printTicket = true;
    /// <summary>
    /// Holds the last ID parsed by DeleteTicket and is used only there.
    /// </summary>
    long ticketLong;

}
