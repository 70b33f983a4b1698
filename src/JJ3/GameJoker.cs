/*
 * Drives one betting screen in a Unity game where a player stakes chips on two-digit seats and on
 * groups of seats before a timed draw. A server-response handler (the Update…Response methods) and
 * local UI handlers (the Send…Request methods) both read and write the shared seatBetDict,
 * groupBetDict, balance and inPlay values. Local bet handlers validate first, then move chips from
 * balance to inPlay and redraw seat chips. The StartCountdown coroutine ticks gameTime down and
 * closes betting at five seconds. UpdateLuckyResponse then waits for the timer, spins the wheels,
 * highlights the result and reopens betting through EnableBettingState.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;
using System;

namespace JJ3
{
/// <summary>
/// Implements the GameUtils.GameCentre contract, so the network layer can drive it through the
/// Update…Response callbacks. The UI buttons call the public Send… and …Pressed methods. Init must
/// run before any of them, because it creates the four bet dictionaries every other method
/// dereferences.
/// </summary>
public class GameJoker : MonoBehaviour, GameUtils.GameCentre
{
	/// <summary>
	/// Round phase. COUNTDOWN is the only state in which the Send… bet methods do anything.
	/// STOP_BETTING and STOP_COUNTDOWN block them.
	/// </summary>
	private GameUtils.GameState gameState;
	/// <summary>
	/// Init always sets this to PRINT. The NORMAL branches in switch statements below only run if
	/// something else assigns it.
	/// </summary>
	private GameUtils.GameDeviceType deviceType;
    /// <summary>
    /// SESSION while betting is open and SPINNING after a lucky-number response.
    /// UpdateResetResponse uses it to decide whether a reset can be applied now or must wait until
    /// the spin finishes.
    /// </summary>
    private GameUtils.GameSpinState gameSpinState;

	/// <summary>
	/// Marker text inserted into the middle of room and game ids before they are shown, by
	/// UpdateRoomID and LoadData.
	/// </summary>
	public string gameIDMark;
	/// <summary>
	/// Full length of a round in seconds. Passed to the timer image with the seconds left, so the
	/// image can show the fraction remaining.
	/// </summary>
	public int totalGameTime;
	public string gameName;
	public string gameID;

	public GameObject betSlotInfoLayer;
	public Button clearBtn;
	public Button rebetBtn;
	public Button infoBtn;
	public Button doubleUpBtn;
	public Button betButton;
	public Button closeBtn;
	public Button closeTabBtn;
	public Sprite BtnEnabled;

	public GameObject wheel;
	public GameObject highlight;
	private Animator infoAnimator;

	public Text txtInPlay;
	public Text winTxt;
	public Text winNameTxt;
	public Text txtTimer;
	public Text txtMsg;
	public Text WintxtMsg;
	public Text txtRoomID;
	public Text drawTime;
	public Image ButtonBlocker;
	public GameObject minBetPopUp;

	public Transform Result;
	public GameObject scoreCadAnim;
	public Transform[] gamePlayHis;
	public Sprite[] CardSuiteI, CardValueI;
	public Sprite normalSprite, betSprite, winSprite, betGlowSprite;
	public Sprite normalPlayWinBG, wonPlayWinBG;
	public Image playWinWI;

	/// <summary>
	/// Balance shows the value formatted by UpdateBalanceTxt. UserName is filled once in Start from
	/// the shared game controller.
	/// </summary>
	public Text Balance, UserName;
	public Transform chipHighlight;
	/// <summary>
	/// Chip selector buttons. Init takes the first one's chips value as the starting curChip and
	/// copies each one's sprite into chipSprite, index for index.
	/// </summary>
	public HoverButton[] selectedChip;
	/// <summary>
	/// Quick random-bet buttons. Init pairs each one, by position, with an entry of
	/// sec2RandBetChips, so this array must not be longer than that one.
	/// </summary>
	public Button[] secLeftRandom;
	public Sprite randSpritesDisabled;
	public GameObject chipVPrefab;

	/// <summary>
	/// Each child of these three containers gets a value-chip prefab instance in Init. Row and
	/// column children must carry GroupButtonJJ, and children of betButtonContainer must carry
	/// ButtonJJ.
	/// </summary>
	public Transform rowButtonPanel;
	public Transform columnButtonPanel;
	public Transform betButtonContainer;

	[HideInInspector]
	public GameObject spinWheelCtrl0, spinWheelCtrl1;
	[HideInInspector]
	public SpinWheelnew spinScriptCS0, spinScriptCS1;

	public InfoPanel infoPanel;
	public GameObject betChipPrefab;
	public Text currentDate;
	public GameObject winDialog;
	public Text gameVersion;
    public Button muteButton;
	public Sprite muteOff, muteOn;
	public GameObject loadingPanel;
	public GameObject balanceAnim;
	public Image ButtonBlocker2;

	/// <summary>
	/// Reset data held back while a spin is running. WaitForGameOver applies it through
	/// PopulateResetData once the spin has been started.
	/// </summary>
	private GameUtils.ResetData resetData;



	/// <summary>
	/// Per-seat limits that SendRandomBetRequest checks by key length: one-character keys use
	/// singleBetLimit, two-character keys doubleBetLimit, three-character keys tripleBetLimit.
	/// Manual bets use the fixed 10000 cap in ValidateSingleBet instead.
	/// </summary>
	public int singleBetLimit;
	public int doubleBetLimit;
	public int tripleBetLimit;
	/// <summary>
	/// Guards the decrement in UpdateGameTimer. Other writers of gameTime, such as
	/// UpdateCurrentTimeResponse, do not take this lock.
	/// </summary>
	private readonly object lock_ = new object();
	/// <summary>
	/// True from the init response until the first lucky-number response. While set,
	/// UpdateResetResponse reopens betting straight away.
	/// </summary>
	private bool firstGame = false;
	/// <summary>
	/// Set by UpdateBetResponse when the server reports chips in play. Read at three seconds left
	/// by the countdown, only on NORMAL devices.
	/// </summary>
	private bool betSaved = false;

	/// <summary>
	/// Handles to the running countdown and post-spin coroutines, kept so a new round can stop the
	/// old coroutine before starting another.
	/// </summary>
	private IEnumerator countdownTimerCo;
	private IEnumerator waitForGame;

    public InputField ticketIDF;
    public Button claimBtn;
    public Toggle autoClaimToggle;
    public Toggle printT;

    // @GAME SPECIFIC
    public Sprite rules;
    /// <summary>
    /// Seat keys eligible for random bets, grouped by section. Sections 1 and 4 are filled by
    /// InitSec1BetSlots and InitSec4BetSlots. GenRandomBet reads section 3 in blocks of 100
    /// starting at tripleBetTabIndex * 100.
    /// </summary>
    public List<string> section1Slots = new List<string>();
    public List<string> section2Slots = new List<string>();
    public List<string> section3Slots = new List<string>();
    public List<string> section4Slots = new List<string>();
    public List<string> section5Slots = new List<string>();
    public List<string> section6Slots = new List<string>();
    /// <summary>
    /// Spin history keyed by display slot, 0 being the first entry of the server list.
    /// ShowSpinHistory draws slot n into gamePlayHis[n].
    /// </summary>
    private Dictionary<int, GameUtils.SpinHistory> spinHistoryDict = new Dictionary<int, GameUtils.SpinHistory>();
    /// <summary>
    /// Number of random seats each quick random button picks. Init binds them to section 4, which
    /// has 12 slots, so even 10 picks stay within it.
    /// </summary>
    private int[] sec2RandBetChips = { 4, 6, 8, 10 };

    public int gameTime { get; set; }
    public int gameTimeR
    {
        get
        {
            return this.gameTime;
        }
        set
        {
            this.gameTime = value;
        }
    }

    public string gameNameR
    {
        get
        {
            return this.gameName;
        }
    }

    /// <summary>
    /// Reads and writes the balance held on the shared game controller singleton, so every
    /// assignment here is seen by other screens that read the same field. The on-screen text
    /// changes only when UpdateBalance is called.
    /// </summary>
    public int balance
    {
        get
        {
            return Galnevio.GameController.Instance.balance;
        }

        set
        {
            Galnevio.GameController.Instance.balance = value;
        }
    }

    /// <summary>
    /// Chips staked this round: seatBetDict per single seat key, groupBetDict per group key. Keys
    /// are scene object names, because UpdateChipsOnSeat and OnUndo find the seat object by the
    /// same string.
    /// </summary>
    public Dictionary<string, int> seatBetDict { get; set; }
    public Dictionary<string, int> groupBetDict { get; set; }

    /// <summary>
    /// Snapshot of the last bets sent, used by Repeat. SendAllBetRequest and the reset handlers
    /// copy the current bets into it.
    /// </summary>
    public Dictionary<string, int> previousBet { get; set; }
    public Dictionary<string, int> previousGroupBet { get; set; }

    [HideInInspector]
    public int curChip { get; set; }
    /// <summary>
    /// Chips committed this round but not yet sent. Local bet methods add to it as they subtract
    /// from balance, and clear or refund paths move it back.
    /// </summary>
    public int inPlay { get; set; }


    /// <summary>
    /// Returns the result card holder's transform, or null when the Result field is unassigned.
    /// </summary>
    public Transform GetResult()
    {
        Transform transform = null;
        if (Result)
        {
            transform = Result.transform;
        }
        return transform;
    }
    public Sprite[] chipSprite { get; set; }


    /// <summary>
    /// Win totals for the last spin. HighlightWonNumber resets them and sets only totalBetWinChips,
    /// which ShowWinDialog reads.
    /// </summary>
    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }
    /// <summary>
    /// Selects which block of 100 entries in section3Slots a section-3 random bet draws from. For
    /// example, 2 uses entries 200 to 299.
    /// </summary>
    public int tripleBetTabIndex { get; set; }


    public bool powerSpinMode { get; set; }
    public int powerSpinValue { get; set; }

    public Toggle autoClaimTog { get { return autoClaimToggle; } }

    /// <summary>
    /// Sends the typed ticket id for claiming. Blank input does nothing. The claim button clears
    /// the field through a second listener added after this one, so the text is read before it is
    /// wiped.
    /// </summary>
    public void Claim()
    {
        string s = ticketIDF.text;
        if (!string.IsNullOrEmpty(s))
        {
            UIManager.Instance.ClaimTicket(s);
        }
    }

    public void AutoClaimToggle()
    {
        UIManager.Instance.AutoClaim();
    }

    /// <summary>
    /// Flips the print setting on the UI manager and persists it. When reached from the toggle's
    /// own listener, isOn already holds the new value, so writing that same value back raises no
    /// second change event.
    /// </summary>
    public void PrintToggle()
    {
        if (UIManager.Instance.printTicket == true)
        {
            printT.isOn = false;
            UIManager.Instance.printTicket = false;
        }
        else
        {
            printT.isOn = true;
            UIManager.Instance.printTicket = true;
        }
        UIManager.Instance.SavePrintToggleData();
    }

    private void UpdateGameVersion()
    {
        gameVersion.text = "V " + Application.version;
    }

    /// <summary>
    /// Clears the win amount line, keeps the version label hidden while still filling its text, and
    /// shows the user name taken from the shared controller.
    /// </summary>
    private void Start()
    {
        UpdateStatusWinAmount(string.Empty);
        gameVersion.gameObject.SetActive(false);
        UpdateGameVersion();
        SetUserNameTxt();
    }

    /// <summary>
    /// Keyboard mode only. If focus is not on an input field (or nothing is focused), the bet
    /// buttons' input fields are switched off. Arrow and shortcut keys are handled only when
    /// something is focused and betting is open. The date and clock text refreshes every frame in
    /// both modes.
    /// </summary>
    private void Update()
    {
        if (UIManager.Instance.inputType == InputType.Keyboard)
        {

            if (EventSystem.current.currentSelectedGameObject != null)
            {
                if (EventSystem.current.currentSelectedGameObject.gameObject.GetComponent<InputField>() == null)
                {
                    DisableInputFields();
                }

                if (gameState == GameUtils.GameState.COUNTDOWN)
                {
                    UpdateKeyMapping();
                }
            }
            else
            {
                DisableInputFields();
            }

        }
        currentDate.text = DateTime.Now.ToString("dd-MM-yyyy") + "       " + DateTime.Now.ToString("hh:mm:ss tt");
    }

    /// <summary>
    /// Builds 24 two-digit keys "00"–"03", "10"–"13" and so on up to "50"–"53". "D2" pads single
    /// digits, so 3 becomes "03" to match the seat object names.
    /// </summary>
    private void InitSec1BetSlots()
    {
        for (int i = 0; i < 4; i++)
        {
            section1Slots.Add(i.ToString("D2"));
        }
        for (int i = 10; i < 14; i++)
        {
            section1Slots.Add(i.ToString("D2"));
        }
        for (int i = 20; i < 24; i++)
        {
            section1Slots.Add(i.ToString("D2"));
        }
        for (int i = 30; i < 34; i++)
        {
            section1Slots.Add(i.ToString("D2"));
        }
        for (int i = 40; i < 44; i++)
        {
            section1Slots.Add(i.ToString("D2"));
        }
        for (int i = 50; i < 54; i++)
        {
            section1Slots.Add(i.ToString("D2"));
        }
    }

    /// <summary>
    /// Builds 12 keys: "00"–"03", "10"–"13" and "20"–"23". These are the seats drawn from by the
    /// quick random buttons bound in Init.
    /// </summary>
    private void InitSec4BetSlots()
    {
        for (int i = 0; i < 4; i++)
        {
            section4Slots.Add(i.ToString("D2"));
        }
        for (int i = 10; i < 14; i++)
        {
            section4Slots.Add(i.ToString("D2"));
        }
        for (int i = 20; i < 24; i++)
        {
            section4Slots.Add(i.ToString("D2"));
        }
    }

    private void UpdateKeyMapping()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Selectable s = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
            if (s != null && s.GetComponent<ButtonJJ>())
            {
                s.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Selectable s = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();
            if (s != null && s.GetComponent<ButtonJJ>())
            {
                s.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Selectable s = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            if (s != null && s.GetComponent<ButtonJJ>())
            {
                s.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Selectable s = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            if (s != null && s.GetComponent<ButtonJJ>())
            {
                s.GetComponent<ButtonJJ>().numberSelection();
            }
        }
        else if (Input.GetKeyUp(KeyCode.C))
        {
            ClearBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            DoubleBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.R))
        {
            RepeatBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.I))
        {
            InfoBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Return))
        {
            BetBtnPressed();
        }
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.gameObject.SetActive(false);
            }
            else
            {
                Quit();
            }
        }
    }

    public void Quit()
    {
        Debug.Log("Quit");
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    /// <summary>
    /// Switches off the input field on every registered bet button. Update calls it whenever focus
    /// is not in an input field.
    /// </summary>
    public void DisableInputFields()
    {
        foreach (ButtonJJ b in GameJoker.betButtons)
        {
            b.DisableInputField();
        }
    }

    /// <summary>
    /// Static registries, shared by every instance and not cleared here. The loops in
    /// DisableInputFields, EnablePlay, ClrAction and DisablePlay act on whatever buttons have been
    /// added to them.
    /// </summary>
    public static List<ButtonJJ> betButtons = new List<ButtonJJ>();
    public static List<GroupButtonJJ> grpBetButtons = new List<GroupButtonJJ>();

    public static List<ButtonJJ> clearbtnJJ = new List<ButtonJJ>();
    public static List<GroupButtonJJ> clearbtnCJJ = new List<GroupButtonJJ>();

    /// <summary>
    /// Wires listeners, resets bet state and builds the value-chip overlays. It must run before any
    /// response arrives. Clear, repeat, double, info, bet and the two close buttons get AddListener
    /// without a prior RemoveAllListeners, so each further call to Init adds one more handler to
    /// them.
    /// </summary>
    public void Init(string gId)
    {
        // The toggle is set before its listener is attached, so loading the saved value does not
        // fire AutoClaimToggle.
        autoClaimToggle.isOn = UIManager.Instance.autoClaim;
        autoClaimToggle.onValueChanged.RemoveAllListeners();
        autoClaimToggle.onValueChanged.AddListener((bool changed) => { AutoClaimToggle(); });
        if (UIManager.Instance.printTicket)
        {
            printT.isOn = true;
        }
        else
        {
            printT.isOn = false;
        }

        printT.onValueChanged.AddListener((bool changed) => { PrintToggle(); });

        // Clearing first leaves the claim button with exactly these two listeners. They run in the
        // order added: Claim reads the ticket field, then the field is emptied.
        claimBtn.onClick.RemoveAllListeners();

        claimBtn.onClick.AddListener(() => { Claim(); });
        claimBtn.onClick.AddListener(() => { ticketIDF.text = string.Empty; });

        gameSpinState = GameUtils.GameSpinState.SESSION;
        this.gameID = gId;
        // The device type is fixed to PRINT here, which shows the bet button and makes
        // SwitchDoubleBtn swap double and repeat.
        deviceType = GameUtils.GameDeviceType.PRINT;

        loadingPanel.SetActive(true);
        balanceAnim.SetActive(false);

        switch (deviceType)
        {
            case GameUtils.GameDeviceType.PRINT:
                betButton.gameObject.SetActive(true);
                break;

            case GameUtils.GameDeviceType.NORMAL:
                betButton.gameObject.SetActive(false);
                break;
        }

        // Fresh dictionaries each Init. Later handlers assume they are not null.
        seatBetDict = new Dictionary<string, int>();
        groupBetDict = new Dictionary<string, int>();
        previousBet = new Dictionary<string, int>();
        previousGroupBet = new Dictionary<string, int>();

        minBetPopUp.SetActive(false);
        infoPanel.gameObject.SetActive(false);

        clearBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.UNDO);
            ClearBtnPressed();
        });

        rebetBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RepeatBtnPressed();
        });

        doubleUpBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            DoubleBtnPressed();
        });

        infoBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            InfoBtnPressed();
        });

        betButton.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            BetBtnPressed();
        });

        closeBtn.onClick.AddListener(() =>
        {
            Quit();
        });

        closeTabBtn.onClick.AddListener(() =>
        {
            Quit();
        });

        // Both init methods append to the public slot lists, so these lists grow if Init is called
        // again.
        InitSec1BetSlots();
        InitSec4BetSlots();

        // All play buttons start disabled. Bet handlers and EnableBettingState turn them back on
        // as bets exist.
        EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
        EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
        EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
        EnablePlayButton(GameUtils.ButtonType.BET, false);

        ResetHighlight();
        highlight.SetActive(false);
        infoAnimator = infoBtn.GetComponent<Animator>();
        // The first chip button is the default chip. Reset restores the same value after a clear.
        curChip = selectedChip[0].chips;
        selectedChip[0].SelectChip(curChip);

        // Binds each quick random button to RandBet on section 4 with its pick count: button 0
        // picks 4 seats, button 1 picks 6, and so on.
        initRandomBetUI(secLeftRandom, sec2RandBetChips, 4);

        chipSprite = new Sprite[selectedChip.Length];
        for (int i = 0; i < selectedChip.Length; i++)
        {
            chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
        }

        // The child names must match the wheel prefab exactly, or Find returns null and the
        // following GetComponent throws.
        spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
        spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
        spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
        spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));
        
        // Each row header gets a hidden value chip with empty amount text and a "Play" label. The
        // offset places it relative to the header. UpdateChipsOnSeat later drives it through the
        // button's valueChipG.
        for (int i = 0; i < rowButtonPanel.childCount; i++)
        {
            GameObject g = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
            g.transform.localPosition = new Vector3(28f, -10f);
            rowButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = g;
            g.GetComponent<Image>().enabled = false;
            g.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            g.transform.GetChild(1).GetComponent<Text>().text = "Play";
        }
        for (int i = 0; i < columnButtonPanel.childCount; i++)
        {
            GameObject g = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
            columnButtonPanel.GetChild(i).GetComponent<GroupButtonJJ>().valueChipG = g;
            g.transform.localPosition = new Vector3(25f, -10f);
            g.GetComponent<Image>().enabled = false;
            g.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            g.transform.GetChild(1).GetComponent<Text>().text = "Play";
        }

        // Single-seat buttons get their value chip at a different offset, and their input fields
        // start disabled.
        for (int i = 0; i < betButtonContainer.childCount; i++)
        {
            GameObject g = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
            g.transform.localPosition = new Vector3(-4f, -24f);
            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().valueChipG = g;
            betButtonContainer.GetChild(i).GetComponent<ButtonJJ>().DisableInputField();
            g.GetComponent<Image>().enabled = false;
            g.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            g.transform.GetChild(1).GetComponent<Text>().text = "Play";
        }

        EnableWinLabel(true);
        SwitchDoubleBtn(true);
        DisableInputFields();
    }

    public void ResetHighlight()
    {
        highlight.GetComponent<HighLightJJ>().Reset();
    }

    public void EnableMinBetPopup(bool enable)
    {
        minBetPopUp.SetActive(enable);
    }

    /// <summary>
    /// Shows a two-digit result as two card images: the first digit indexes CardValueI and the
    /// second indexes CardSuiteI, so "47" shows CardValueI[4] and CardSuiteI[7]. An empty string
    /// hides both images.
    /// </summary>
    public void UpdateResult(string number)
    {
        if (number != string.Empty)
        {
            Result.GetChild(0).GetComponent<Image>().enabled = true;
            Result.GetChild(1).GetComponent<Image>().enabled = true;
            int number1 = int.Parse(number.Substring(0, 1));
            int number2 = int.Parse(number.Substring(1, 1));
            Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[number1];
            Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[number2];
        }
        else
        {
            Result.GetChild(0).GetComponent<Image>().enabled = false;
            Result.GetChild(1).GetComponent<Image>().enabled = false;
        }
    }

    // RANDOM BET CODE
    private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
    {
        // Copies the chip count into a fresh local each iteration, because the lambda would
        // otherwise capture the shared loop variable i and read its final value when clicked.
        for (int i = 0; i < randButtons.Length; i++)
        {
            int randomChip = secRandBetChips[i];
            randButtons[i].onClick.AddListener(() => RandBet(section, randomChip));
        }
    }

    // @GEN BET
    public void ClearGroupButtonValue()
    {
        // Finds group buttons by scanning the scene rather than the static grpBetButtons list, so
        // only active GroupButtonJJ objects are cleared.
        GroupButtonJJ[] grp = GameObject.FindObjectsOfType<GroupButtonJJ>();
        foreach (GroupButtonJJ g in grp)
        {
            g.ClearV();
        }
    }

    public void UpdateTotalBalanceGroup()
    {
        GroupButtonJJ[] grp = GameObject.FindObjectsOfType<GroupButtonJJ>();
        foreach (GroupButtonJJ g in grp)
        {
            g.UpdateTotalAmount();
        }
    }

    // @GEN BET
    public void UpdateBalanceTxt(string data)
    {
        // Parses before displaying, so a non-numeric string throws FormatException. UpdateBalance
        // passes an int turned into text, which always parses.
        Balance.text = int.Parse(data).ToString();
    }

    public void SetUserNameTxt()
    {
        UserName.text = Galnevio.GameController.Instance.userName;
    }
    /// <summary>
    /// Refreshes both this screen's balance label and the UI manager's player balance. It does not
    /// change the stored balance.
    /// </summary>
    public void UpdateBalance(int bal)
    {
        UpdateBalanceTxt(bal + "");
        UIManager.Instance.UpdatePlayerBalance(bal);
    }

    /// <summary>
    /// Runs a quick random bet. A FULL result shows nothing more. PARTIAL or NONE shows the
    /// not-enough-points status and alert text. Exceptions from GenRandomBet reach OnError, which
    /// may then set its own message.
    /// </summary>
    public void RandBet(int section, int randomChip)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        GameUtils.RandomBet isBetDone = GenRandomBet(section, randomChip, OnError);

        bool showWarn = false;
        bool showPartialWarn = false;
        switch (isBetDone)
        {
            case GameUtils.RandomBet.FULL:
                showWarn = true;
                break;
            case GameUtils.RandomBet.PARTIAL:
                showWarn = true;
                showPartialWarn = true;
                break;
            case GameUtils.RandomBet.NONE:
                showWarn = false;
                break;
        }
        if (!showWarn || showPartialWarn)
        {
            Debug.Log("show warning");
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    /// <summary>
    /// Maps a bet exception to a message: MaxLimitReachedException shows the max-limit text, and
    /// any other exception, including NotEnoughCoinsException, shows the not-enough-points text.
    /// </summary>
    public void OnError(System.Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
        }
        else
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
        }
    }

    public void OnClearLeftRandom()
    {
        int count = 0;
        foreach (Button b in secLeftRandom)
        {
            b.GetComponent<Image>().sprite = randSpritesDisabled;
            count++;
        }
    }

    /// <summary>
    /// Seats are found by scene object name, so this returns null when no active object has that
    /// name.
    /// </summary>
    public GameObject GetSeatBySeatNo(string seatNo)
    {
        return GameObject.Find(seatNo);
    }

    /// <summary>
    /// Called from Highlight about eight seconds after the spin starts. The two digits name the
    /// seat object, so "47" animates child 1 of object "47". A win blinks the message, turns the
    /// win panel green, plays the win sound and, for a bonus multiplier above 1 with player bonus
    /// on, opens the win dialog after four seconds. Betting reopens one second later in every case.
    /// </summary>
    public void HighlightWonNumber(string number, int totalWin)
    {
        Debug.Log(totalWin + " totalWin amount");
        singleBetWinChips = 0;
        totalBetWinChips = 0;

        string part1 = number.Substring(0, 1);
        string part2 = number.Substring(1, 1);
        print("Single " + part1 + " double " + part2);
        GameObject goDouble = GameObject.Find(part1 + part2);
        goDouble.transform.GetChild(1).GetComponent<SpriteChangeJJ>().PlayAnimation();

        totalBetWinChips = totalWin;

        if (totalBetWinChips > 0)
        {
            UpdateStatusMsg(Constants.YOU_WIN);
            StartCoroutine(EnableWinMsgUpdate(totalWin));
            SwitchSpritePlayWin(true);
            AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
            balanceAnim.SetActive(true);

            if (powerSpinValue > 1 && Galnevio.GameController.Instance.playerBonus)
            {
                StartCoroutine(winHighLight(totalWin, number));
            }

        }
        else
        {
            UpdateStatusMsg(Constants.TRY_AGAIN);
            winTxt.text = "0.00";
        }

        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        EnablePlayButton(GameUtils.ButtonType.INFO, true);
        Invoke("EnableBettingState", 1.0f);
    }

    /// <summary>
    /// Alternates "you win" and the amount three times, one second each, so the message runs six
    /// seconds and ends with both lines empty.
    /// </summary>
    private IEnumerator EnableWinMsgUpdate(int totalWin)
    {
        UpdateStatusWinAmount(string.Empty);
        UpdateStatusMsg(Constants.YOU_WIN);
        yield return new WaitForSeconds(1f);
        UpdateStatusMsg(string.Empty);
        UpdateStatusWinAmount(totalWin.ToString());
        yield return new WaitForSeconds(1f);

        UpdateStatusWinAmount(string.Empty);
        UpdateStatusMsg(Constants.YOU_WIN);
        yield return new WaitForSeconds(1f);
        UpdateStatusMsg(string.Empty);
        UpdateStatusWinAmount(totalWin.ToString());
        yield return new WaitForSeconds(1f);

        UpdateStatusWinAmount(string.Empty);
        UpdateStatusMsg(Constants.YOU_WIN);
        yield return new WaitForSeconds(1f);
        UpdateStatusMsg(string.Empty);
        UpdateStatusWinAmount(totalWin.ToString());
        yield return new WaitForSeconds(1f);
        UpdateStatusMsg(string.Empty);
        UpdateStatusWinAmount(string.Empty);
    }

    /// <summary>
    /// On PRINT devices double and repeat share a position: true shows double and hides repeat,
    /// false does the reverse. NORMAL devices leave both as they are.
    /// </summary>
    public void SwitchDoubleBtn(bool switchs)
    {
        switch (deviceType)
        {
            case GameUtils.GameDeviceType.NORMAL:
                break;

            case GameUtils.GameDeviceType.PRINT:
                if (switchs)
                {
                    doubleUpBtn.gameObject.SetActive(true);
                    rebetBtn.gameObject.SetActive(false);
                }
                else
                {
                    doubleUpBtn.gameObject.SetActive(false);
                    rebetBtn.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// True turns the win panel and both labels green and shows the amount. False only turns the
    /// labels black and leaves the background sprite and visibility as they were.
    /// </summary>
    public void SwitchSpritePlayWin(bool b)
    {
        if (b)
        {
            playWinWI.sprite = wonPlayWinBG;
            winTxt.color = Color.green;
            winTxt.gameObject.SetActive(true);
            winNameTxt.color = Color.green;
        }
        else
        {
            winTxt.color = Color.black;
            winNameTxt.color = Color.black;
        }
    }

    /// <summary>
    /// Waits four seconds and checks the multiplier again, so a value changed by a newer response
    /// in the meantime can cancel the dialog.
    /// </summary>
    private IEnumerator winHighLight(int totalWin, string number)
    {
        yield return new WaitForSeconds(4);
        if (powerSpinValue > 1)
        {
            ShowWinDialog();
        }
    }

    /// <summary>
    /// The dialog shows totalBetWinChips, so HighlightWonNumber must set it first. CloseWinDialog
    /// is invoked three seconds later.
    /// </summary>
    public void ShowWinDialog()
    {
        winDialog.GetComponent<Windialog2X>().SetWinData(totalBetWinChips.ToString(), powerSpinValue);
        winDialog.GetComponent<Windialog2X>().EnableDialog(true);

        Invoke("CloseWinDialog", 3);
    }

    public void CloseWinDialog()
    {
    }

    /// <summary>
    /// The bet button is the only one that also changes sprite, and only when enabled. Disabling it
    /// leaves the enabled sprite in place.
    /// </summary>
    public void EnablePlayButton(GameUtils.ButtonType bttonType, bool enable)
    {
        switch (bttonType)
        {
            case GameUtils.ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;

            case GameUtils.ButtonType.DOUBLE:
                doubleUpBtn.interactable = enable;
                break;

            case GameUtils.ButtonType.INFO:
                infoBtn.interactable = enable;
                break;

            case GameUtils.ButtonType.REPEAT:
                rebetBtn.interactable = enable;
                break;
            case GameUtils.ButtonType.BET:
                if (enable)
                {
                    betButton.GetComponent<Image>().sprite = BtnEnabled;
                }
                betButton.interactable = enable;
                break;
        }
    }

    public void EnableWinLabel(bool enable)
    {
        winTxt.gameObject.SetActive(enable);
    }

    public void EnableScoreAnim()
    {
        scoreCadAnim.SetActive(true);
    }

    /// <summary>
    /// Fills history slot index from a two-digit lucky number: digit one picks the value card,
    /// digit two the suit. Child 3 gets the draw time. Child 2 shows the multiplier sprite at bonus
    /// - 1 only when bonus is above 1 and player bonus is on, so bonus 3 uses powerValSprite[2].
    /// Strings not exactly two characters long are ignored, and index must be below
    /// gamePlayHis.Length.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string time = "")
    {
        if (data.Length == 2)
        {
            int cardNo1 = int.Parse(data.Substring(0, 1));
            int cardNo2 = int.Parse(data.Substring(1, 1));
            
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].GetChild(0).GetComponent<Image>().sprite = CardValueI[cardNo1];
                gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardNo2];
                gamePlayHis[index].transform.GetChild(3).GetComponent<Text>().text = time;

                if (bonus > 1 && Galnevio.GameController.Instance.playerBonus)
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(2).GetComponent<Image>().sprite = wheel.GetComponent<WheelJJ>().powerValSprite[bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(2).gameObject.SetActive(false);
                }
            }
        }
    }

    public void UpdatePlayForChips(int chips)
    {
        txtInPlay.text = chips.ToString();
    }

    public void UpdateWonChips(string chips)
    {
        winTxt.text = int.Parse(chips).ToString();
    }

    /// <summary>
    /// Local clear only: input fields are closed, then SendClearRequest refunds inPlay while
    /// betting is open.
    /// </summary>
    public void ClearBtnPressed()
    {
        DisableInputFields();
        SendClearRequest();
        
    }

    public void RepeatBtnPressed()
    {
        SendRebetRequest(OnError);
    }

    public void InfoBtnPressed()
    {
        infoPanel.OnInfoPressed();
    }

    public void OnHistoryPressed()
    {
        infoPanel.OnHistoryPressed();
    }

    /// <summary>
    /// Sends every current bet, then clears the board with betClr set. That path zeroes inPlay
    /// without refunding it, because those chips now belong to the ticket.
    /// </summary>
    public void BetBtnPressed()
    {
        SendAllBetRequest();
        SendClearRequest(betClr: true);
    }

    public void DoubleBtnPressed()
    {
        SendDoubleRequest(OnError);
    }
    
    public void GameHistoryItemClicked(string a)
    {
    }


    /// <summary>
    /// Toggles mute through the header, then sets the icon from the header's resulting muteB flag.
    /// </summary>
    private void MuteButtonClicked()
    {
        UIManager.Instance.header.GetComponent<Header>().Mute();
        if (UIManager.Instance.header.GetComponent<Header>().muteB)
        {
            muteButton.GetComponent<Image>().sprite = muteOff;
        }
        else
        {
            muteButton.GetComponent<Image>().sprite = muteOn;
        }
    }
    
    public void UpdateNextSpinTxt(string nextSpin)
    {
        drawTime.text = nextSpin;
    }

    public void UpdateStatusMsg(string msg)
    {
        txtMsg.text = msg;
    }

    public void ShowInstructionpanel()
    {
        Invoke("hideInstruction", 3f);
    }
    private void hideInstruction()
    {
    }
    private void hideMsg()
    {
        txtMsg.text = string.Empty;
    }

    public void UpdateStatusWinAmount(string msg)
    {
        WintxtMsg.text = msg;
    }

    /// <summary>
    /// Applies a reset that UpdateResetResponse held back during a spin. It snapshots current seat
    /// bets for Repeat, sets the new room, time and COUNTDOWN state, restarts the countdown
    /// coroutine and asks the server for the current time. Finally it clears hasData so
    /// WaitForGameOver does not apply it twice.
    /// </summary>
    public void PopulateResetData()
    {
        if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
        // A new enumerator is created each time. A coroutine cannot be resumed from a finished
        // iterator, so reusing the old one would not count down again.
        countdownTimerCo = StartCountdown();
        Galnevio.GameController.Instance.spinID = resetData.gameID;

        // Only a non-empty round replaces the Repeat snapshot, so a round without bets keeps the
        // previous one.
        if (seatBetDict.Count > 0)
        {
            previousBet.Clear();
            foreach (var item in seatBetDict)
            {
                previousBet.Add(item.Key, item.Value);
            }
        }
        UpdateNextSpinTxt(resetData.nextSpin);

        UpdateRoomID(resetData.gameID);
        gameTime = resetData.gameTime;
        gameState = GameUtils.GameState.COUNTDOWN;
        UpdateTimer(gameTime);

        Galnevio.GameController.Instance.lagProcessed = false;
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
        UpdateTimer(gameTime);
        StopCoroutine(countdownTimerCo);
        StartCoroutine(countdownTimerCo);
        SendCurrentTimeRequest();
        if (resetData != null) resetData.hasData = false;
    }

    public void UpdateAdjustPointResponse(int data)
    {
    }

    /// <summary>
    /// Adds a transferred amount to the stored balance and shows how much was added.
    /// </summary>
    public void UpdateTransferPointResponse(int data)
    {
        balance += data;
        UpdateBalance(balance);
        UpdateStatusMsg("Rs." + data + " has been added to your balance.");
    }

    /* \\\ ON INIT RESPONSE \\\ */
    public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<GameUtils.SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
    {
        // Handles the first state sent by the server. The parameters balance and gameTime hide the
        // members of the same name inside this method, so bare uses below refer to the server
        // values until this.balance is assigned.
        this.singleBetLimit = singleBetLimit;
        this.doubleBetLimit = doubleBetLimit;
        this.tripleBetLimit = tripleBetLimit;
        firstGame = true;
        this.gameTime = gameTime;

        int histCount = 0;
        seatBetDict.Clear();
        previousBet.Clear();
        spinHistoryDict.Clear();
        // History order follows the server list. Entry 0 sets both wheels to its digits at once,
        // without animation, so the wheel matches the last result on entry.
        foreach (GameUtils.SpinHistory sph in spinHistory)
        {
            string luckyNo = sph.luckyNo;

            spinHistoryDict.Add(histCount, sph);
            if (histCount == 0)
            {
                Debug.Log(luckyNo + " lucky");

                int number1 = Convert.ToInt32(luckyNo.Substring(0, 1));
                int number2 = Convert.ToInt32(luckyNo.Substring(1, 1));
                spinScriptCS0.temp = number1;
                spinScriptCS1.temp = number2;

                // Instant spin wheel
                spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
            }
            histCount++;
        }
        ShowSpinHistory();
        // Five seconds or less left means betting is already closed. The screen goes straight to
        // STOP_BETTING with a status message instead of enabling bets.
        if (gameTime <= 5)
        {
            gameState = GameUtils.GameState.STOP_BETTING;
            DisableUI(true);
        }
        else
        {
            gameState = GameUtils.GameState.COUNTDOWN;
            EnableBettingState();
        }
        UpdateBalance(balance);
        UpdateRoomID(spinID);
        UpdateTimer(gameTime);
        UpdateInPlayChips(inplay);
        // Splitting at the midpoint and joining with an empty string leaves the id unchanged:
        // "ABCD" becomes "AB" + "CD". The marker is added only for display in UpdateRoomID.
        int mid = spinID.Length / 2; //get the midpoint
        string firstHalf = spinID.Substring(0, mid);
        string secondHalf = spinID.Substring(mid, spinID.Length - mid);
        Galnevio.GameController.Instance.spinID = firstHalf + string.Empty + secondHalf;
        Debug.Log(spinID + " :spinID");

        UpdatePowerModeBeforeSpin(powerSpinMode, powerSpinValue);
        this.balance = balance;
        UpdateBalance(balance);
        UpdateNextSpinTxt(nextSpin);

        // A zero or negative balance disables the password button on the UI manager.
        if (balance <= 0)
        {
            UIManager.Instance.EnablePasswordButton(false);
        }

        // Starts the countdown after the state is set, since StartCountdown's loop only runs while
        // gameTime is positive and the state is COUNTDOWN or STOP_BETTING.
        countdownTimerCo = StartCountdown();
        StartCoroutine(countdownTimerCo);
        loadingPanel.SetActive(false);
        gameSpinState = GameUtils.GameSpinState.SESSION;
    }

    /* \\\ CURRENT TIME RESPONSE \\\ */
    public void UpdateCurrentTimeResponse(int sec)
    {
        // Server time overrides the local count, and the countdown loop picks it up on its next
        // tick.
        gameTime = sec;
        UpdateTimer(sec);
    }

    /* \\\ ON ROUND TWO RESPONSE \\\ */
    public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
    {
    }

    public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, GameUtils.TotalWinAmount totalWinAmount,
        List<GameUtils.SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
    {
        // Stores the multiplier, replaces the history and schedules the spin. WaitForGameOver
        // holds the spin until the local timer reaches zero, so an early result is not shown. Any
        // earlier waiting coroutine is stopped first so only one spin runs.
        firstGame = false;
        powerSpinMode = powerSpinM;
        powerSpinValue = powerSpinV;

        UpdateSpinHistory(spinHistory);

        if (waitForGame != null) StopCoroutine(waitForGame);
        waitForGame = WaitForGameOver(luckyNumber, winAmount, totalWinAmount.singleWin,
        totalWinAmount.doubleWin, totalWinAmount.tripleWin, hasWin, bal);
        StartCoroutine(waitForGame);
        gameSpinState = GameUtils.GameSpinState.SPINNING;
    }

    public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
    {
    }

    /* \\\ ON BETTING RESPONSE \\\ */
    public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
    {
        // Server-confirmed balance and chips in play replace the local values.
        balance = bal;
        UpdateBalance(balance);
        UpdateInPlayChips(betInplay);
    }

    /* \\\ ON DOUBLE RESPONSE \\\ */
    public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
    {
        // Each element holds a single key-value pair: the key is the seat and the value its new
        // total. Remove followed by Add replaces an existing entry, since Add alone throws on a
        // duplicate key.
        if (seatsChipsDoubeArr != null && seatsChipsDoubeArr.Count > 0)
        {
            foreach (SFSObject st in seatsChipsDoubeArr)
            {
                string[] keys = st.GetKeys();
                string seatno = keys[0];
                int value = st.GetInt(seatno);
                UpdateChipsOnSeat(seatno, value);
                seatBetDict.Remove(seatno);
                seatBetDict.Add(seatno, value);
            }
        }

        balance = bal;
        UpdateBalance(balance);
        UpdateInPlayChips(betInplay);
    }

    /* \\\ ON CLEAR RESPONSE \\\ */
    public void UpdateClearResponse(int bal, int betInplay)
    {
        // Takes the server's figures, then wipes history, both bet dictionaries and the chip
        // selection through ClearGame.
        UpdateInPlayChips(betInplay);
        balance = bal;
        UpdateBalance(balance);
        ClearGame();
    }

    /* \\\ ON STOP GAME RESPONSE \\\ */
    public void UpdateStopResponse()
    { }

    public void UpdateBonusResponse(bool powerMode, int powerValue)
    {
    }

    /* \\\ ON RESET RESPONSE \\\ */
    public void UpdateResetResponse(GameUtils.ResetData rData)
    {
        // A reset can be applied now if the timer is at zero or no spin is running. Otherwise it
        // is stored and WaitForGameOver applies it through PopulateResetData after starting the
        // spin. The body below applies the same steps as PopulateResetData, using rData.
        if (gameTimeR == 0 || gameSpinState == GameUtils.GameSpinState.SESSION)
        {   
            if(firstGame)
            {
                EnableBettingState();
            }
            if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();

            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (var item in seatBetDict)
                {
                    previousBet.Add(item.Key, item.Value);
                }
            }
            UpdateNextSpinTxt(rData.nextSpin);

            UpdateBalance(balance);
            UpdateRoomID(rData.gameID);
            gameTime = rData.gameTime;
            gameState = GameUtils.GameState.COUNTDOWN;
            UpdateTimer(gameTime);

            Galnevio.GameController.Instance.lagProcessed = false;
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
            UpdateTimer(gameTime);
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
            SendCurrentTimeRequest();
            if (resetData != null) resetData.hasData = false;
        }
        else
        {
            resetData = rData;
            resetData.hasData = true;
        }
    }

    public void UpdateHistoryResponse(string cmd, SFSObject obj)
    {
        HandleHistory(obj);
    }

    public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
    {
        // Repeat becomes available as soon as any snapshot exists, whether or not the ticket was
        // saved.
        if (previousBet.Count > 0 || previousGroupBet.Count > 0)
        {
            EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
        }
        Debug.Log(ticketID + " bet saved");
        // A ticket id of "0" is treated as a failed save. Any other id is shown with the saved
        // message and, if printing is on, the ticket data sent by the server is printed.
        if (ticketID == "0")
        {
            UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        }
        else
        {
            UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
            if (UIManager.Instance.printTicket)
            {
                UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED, 0);
            }
            
        }
        this.balance = balance;
        UpdateBalance(balance);
    }

    public void UpdateClaimTicketResponse(string ticketID, int bal)
    {
        // "0" and "1" are both treated as refusals. Otherwise the balance is updated and every
        // stored history entry with that ticket id is printed as a claim.
        if (ticketID == "0" || ticketID == "1")
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }
        else
        {
            balance = bal;
            UpdateBalance(balance);
            UpdateStatusMsg(Constants.TICKET_CLAIMED);
            if (UIManager.Instance.printTicket)
            {
                foreach (GameHistory gh in Galnevio.GameController.Instance.gameHistory)
                {
                    if (gh.ticketId.ToString() == ticketID)
                    {
                        UIManager.Instance.printJob.CreateData(gh, PrintType.CLAIM, 0);
                    }
                }
            }
        }
        // Reopening history refreshes the open info panel so the new claim state appears.
        if (infoPanel.gameObject.activeSelf)
        {
            infoPanel.OnHistoryPressed();
        }
    }

    public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// Re-enables both auto-claim toggles, which are expected to be disabled while a request is
    /// pending.
    /// </summary>
    public void UpdateAutoClaimResponse(bool autoC)
    {
        autoClaimToggle.interactable = true;
        UIManager.Instance.autoClaimCheckBox.interactable = true;
        Debug.Log(autoC + " auto claim");
    }

    public void UpdateClaimTodayTicketResponse(int bal)
    {
        balance = bal;
        UpdateBalance(balance);
        if (UIManager.Instance.printTicket)
        {
            LoadHistory(PrintType.ALL_CLAIM);
        }
        UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
        if (infoPanel.gameObject.activeSelf)
        {
            OnHistoryPressed();
        }
    }

    /// <summary>
    /// The balance is always updated. Id "0" means the cancel failed. On success, matching history
    /// entries are printed as cancelled when printing is on. The multi-bet record with this ticket
    /// id is then removed; if several match, only the last one found is removed, and if none match
    /// Remove(null) just returns false.
    /// </summary>
    public void UpdateDeleteResponse(string tid, int balance)
    {
        this.balance = balance;
        UpdateBalance(balance);
        if (tid == "0")
        {
            UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
        }
        else
        {
            UpdateStatusMsg(Constants.TICKET_CANCELED);
            if (infoPanel.gameObject.activeSelf)
            {
                OnHistoryPressed();
            }
            if (UIManager.Instance.printTicket)
            {
                foreach (GameHistory gh in Galnevio.GameController.Instance.gameHistory)
                {
                    if (gh.ticketId.ToString() == tid)
                    {
                        UIManager.Instance.printJob.CreateData(gh, PrintType.CANCEL, 0);
                    }
                }
            }
            
        }
        Debug.Log(balance);
        Debug.Log(tid + " delete ticket");
        GameUtils.MultiBet multiBetDisable = null;
        foreach (GameUtils.MultiBet m in Galnevio.GameController.Instance.multiBetHistory)
        {
            if (m.ticketID == tid)
            {
                multiBetDisable = m;
            }
        }

        Galnevio.GameController.Instance.multiBetHistory.Remove(multiBetDisable);
    }

    /* \\\ ON REBET RESPONSE \\\ */
    public void UpdateRebetResponse(ISFSArray seatsChipsArr, int bal, int betInplay)
    {
        // Server echo of a repeat bet: each object carries "seat" and "bet". The seat's chip
        // display and dictionary entry are overwritten with the value.
        if (seatsChipsArr != null && seatsChipsArr.Count > 0)
        {
            foreach (SFSObject st in seatsChipsArr)
            {
                string seatno = st.GetText("seat");
                int chips = st.GetInt("bet");
                UpdateChipsOnSeat(seatno, chips);
                seatBetDict.Remove(seatno);
                seatBetDict.Add(seatno, chips);
            }
        }

        balance = bal;
        this.UpdateBalance(balance);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Server reply to a single-seat undo. lastBet is the amount left on the seat: zero or less
    /// drops the key, a positive value replaces the entry and redraws the seat through OnUndo.
    /// </summary>
    public void UpdateClrSbResponse(int bal, string seatNo, int lastBet, int betInplay)
    {
        balance = bal;
        UpdateBalance(balance);
        UpdateInPlayChips(betInplay);
        if (seatBetDict.ContainsKey(seatNo) && lastBet <= 0)
        {
            seatBetDict.Remove(seatNo);
        }
        if (lastBet > 0)
        {
            seatBetDict.Remove(seatNo);
            seatBetDict.Add(seatNo, lastBet);
            OnUndo(seatNo, lastBet);
        }
    }


    public void UpdateBetArrResponse(ISFSArray bets, int betInplay, int bal)
    {
        if (bets != null && bets.Count > 0)
        {
            foreach (SFSObject obj in bets)
            {
                int betPlaced = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");
                UpdateChipsOnSeat(seatNo, betPlaced);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, betPlaced);
            }
        }

        balance = bal;
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    /// <summary>
    /// Server reply to a multi-seat undo. Each seat is redrawn, and a seat is kept in the
    /// dictionary only if its remaining bet is positive. Once nothing remains, clear, double and
    /// bet are disabled.
    /// </summary>
    public void UpdateClrMbResponse(ISFSArray undobets, int bal, int betInplay)
    {
        if (undobets != null && undobets.Count > 0)
        {

            foreach (SFSObject obj in undobets)
            {
                int bet = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");
                UpdateChipsOnSeat(seatNo, bet);
                seatBetDict.Remove(seatNo);
                if (bet > 0)
                {
                    seatBetDict.Add(seatNo, bet);
                }
            }
        }
        balance = bal;
        Debug.Log("OnExtensionResponse : clrmb Ack..... " + betInplay);

        UpdateBalance(balance);
        UpdateInPlayChips(betInplay);
        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.BET, false);
        }
    }

    /* \\\ ON RANDROM BET RESPONSE \\\ */
    public void UpdateRandomBetResponse(ISFSArray randomBets, int bal, int betInplay)
    {
        // Server echo of a random bet, applied like the repeat and bet-array echoes: each seat's
        // value overwrites the local entry.
        if (randomBets != null && randomBets.Count > 0)
        {
            foreach (SFSObject obj in randomBets)
            {
                int betPlaced = obj.GetInt("bet");
                string seatNo = obj.GetText("seat");
                UpdateChipsOnSeat(seatNo, betPlaced);
                seatBetDict.Remove(seatNo);
                seatBetDict.Add(seatNo, betPlaced);
            }
        }
        balance = bal;
        UpdateBalance(bal);
        UpdateInPlayChips(betInplay);
    }

    public void UpdatePaySlipResponse(string cmd, SFSObject obj)
    {
    }

    /// <summary>
    /// Records whether the server holds any chips for this round, which the countdown reports at
    /// three seconds left on NORMAL devices.
    /// </summary>
    public void UpdateBetResponse(int bal, int betInplay)
    {
        if (betInplay > 0)
        {
            betSaved = true;
        }
        else
        {
            betSaved = false;
        }
    }

    /// <summary>
    /// Closes betting with the blocker. A NORMAL device sends its bets now. A PRINT device has
    /// already sent them with the bet button.
    /// </summary>
    public void UpdateStopBettingResponse()
    {
        DisableUI(false);
        switch (deviceType)
        {
            case GameUtils.GameDeviceType.NORMAL:
                SendAllBetRequest();
                break;

            case GameUtils.GameDeviceType.PRINT:
                break;
        }
    }

    public void UpdateBetErrorResponse()
    {
    }

    /// <summary>
    /// Refunds the unsaved round locally while betting is open, then shows the server balance.
    /// </summary>
    public void UpdateBetNotSavedResponse(int bal)
    {
        SendClearRequest();
        UpdateBalance(bal);
    }

    /// <summary>
    /// One tick per second while time is left and the state is COUNTDOWN or STOP_BETTING. The state
    /// is checked before each wait, so changing it ends the loop one tick later. At 15 seconds the
    /// last-chance sound plays. At 5 betting shuts, and on PRINT devices unsent chips are refunded
    /// and the board cleared. At 3, NORMAL devices report acceptance. At 0 the state becomes
    /// STOP_COUNTDOWN.
    /// </summary>
    public IEnumerator StartCountdown()
    {
        while (gameTime > 0 && (gameState == GameUtils.GameState.COUNTDOWN || gameState == GameUtils.GameState.STOP_BETTING))
        {
            yield return new WaitForSeconds(1f);
            UpdateGameTimer(1);
            UpdateTimer(gameTime);
            if (gameTime == 15)
            {
                AudioManager.Instance.PlayEffects(Effects.FINAL_CHANCE);
                UpdateStatusMsg(Constants.LAST_CHANCE);
            }
            if (gameTime == 5)
            {
                EnablePlay(false);
                wheel.GetComponent<WheelJJ>().CancelTweens();
                switch (deviceType)
                {
                    case GameUtils.GameDeviceType.PRINT:
                        // inPlay holds only chips not yet sent, because the bet button zeroes it
                        // after sending. So this refunds just the unsent bets. For example,
                        // balance 500 and inPlay 40 give 540.
                        balance += inPlay;
                        this.seatBetDict.Clear();
                        inPlay = 0;
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        Clear(true);
                        break;
                }
            }

            if (gameTime <= 5)
            {
                gameState = GameUtils.GameState.STOP_BETTING;
            }

            if (gameTime == 3 && deviceType == GameUtils.GameDeviceType.NORMAL)
            {
                if (betSaved)
                {
                    UpdateStatusMsg(Constants.BET_ACCEPTED);
                }
                else
                {
                    UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
                }
            }

            if (gameTime <= 0)
            {
                gameState = GameUtils.GameState.STOP_COUNTDOWN;
            }
        }
    }

    /// <summary>
    /// Subtracts under the lock and clamps at zero: gameTime 0 minus 1 would be -1 and is set back
    /// to 0, so the countdown's "&lt;= 0" check always sees exactly 0.
    /// </summary>
    public void UpdateGameTimer(int seconds)
    {
        lock (lock_)
        {
            gameTime -= seconds;
            if (gameTime < 0)
            {
                gameTime = 0;
            }
        }
    }

    public void UpdatePowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelJJ>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
    }

    public void UpdatePowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {

        wheel.GetComponent<WheelJJ>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
    }

    public void UpdatePowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelJJ>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
    }

    public void UpdatePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
    {
        wheel.GetComponent<WheelJJ>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
    }

    /// <summary>
    /// Passes the flag to every registered single and group bet button.
    /// </summary>
    private void EnablePlay(bool e)
    {
        foreach (ButtonJJ b in GameJoker.betButtons)
        {
            b.EnablePlay(e);
        }
        foreach (GroupButtonJJ g in GameJoker.grpBetButtons)
        {
            g.EnablePlay(e);
        }
    }

    /// <summary>
    /// Resets every registered button. It counts chips still recorded for each button's seat to
    /// decide whether clear, double, bet and repeat must all be disabled. Clear empties both
    /// dictionaries first, so from there the count is always zero. With timeOver set, repeat and
    /// info stay disabled. Otherwise repeat returns if a snapshot exists.
    /// </summary>
    public void ClrAction(bool timeOver = false)
    {
        int betCounter = 0;
        foreach (ButtonJJ b in GameJoker.betButtons)
        {
            b.Clear(timeOver);
            if (seatBetDict.ContainsKey(b.seat))
            {
                betCounter = betCounter + seatBetDict[b.seat];
            }
        }

        foreach (GroupButtonJJ g in GameJoker.grpBetButtons)
        {
            g.clear(timeOver);
            if (groupBetDict.ContainsKey(g.seat))
            {
                betCounter = betCounter + groupBetDict[g.seat];
            }
        }

        if (betCounter <= 0)
        {
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.BET, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            SwitchDoubleBtn(false);
        }
        if (timeOver == true)
        {
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
        }
        else
        {
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                SwitchDoubleBtn(false);
            }
        }
        if (timeOver)
        {
            EnablePlayButton(GameUtils.ButtonType.INFO, false);
        }
        else
        {
            EnablePlayButton(GameUtils.ButtonType.INFO, true);
        }
    }

    /// <summary>
    /// Closes betting. With notification, UpdateMsg shows the message and blocker for STOP_BETTING.
    /// Without it, both blockers are shown directly. The state is set before UpdateMsg runs so the
    /// STOP_BETTING case is taken. Every play button is then disabled and the close-game button
    /// locked until a result or reset re-enables it.
    /// </summary>
    private void DisableUI(bool notification = true)
    {
        DisableInputFields();
        gameState = GameUtils.GameState.STOP_BETTING;
        if (notification)
        {
            UpdateMsg();
        }
        else
        {
            EnableBlocker(true);
        }
        infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
        AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
        UpdateStatusMsg(Constants.NO_MORE_PLAY);
        EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
        EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
        EnablePlayButton(GameUtils.ButtonType.INFO, false);
        EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
        EnablePlayButton(GameUtils.ButtonType.BET, false);
        SwitchDoubleBtn(true);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);

        DisablePlay(true);
        SwitchSpritePlayWin(false);
        EnableWinLabel(false);
    }
    public void DisablePlay(bool enable)
    {
        foreach (ButtonJJ b in GameJoker.betButtons)
        {
            b.ClearPlay(enable);
        }
        foreach (GroupButtonJJ g in GameJoker.grpBetButtons)
        {
            g.ClearPlay(enable);
        }
    }

    /// <summary>
    /// Empties both bet dictionaries before ClrAction, so every button is reset and the play
    /// buttons are turned off.
    /// </summary>
    public void Clear(bool timeOver = false)
    {
        seatBetDict.Clear();
        groupBetDict.Clear();
        ClrAction(timeOver);
    }

    /// <summary>
    /// Polls once per frame until the countdown reaches zero, then applies the server balance on a
    /// win and starts the wheels. A reset stored during the spin is applied right after the spin
    /// starts, so the new round's timer begins while the spin animation is still running.
    /// </summary>
    private IEnumerator WaitForGameOver(string lucky, int winAmount, int singleWin,
        int doubleWin, int tripleWin, bool hasWin, int balance)
    {
        Debug.Log("WaitForGameOver");
        while (gameTime > 0)
        {
            yield return null;
        }

        if (hasWin)
        {
            this.balance = balance;
            UpdateWonChips(winAmount + "");
        }

        HighlightReset();
        StartWheelRotation(lucky, winAmount, singleWin, doubleWin, tripleWin);

        if (resetData != null && resetData.hasData)
        {
            PopulateResetData();
        }
    }

    private void HighlightReset()
    {
        highlight.GetComponent<HighLightJJ>().Reset();
    }
    private IEnumerator UpdateWin(int win)
    {
        UpdateWonChips(string.Empty);
        yield return new WaitForSeconds(11f);
        UpdateWonChips(win + "");
    }

    // This function generates bet for random section
    // @RANDOMBET
    public GameUtils.RandomBet GenRandomBet(int section, int chip, System.Action<Exception> onError)
    {
        // Picks chip distinct seats at random from the chosen section and stakes curChip on each
        // while the running total stays within balance plus chips already on that section, which
        // are refunded. For example, with curChip 10, four picks, balance 25 and 10 already
        // placed, the totals 10, 20, 30 and 40 are checked against 35, so three seats are kept.
        // The result is FULL if all fit, PARTIAL if some fit, NONE otherwise. Validation errors go
        // to onError.
        int chips = 0;
        ISFSArray randomBet = new SFSArray();
        int prevRandBets = 0;
        try
        {
            ValidateRandBet(section, chip);
            List<string> tempSlots = null;
            List<string> indexOfSlotsPicked = new List<string>();

            int minIndex = 0;
            int maxIndex = 0;

            if (section == 1)
            {
                minIndex = 0;
                maxIndex = section1Slots.Count;
                tempSlots = section1Slots;
            }
            else if (section == 2)
            {
                minIndex = 0;
                maxIndex = section2Slots.Count;
                tempSlots = section2Slots;
            }
            else if (section == 3)
            {
                minIndex = tripleBetTabIndex * 100;
                maxIndex = ((tripleBetTabIndex + 1) * 100);
                tempSlots = new List<string>();
                for (int i = minIndex; i < maxIndex; i++)
                {
                    tempSlots.Add(section3Slots[i] + "");
                }
            }
            else if (section == 4)
            {
                minIndex = 0;
                maxIndex = section4Slots.Count;
                tempSlots = new List<string>(section4Slots);
            }

            List<string> prevBetSeatList = new List<string>();
            // Bets already on this section are totalled and remembered so SendRandomBetRequest can
            // remove them and count them back into the balance.
            foreach (string item in tempSlots)
            {
                if (seatBetDict.ContainsKey(item))
                {
                    prevRandBets += seatBetDict[item];
                    prevBetSeatList.Add(item);
                }
            }

            for (int i = 0; i < chip; i++)
            {
                // Range with int arguments excludes the upper bound, and each pick is removed from
                // the candidate list, so no seat is chosen twice.
                int r = UnityEngine.Random.Range(0, tempSlots.Count);
                string temp = tempSlots[r];
                indexOfSlotsPicked.Add(temp);
                tempSlots.Remove(temp);
            }

            foreach (string item in indexOfSlotsPicked)
            {
                chips += curChip;
                if (chips <= (balance + prevRandBets))
                {
                    ISFSObject iso = new SFSObject();
                    iso.PutText("seat", item);
                    iso.PutInt("bet", curChip);
                    randomBet.AddSFSObject(iso);
                }
            }
            SendRandomBetRequest(section, randomBet, tripleBetTabIndex, prevRandBets, prevBetSeatList, chips, prevRandBets);
        }
        catch (System.Exception e)
        {
            onError(e);
        }
        // Also evaluated after a caught exception, when chips is still 0, which returns FULL.
        if (chips <= (balance + prevRandBets))
        {
            return GameUtils.RandomBet.FULL;
        }
        if (randomBet.Count > 0)
        {
            return GameUtils.RandomBet.PARTIAL;
        }
        return GameUtils.RandomBet.NONE;
    }

    /// <summary>
    /// Redraws a seat after an undo. The object named seatNo is tried as a single-seat button
    /// first, then as a group button. No active object of that name makes GameObject.Find return
    /// null and the call throw.
    /// </summary>
    private void OnUndo(string seatNo, int chip)
    {
        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>() is ButtonJJ && GameObject.Find(seatNo).GetComponent<ButtonJJ>())
        {
            ButtonJJ b = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
            b.OnUndo(chip);
        }
        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>() is GroupButtonJJ && GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
        {
            GroupButtonJJ b = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
            b.OnUndo(chip);
        }
    }

    /// <summary>
    /// Hides the win label and turns the win text black before showing chip as the seat's total, so
    /// a new bet clears the previous round's win display. Like OnUndo, the seat name must match an
    /// active scene object.
    /// </summary>
    private void UpdateChipsOnSeat(string seatNo, int chip)
    {
        EnableWinLabel(false);
        SwitchSpritePlayWin(false);
        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>() is ButtonJJ && GameObject.Find(seatNo).GetComponent<ButtonJJ>())
        {
            ButtonJJ b = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
            b.ValueUpdates(chip, false);
        }
        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>() is GroupButtonJJ && GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
        {
            GroupButtonJJ b = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
            b.ValueUpdates(chip, false);
        }
    }

    private void HandleHistory(ISFSObject dt)
    {
    }

    /// <summary>
    /// Replaces stored history with the new list, slot 0 first. ShowSpinHistory draws it later,
    /// after the result highlight.
    /// </summary>
    private void UpdateSpinHistory(List<GameUtils.SpinHistory> dt)
    {
        spinHistoryDict.Clear();
        int histCount = 0;
        foreach (GameUtils.SpinHistory sph in dt)
        {
            spinHistoryDict.Add(histCount, sph);
            histCount++;
        }
    }


    private string gameTypeID()
    {
        string gameID = "JJ";

        return gameID;
    }


    /// <summary>
    /// Redraws every stored history slot, with slot number as the gamePlayHis index.
    /// </summary>
    public void ShowSpinHistory()
    {
        foreach (var item in spinHistoryDict)
        {
            string luckyNo = item.Value.luckyNo;
            string time = item.Value.drawTime;
            int bonus = item.Value.bonusSpin;

            UpdateGamePlayHistory(item.Key, luckyNo, bonus, time);
        }
    }

    /// <summary>
    /// Spins the wheels to a two-digit result. The outer wheel target is the first digit mod 3 (7
    /// gives 1) and the middle wheel target is the second digit mod 4 (6 gives 2). Each script's
    /// temp keeps the raw digit. The centre animation depends on the wheel's idle flag. Highlight
    /// then shows the result.
    /// </summary>
    public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
    {
        wheel.GetComponent<WheelJJ>().CancelTweens();
        Debug.Log(luckyNo + " : lucky number");

        string number1 = luckyNo.Substring(0, 1);
        int index1 = int.Parse(number1);
        number1 = luckyNo.Substring(1, 1);
        int index2 = int.Parse(number1);
        AudioManager.Instance.PlayEffects(Effects.WHEEL1);
        UpdateResult(string.Empty);
        switch (index1)
        {
            case 0:
            case 3:
            case 6:
            case 9:
                index1 = 0;
                break;
            case 1:
            case 4:
            case 7:
                index1 = 1;
                break;
            case 2:
            case 5:
            case 8:
                index1 = 2;
                break;
        }
        switch (index2)
        {
            case 0:
            case 4:
            case 8:
                index2 = 0;
                break;
            case 1:
            case 5:
            case 9:
                index2 = 1;
                break;
            case 2:
            case 6:
                index2 = 2;
                break;
            case 3:
            case 7:
                index2 = 3;
                break;
        }
        spinScriptCS0.temp = int.Parse(luckyNo.Substring(0, 1));
        spinScriptCS1.temp = int.Parse(luckyNo.Substring(1, 1));
        spinScriptCS0.startRotation(index1.ToString(), 1);
        spinScriptCS1.startRotation(index2.ToString(), 2);

        if (wheel.GetComponent<WheelJJ>().idleAnim)
        {
            wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnimIdle");
        }
        else
        {
            wheel.GetComponent<WheelJJ>().StartCenterWheelRotation("2xAnim");
        }

        StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
    }

    /// <summary>
    /// Result timeline after the spin starts: the highlight appears at 5 s, the card images at 8 s
    /// (via resJJ), the multiplier scaling at 6 s, and at 8 s the frame, win background, won-seat
    /// animation and history refresh. Coins are thrown for wins of 900 or more.
    /// </summary>
    IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
    {
        yield return new WaitForSeconds(5f);

        highlight.SetActive(true);
        ShowResultTxt((outer + mid), totalWon);
        yield return new WaitForSeconds(1f);
        UpdatePowerModeOnSpin(powerSpinValue, powerSpinMode);
        if (totalWon > 0)
        {
            SwitchSpritePlayWin(true);
        }

        yield return new WaitForSeconds(2f);

        highlight.GetComponent<HighLightJJ>().frame.SetActive(true);
        highlight.GetComponent<HighLightJJ>().PlayHighlightAnim();
        if (totalWon > 0)
        {
            highlight.GetComponent<HighLightJJ>().HighLightBG.SetActive(true);
        }
        Result.gameObject.SetActive(true);
        HighlightWonNumber((outer + mid + inner), totalWon);

        wheel.GetComponent<WheelJJ>().StopCenterWheelRotation("wheelinneranimationidle");
        if (totalWon >= 900)
        {
            wheel.GetComponent<WheelJJ>().ThrowCoins();
        }
        if (totalWon > 0)
        {

            EnableScoreAnim();
        }
        EnableWinLabel(true);
        UpdatePowerModeAfterSpin(powerSpinMode, powerSpinValue);

        ShowSpinHistory();
    }

    private void ShowResultTxt(string number, int totalWon)
    {
        StartCoroutine(resJJ(number));
    }
    IEnumerator resJJ(string number)
    {
        yield return new WaitForSeconds(3f);
        UpdateResult(number);
    }

    /// <summary>
    /// Calls UpdateGamePlayHistory with empty strings for slots 0–9, which its two-character check
    /// ignores. Clearing spinHistoryDict means the next ShowSpinHistory draws nothing.
    /// </summary>
    public void ClearHistory()
    {
        for (int i = 0; i < 10; i++)
        {
            UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
        }
        spinHistoryDict.Clear();
    }

    /// <summary>
    /// Stops tweens and every coroutine on this component, including the countdown and pending
    /// spin, mutes audio and sets STOP_COUNTDOWN so no bet method acts.
    /// </summary>
    public void StopGame()
    {
        wheel.GetComponent<WheelJJ>().CancelTweens();
        StopAllCoroutines();
        AudioManager.Instance.Mute(true);
        gameState = GameUtils.GameState.STOP_COUNTDOWN;
    }

    /// <summary>
    /// Restores the default chip if selectors exist. It does not update the selector highlight.
    /// </summary>
    public void Reset()
    {
        if (selectedChip != null)
        {
            curChip = selectedChip[0].chips;
        }
    }

    public void ClearGame()
    {
        ClearHistory();

        Clear(false);

        Reset();
    }

    /// <summary>
    /// Inserts gameIDMark at the midpoint for display: "1234" becomes "12" + mark + "34", and with
    /// odd length "12345" becomes "12" + mark + "345". Ids shorter than two characters get the mark
    /// appended.
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int mid = roomid.Length / 2; //get the midpoint
            string firstHalf = roomid.Substring(0, mid);
            string secondHalf = roomid.Substring(mid, roomid.Length - mid);
            roomid = firstHalf + gameIDMark + secondHalf;
        }
        else
        {
            roomid = roomid + gameIDMark;
        }
        txtRoomID.text = roomid;

    }

    /// <summary>
    /// Shows whole seconds and colours them: above 15 green, 6 to 15 yellow, 5 or below red,
    /// matching the countdown's last-chance and closing points. The timer image gets the same value
    /// out of totalGameTime.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        if (txtTimer != null)
        {
            txtTimer.text = sec.ToString("D");
            Timer.Instance.updateImageTimer(sec, totalGameTime);
            if (sec <= 15 && sec > 5)
            {
                txtTimer.color = Color.yellow;
            }
            else if (sec <= 5)
            {
                txtTimer.color = Color.red;
            }
            else
            {
                txtTimer.color = Color.green;
            }
        }
    }

    public void UpdateInPlayChips(int inp)
    {
        if (txtInPlay != null)
        {
            txtInPlay.text = inp.ToString();
        }
    }

    /// <summary>
    /// Sets the message and blocker for the current state. COUNTDOWN also plays the place-bets
    /// sound. Other states change nothing.
    /// </summary>
    public void UpdateMsg()
    {
        switch (gameState)
        {
            case GameUtils.GameState.COUNTDOWN:
                UpdateStatusMsg(Constants.PLACE_YOUR_CHIPS);
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                break;

            case GameUtils.GameState.STOP_BETTING:
                UpdateStatusMsg(Constants.NO_MORE_PLAY);
                ButtonBlocker.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The second blocker is optional and touched only when assigned.
    /// </summary>
    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
            if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(true);
            }

        }
        else
        {
            if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(false);
            }
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reopens betting for a new round. inPlay is zeroed before ClrAction and before the closing
    /// SendClearRequest, so that request adds nothing to balance. ClrAction runs while seatBetDict
    /// still holds the old bets, and the dictionary is cleared afterwards. The state returns to
    /// SESSION so a later reset can be applied at once.
    /// </summary>
    private void EnableBettingState()
    {
        UpdateBalance(balance);
        EnablePlay(true);
        UpdateMsg();
        if (previousBet.Count > 0)
        {
            EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
        }
        inPlay = 0;
        ClrAction(false);
        seatBetDict.Clear();
        UpdateInPlayChips(inPlay);
        EnableBlocker(false);
        UpdatePowerModeOnReset(powerSpinMode, powerSpinValue);
        CloseWinDialog();
        SendClearRequest();

        gameSpinState = GameUtils.GameSpinState.SESSION;
    }

    /// <summary>
    /// Local undo of one chip step on a seat. lastBet goes back to balance and out of inPlay, and
    /// the seat's entry drops by that amount. For example, a seat holding 300 with lastBet 100 is
    /// left at 200 and redrawn. The seat must already be in the chosen dictionary when lastBet is
    /// positive.
    /// </summary>
    public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
    {
        SFSObject obj = new SFSObject();
        obj.PutText("seatno", seat);
        obj.PutInt("lastbet", lastBet);
        obj.PutUtfString("cmd", "clrsb");

        balance = balance + lastBet;
        this.inPlay = this.inPlay - lastBet;
        UpdateBalance(balance);
        UpdateInPlayChips(inPlay);
        if (lastBet > 0)
        {
            if (Group)
            {
                int net = groupBetDict[seat];
                Debug.Log(net + " netCHip" + seat + " " + groupBetDict[seat]);
                net -= lastBet;
                groupBetDict[seat] = net;
                OnUndo(seat, net);
            }
            else
            {
                int net = seatBetDict[seat];
                net -= lastBet;
                seatBetDict[seat] = net;
                OnUndo(seat, net);
            }
        }
    }

    /// <summary>
    /// Local undo of several seats at once. Each element's "bet" is subtracted from that seat's
    /// entry and the sum is refunded. Every seat listed must already be in seatBetDict. Because
    /// entries are reduced, not removed, the final count check only passes when the dictionary was
    /// already empty.
    /// </summary>
    public void SendUndoGroupBetRequest(ISFSArray betArray)
    {
        SFSObject obj = new SFSObject();
        int net = 0;
        obj.PutSFSArray("undobets", betArray);
        obj.PutUtfString("cmd", "clrmb");
        int DecValue = 0;
        if (betArray != null && betArray.Count > 0)
        {

            foreach (SFSObject obj1 in betArray)
            {
                int bet = obj1.GetInt("bet");
                string seatNo = obj1.GetText("seat");
                DecValue = DecValue + bet;
                net = seatBetDict[seatNo];
                net = net - bet;
                seatBetDict[seatNo] = net;
                OnUndo(seatNo, net);
            }
        }
        balance = balance + DecValue;
        this.inPlay = this.inPlay - DecValue;
        UpdateBalance(balance);
        UpdateInPlayChips(inPlay);
        if (seatBetDict.Count <= 0)
        {
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.BET, false);
        }
    }
    /// <summary>
    /// Doubles current bets while betting is open. Seats are taken in dictionary order, single
    /// seats before groups, while the running sum of existing stakes stays within balance. For
    /// example, with balance 300 and stakes 100, 150 and 100, only the first two double. A seat
    /// whose doubled value would pass 10000 is skipped. Only the extra half is charged to balance.
    /// </summary>
    public void SendDoubleRequest(System.Action<System.Exception> onError)
    {
        if (gameState == GameUtils.GameState.COUNTDOWN)
        {
            try
            {
                this.ValidateDoubleBet();
                SFSObject obj = new SFSObject();
                obj.PutUtfString("cmd", "double");
                int requiredDoubleChips = 0;
                List<string> seatList = new List<string>();
                foreach (KeyValuePair<string, int> item in seatBetDict)
                {
                    requiredDoubleChips += item.Value;
                    if (requiredDoubleChips <= balance)
                    {
                        seatList.Add(item.Key);
                    }
                }
                foreach (KeyValuePair<string, int> item in groupBetDict)
                {
                    requiredDoubleChips += item.Value;
                    if (requiredDoubleChips <= balance)
                    {
                        seatList.Add(item.Key);
                    }
                }
                Debug.Log("chipsRequired after: " + requiredDoubleChips);

                int chipDoubleTotal = 0;
                bool maxValueAchived = false;
                foreach (string seatNo in seatList)
                {
                    bool isMaxed = false;

                    int prevBets = 0;
                    if (seatBetDict.ContainsKey(seatNo))
                    {
                        prevBets = seatBetDict[seatNo];
                    }
                    else
                    {
                        prevBets = groupBetDict[seatNo];
                    }

                    // chipDoubleTotal below adds prevBets, not chips, because doubling costs one
                    // more copy of the existing stake.
                    int chips = prevBets * 2;

                    if (chips > 10000)
                    {
                        isMaxed = true;
                    }

                    if (!isMaxed)
                    {
                        UpdateChipsOnSeat(seatNo, chips);
                        if (isGroupKey(seatNo))
                        {
                            groupBetDict[seatNo] = chips;
                        }
                        else
                        {
                            seatBetDict[seatNo] = chips;
                        }
                        chipDoubleTotal += prevBets;
                    }
                    else
                    {
                        maxValueAchived = isMaxed;
                    }
                }
                Debug.Log("chipsRequired: " + requiredDoubleChips + ", balance: " + balance);
                if (requiredDoubleChips > balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (maxValueAchived)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }

                balance -= chipDoubleTotal;
                inPlay += chipDoubleTotal;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (System.Exception e)
            {
                onError(e);
            }
        }
    }

    /// <summary>
    /// True only for the seven fixed two-letter group keys. The double path uses it to decide which
    /// dictionary receives the doubled value.
    /// </summary>
    private bool isGroupKey(string key)
    {
        bool group = false;
        if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
        {
            group = true;
        }
        else
        {
            group = false;
        }
        return group;
    }

    public void SendHistoryRequest()
    {
        HandleHistory(null);
    }

    public void SendPaySlipRequest()
    {
        if (gameState != GameUtils.GameState.COUNTDOWN)
        {
            return;
        }

        SFSObject o = new SFSObject();
        o.PutUtfString("cmd", "paySlip");
        Galnevio.SFSConnect.Instance.SendExtensionRequest("paySlip", o);
    }

    /// <summary>
    /// Replaces the board with the last sent bets. Current stakes are first zeroed on screen and
    /// refunded, then the snapshot is placed and charged. For example, balance 200, 100 on the
    /// board and a snapshot of 250: the 100 returns (300) and 250 is taken (50). ValidateRebet runs
    /// first, so a snapshot larger than balance plus current stakes leaves the board unchanged.
    /// </summary>
    public void SendRebetRequest(System.Action<System.Exception> onError)
    {
        if (gameState != GameUtils.GameState.COUNTDOWN)
        {
            return;
        }

        try
        {
            int prevBet = 0;
            List<string> summarisedBetList = new List<string>();
            List<string> summarisedgroupBetList = new List<string>();

            int currentBet = 0;

            ValidateRebet();

            //now removing all chips from the current bets
            foreach (KeyValuePair<string, int> item in seatBetDict)
            {
                prevBet += item.Value;
                summarisedBetList.Add(item.Key);
            }

            foreach (string item in summarisedBetList)
            {
                seatBetDict[item] = 0;
                UpdateChipsOnSeat(item, 0);
            }

            summarisedgroupBetList = new List<string>();
            foreach (KeyValuePair<string, int> item in groupBetDict)
            {
                prevBet += item.Value;
                summarisedgroupBetList.Add(item.Key);
            }

            foreach (string item in summarisedgroupBetList)
            {
                groupBetDict[item] = 0;
                UpdateChipsOnSeat(item, 0);
            }

            balance += prevBet;
            inPlay -= prevBet;

            //creating the repeat bet
            seatBetDict.Clear();
            groupBetDict.Clear();
            foreach (KeyValuePair<string, int> item in previousBet)
            {
                int chips = item.Value;
                string key = item.Key;
                UpdateChipsOnSeat(key, chips);
                seatBetDict[key] = chips;
                currentBet += chips;
            }
            foreach (KeyValuePair<string, int> item in previousGroupBet)
            {
                int chips = item.Value;
                string key = item.Key;
                UpdateChipsOnSeat(key, chips);
                groupBetDict[key] = chips;
                currentBet += chips;
            }

            balance -= currentBet;
            inPlay += currentBet;
            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);
        }
        catch (System.Exception e)
        {
            onError(e);
        }
    }

    /// <summary>
    /// Adds one curChip to a single seat. Validation runs before any state changes, so a rejected
    /// bet leaves balance, inPlay and the seat untouched.
    /// </summary>
    public void SendBetRequest(string seat, System.Action<System.Exception> onError)
    {
        if (gameState == GameUtils.GameState.COUNTDOWN)
        {
            try
            {
                int chips = curChip;
                ValidateSingleBet(chips, seat, false);
                this.inPlay += chips;
                this.balance -= chips;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                int prevBet = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    prevBet = seatBetDict[seat];
                }

                prevBet += chips;
                seatBetDict[seat] = prevBet;
                UpdateChipsOnSeat(seat, prevBet);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }
    /// <summary>
    /// Sets a seat to an absolute amount rather than adding to it. Only the difference is
    /// validated. For example, a seat at 50 set to 80 checks 30, refunds 50 and charges 80, a net
    /// cost of 30.
    /// </summary>
    public void SendBetRequest(string seat, int currentBet, System.Action<System.Exception> onError)
    {
        if (gameState == GameUtils.GameState.COUNTDOWN)
        {
            try
            {
                ValidateSingleBet(seatBetDict.ContainsKey(seat) ? currentBet - seatBetDict[seat] : currentBet, seat, false);
                if (seatBetDict.ContainsKey(seat))
                {
                    this.inPlay -= seatBetDict[seat];
                    this.balance += seatBetDict[seat];
                }
                this.inPlay += currentBet;
                this.balance -= currentBet;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                seatBetDict[seat] = currentBet;
                UpdateChipsOnSeat(seat, currentBet);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Adds one curChip to a group. The amount is stored under seat in groupBetDict but drawn on
    /// the object named GroupName, so the two names may differ.
    /// </summary>
    public void SendGroupBetRequest(string seat, string GroupName, System.Action<System.Exception> onError)
    {
        AudioManager.Instance.PlayMusic(Music.BUTTON);
        if (gameState == GameUtils.GameState.COUNTDOWN)
        {
            try
            {
                int chips = curChip;
                ValidateSingleBet(curChip, seat, true);
                this.inPlay += chips;
                this.balance -= chips;
                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);

                int prevBet = 0;
                if (groupBetDict.ContainsKey(seat))
                {
                    prevBet = groupBetDict[seat];
                }

                prevBet += chips;
                groupBetDict[seat] = prevBet;
                UpdateChipsOnSeat(GroupName, prevBet);
            }
            catch (System.Exception e)
            {
                Debug.Log("single Bet request" + e.ToString());
                onError(e);
            }
        }
    }
    /// <summary>
    /// Places curChip on every seat connected to the named group button, after ValidateMultiBet
    /// checks the row or column the tab selects. Each seat records the group as its latest parent,
    /// and the parent's childBetValue slot is bumped: by the seat name's first digit for a row bet,
    /// its second digit for a column bet. The charge is curChip times the number of connected
    /// seats.
    /// </summary>
    public void SendBetArrayRequest(int section, bool row, int tab, string name, System.Action<System.Exception> onError)
    {
        if (gameState == GameUtils.GameState.COUNTDOWN)
        {
            try
            {
                int reqChips = 0;
                ISFSArray seatsChipArr = new SFSArray();
                int chips = curChip;
                ValidateMultiBet(section, row, tab, name);
                GroupButtonJJ g = GameObject.Find(name).GetComponent<GroupButtonJJ>();
                g.GroupbetCount++;
                g.chipValueHistory.Add(curChip);

                foreach (string seat in g.ConnectButtons)
                {
                    ButtonJJ b = GameObject.Find(seat).GetComponent<ButtonJJ>();
                    b.groupBetCount++;
                    b.parentName.Add(name);
                    b.lastbetGroup = row;
                    if (b.lastbetGroup == true)
                    {
                        GameObject.Find(b.parentName[b.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(b.name.Substring(0, 1))]++;
                    }
                    else
                    {
                        GameObject.Find(b.parentName[b.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(b.name.Substring(1, 1))]++;
                    }
                    chips = curChip;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        chips = chips + seatBetDict[seat];
                    }
                    UpdateChipsOnSeat(seat, chips);
                    seatBetDict[seat] = chips;
                    reqChips = reqChips + curChip;
                }

                balance -= reqChips;
                inPlay += reqChips;

                UpdateBalance(balance);
                UpdateInPlayChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
                onError(e);
            }
        }
    }

    /// <summary>
    /// Asks the server for the current countdown value. The answer arrives in
    /// UpdateCurrentTimeResponse.
    /// </summary>
    public void SendCurrentTimeRequest()
    {
        SFSObject o = new SFSObject();
        o.PutUtfString("cmd", "current_time");
        Galnevio.SFSConnect.Instance.SendExtensionRequest("current_time", o);
    }

    /// <summary>
    /// Builds one bet array. Each single seat becomes an entry with group_id "GRP1" and a one-seat
    /// list. Each group becomes an entry whose id is "GRP" plus its connected-seat count, so a
    /// four-seat group sends "GRP4", listing all its seats. On PRINT devices the snapshot for
    /// Repeat is replaced by these bets, but only when there is at least one.
    /// </summary>
    public void SendAllBetRequest()
    {
        ISFSArray seatsChipsArr = new SFSArray();
        foreach (KeyValuePair<string, int> item in seatBetDict)
        {
            ISFSObject seat = new SFSObject();

            ISFSObject betObject = new SFSObject();
            ISFSArray betArr = new SFSArray();
            betObject.PutText("group_id", "GRP1");
            seat.PutText("seat", item.Key);
            betArr.AddSFSObject(seat);
            betObject.PutSFSArray("seats", betArr);
            betObject.PutInt("bet", item.Value);
            seatsChipsArr.AddSFSObject(betObject);
        }
        if (groupBetDict.Count > 0)
        {
            foreach (KeyValuePair<string, int> item in groupBetDict)
            {
                GroupButtonJJ groupButton = GameObject.Find(item.Key).GetComponent<GroupButtonJJ>();
                ISFSObject groupObj = new SFSObject();
                ISFSArray seatsArr = new SFSArray();
                groupObj.PutText("group_id", "GRP" + groupButton.ConnectButtons.Length);

                foreach (string seat in groupButton.ConnectButtons)
                {
                    ISFSObject seatO = new SFSObject();
                    seatO.PutText("seat", seat);
                    seatsArr.AddSFSObject(seatO);
                }
                groupObj.PutSFSArray("seats", seatsArr);
                groupObj.PutInt("bet", item.Value);
                seatsChipsArr.AddSFSObject(groupObj);

            }
        }
        SFSObject obj = new SFSObject();
        obj.PutSFSArray("bets", seatsChipsArr);
        obj.PutUtfString("cmd", "bet");
        switch (deviceType)
        {
            case GameUtils.GameDeviceType.PRINT:
                if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
                {
                    previousBet.Clear();
                    previousGroupBet.Clear();
                }
                if (seatBetDict.Count > 0)
                {
                    EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                    SwitchDoubleBtn(false);
                    EnablePlayButton(GameUtils.ButtonType.BET, false);
                    foreach (var item in seatBetDict)
                    {
                        previousBet.Add(item.Key, item.Value);
                    }
                }
                if (groupBetDict.Count > 0)
                {
                    EnablePlayButton(GameUtils.ButtonType.REPEAT, true);
                    SwitchDoubleBtn(false);
                    EnablePlayButton(GameUtils.ButtonType.BET, false);
                    foreach (var item in groupBetDict)
                    {
                        previousGroupBet.Add(item.Key, item.Value);
                    }
                }
                Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", obj);
                break;

            case GameUtils.GameDeviceType.NORMAL:
                Galnevio.SFSConnect.Instance.SendExtensionRequest("bet", obj);
                break;
        }
    }

    /// <summary>
    /// Does nothing once betting has closed. With betClr, chips in play are dropped without refund
    /// because they were just sent as a ticket. Otherwise they go back to balance. Both paths end
    /// by clearing the board.
    /// </summary>
    public void SendClearRequest(bool betClr = false)
    {
        if (gameState != GameUtils.GameState.COUNTDOWN)
        {
            return;
        }

        if (betClr)
        {
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(balance);
            ClearGroupButtonValue();
        }
        else
        {
            balance += inPlay;
            inPlay = 0;
            UpdateInPlayChips(inPlay);
            UpdateBalance(balance);
            ClearGroupButtonValue();
        }
        Clear(false);
    }

    // @RANDOMBET
    public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
    {
        // Applies a random bet locally while betting is open. If there are new bets, the section's
        // earlier seats are removed and redrawn empty. The earlier total is refunded, then each
        // new seat is staked unless its value is over the limit for its key length (one, two or
        // three characters). Keys of any other length are never limited.
        if (gameState == GameUtils.GameState.COUNTDOWN)
        {
            if (betArray.Count > 0)
            {
                foreach (string item in prevBetSeatList)
                {
                    seatBetDict.Remove(item);
                    UpdateChipsOnSeat(item, 0);
                }
            }
            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutInt("section", section);
            obj.PutInt("tab_index", tripleBetTabIndex);
            obj.PutUtfString("cmd", "randomBet");
            balance += prevRandBets;
            inPlay -= prevRandBets;
            //now update the chip sprites according to the bet
            int chips = 0;
            bool maxLimitReached = false;

            foreach (ISFSObject isfso in betArray)
            {
                bool isMaxed = false;
                int value = isfso.GetInt("bet");
                string key = isfso.GetText("seat");

                switch (key.Length)
                {
                    case 1:
                        if (value > singleBetLimit)
                        {
                            isMaxed = true;
                        }
                        break;
                    case 2:
                        if (value > doubleBetLimit)
                        {
                            isMaxed = true;
                        }
                        break;
                    case 3:
                        if (value > tripleBetLimit)
                        {
                            isMaxed = true;
                        }
                        break;
                }

                if (!isMaxed)
                {
                    seatBetDict[key] = value;
                    UpdateChipsOnSeat(key, value);
                    chips += value;
                }
                else
                {
                    maxLimitReached = isMaxed;
                }
            }
            balance -= chips;
            inPlay += chips;

            UpdateBalance(balance);
            UpdateInPlayChips(inPlay);

            if (maxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
    }

    // *********************************
    // ************ HELPER *************
    // *********************************

    #region Help_Validation
    public void ValidateSingleBet(int bet, string seat, bool groupB = false)
    {
        // Throws NotEnoughCoinsException if the new chips exceed balance. It then adds what is
        // already on the seat (and the group stake when groupB is set) and throws
        // MaxLimitReachedException above 10000. For example, 9500 already placed plus 600 gives
        // 10100 and is rejected. Passing means nothing was changed.
        int chips = bet;
        if (chips > balance)
        {
            throw new NotEnoughCoinsException();
        }
        if (seatBetDict.ContainsKey(seat))
        {
            chips += seatBetDict[seat];
        }
        if (groupB && groupBetDict.ContainsKey(seat))
        {
            chips += groupBetDict[seat];
        }

        if (chips > 10000)
        {
            throw new MaxLimitReachedException();
        }

    }
    private void ValidateOEBet(int section, bool row, int tab, string name)
    {
        // Requires five chips' worth of balance, then runs the single-seat check on keys "0" to
        // "9", the same list whichever name is given. The first failure is rethrown to the caller.
        int chips = curChip * 5;
        if (chips > balance)
        {
            throw new NotEnoughCoinsException();
        }

        List<string> seatNameList = new List<string>();
        seatNameList.Clear();

        for (int i = 0; i < 10; i++)
        {
            string btn = null;

            if (name == "E")
            {
                btn = i.ToString();
                seatNameList.Add(btn);
            }
            else
            {
                btn = i.ToString();
                seatNameList.Add(btn);
            }
        }

        foreach (string item in seatNameList)
        {
            int chipsDB = curChip;
            try
            {
                ValidateSingleBet(chipsDB, item, false);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.ToString());
                throw e;
            }
        }
    }


    public void ValidateMultiBet(int section, bool row, int tab, string name)
    {
        // Checks the row or column a tab selects. A row with tab 2 covers seats "02", "12" and
        // "22" and needs three chips of balance. A column with tab 2 covers "20" to "23" and needs
        // four. Each seat must also pass the single-seat limits, and the first failure propagates.
        int chips = curChip * 10;
        string seat = null;
        if (row)
        {
            for (int i = 0; i < 3; i++)
            {
                chips = curChip * 3;
                if (chips > balance)
                {
                    throw new NotEnoughCoinsException();
                }
                seat = i + "" + tab;
                try
                {
                    ValidateSingleBet(curChip, seat, false);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                chips = curChip * 4;
                if (chips > balance)
                {
                    throw new NotEnoughCoinsException();
                }
                seat = tab + "" + i;
                try
                {
                    ValidateSingleBet(curChip, seat, false);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
    }
    #region RAND_VALI
    /// <summary>
    /// Runs the same random draw as GenRandomBet and throws NotEnoughCoinsException when not even
    /// the first pick fits within balance plus chips already on the section. The seats drawn here
    /// are separate from the ones GenRandomBet then draws.
    /// </summary>
    public void ValidateRandBet(int section, int randBetChip)
    {
        List<string> tempSlots = null;
        List<string> indexOfSlotsPicked = new List<string>();

        int minIndex = 0;
        int maxIndex = 0;

        if (section == 1)
        {
            minIndex = 0;
            maxIndex = section1Slots.Count;
            tempSlots = section1Slots;
        }
        else if (section == 2)
        {
            minIndex = 0;
            maxIndex = section2Slots.Count;
            tempSlots = section2Slots;
        }
        else if (section == 3)
        {
            minIndex = tripleBetTabIndex * 100;
            maxIndex = ((tripleBetTabIndex + 1) * 100);
            tempSlots = new List<string>();
            for (int i = minIndex; i < maxIndex; i++)
            {
                tempSlots.Add(section3Slots[i] + "");
            }
        }
        else if (section == 4)
        {
            minIndex = 0;
            maxIndex = section4Slots.Count;
            tempSlots = new List<string>(section4Slots);
        }

        int prevRandBets = 0;
        foreach (string item in tempSlots)
        {
            if (seatBetDict.ContainsKey(item))
            {
                prevRandBets += seatBetDict[item];
            }
        }

        for (int i = 0; i < randBetChip; i++)
        {
            int r = UnityEngine.Random.Range(0, tempSlots.Count);
            string temp = tempSlots[r];
            indexOfSlotsPicked.Add(temp);
            tempSlots.Remove(temp);
        }

        int chips = 0;
        int trasnactedTimes = 0;

        foreach (string item in indexOfSlotsPicked)
        {
            chips += curChip;
            if (chips <= (balance + prevRandBets))
            {
                trasnactedTimes += 1;
            }
        }

        if (trasnactedTimes <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }
    #endregion

    /// <summary>
    /// Throws when no stake can be doubled, meaning the first stake in dictionary order already
    /// exceeds balance. Partial doubling is allowed.
    /// </summary>
    public void ValidateDoubleBet()
    {
        int reqDoubleChips = 0;
        List<string> seatList = new List<string>();
        foreach (KeyValuePair<string, int> item in seatBetDict)
        {
            reqDoubleChips += item.Value;
            if (reqDoubleChips <= balance)
            {
                seatList.Add(item.Key);
            }
        }

        foreach (KeyValuePair<string, int> item in groupBetDict)
        {
            reqDoubleChips += item.Value;
            if (reqDoubleChips <= balance)
            {
                seatList.Add(item.Key);
            }
        }

        if (seatList.Count <= 0)
        {
            throw new NotEnoughCoinsException();
        }
    }

    /// <summary>
    /// Allows a repeat only if the snapshot total fits within balance plus current stakes, since
    /// those are refunded before the snapshot is charged. For example, balance 50 with 100 on the
    /// board cannot repeat a snapshot of 200 (200 &gt; 150).
    /// </summary>
    public void ValidateRebet()
    {
        int currentBet = 0;
        foreach (KeyValuePair<string, int> item in seatBetDict)
        {
            currentBet += item.Value;
        }
        int prevBet = 0;
        //now add up the repeatBet
        foreach (KeyValuePair<string, int> item in previousBet)
        {
            prevBet += item.Value;
        }
        foreach (KeyValuePair<string, int> item in groupBetDict)
        {
            currentBet += item.Value;
        }
        foreach (KeyValuePair<string, int> item in previousGroupBet)
        {
            prevBet += item.Value;
        }

        //check if we have exceeded the balance, the current bets being refunded first
        if (prevBet > balance + currentBet)
        {
            throw new NotEnoughCoinsException();
        }
    }

    #endregion

    /// <summary>
    /// Requests today's ticket history for this user and game from the game server's REST endpoint,
    /// with both date bounds set to local midnight in milliseconds since the Unix epoch. The "####"
    /// format writes that whole number without decimals. The request time is UTC with invariant
    /// culture, so the format does not depend on locale. LoadData parses the reply and prints
    /// according to printType.
    /// </summary>
    public void LoadHistory(PrintType printType)
    {
        DateTime origin = new DateTime(1970, 1, 1);
        DateTime today = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day); //12:00:00 AM
        TimeSpan sinceOrigin = (today - origin);

        string todayMillis = sinceOrigin.TotalMilliseconds.ToString("####");
        string requestTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);

        string getURL = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/gameserver/printerGameResultREST/printerGameResultREST/index?username=" +
            Galnevio.GameController.Instance.userName + "&game=" + gameID + "&gametype=2&fromDate="
            + todayMillis + "&toDate=" + todayMillis + "&"
            + "time=" + requestTime;

        Debug.Log(getURL);
        StartCoroutine(LoadData(getURL, printType));
    }

    /// <summary>
    /// Returns the response body once the request has finished, otherwise a fixed placeholder.
    /// LoadData only calls it after isDone is true.
    /// </summary>
    string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        else
        {
            return "not loaded";
        }

    }

    // LOAD HISTORY INFO
    IEnumerator LoadData(string url, PrintType printType)
    {
        // Waits for the request frame by frame. Any transport error ends the coroutine and keeps
        // the previous history list. A successful reply replaces the shared history with the
        // parsed "data" array.
        string data = string.Empty;
        WWW www = new WWW(url);

        while (!www.isDone)
        {
            yield return null;
        }


        if (www.error != null)
        {
            yield break;
        }
        data = jsonData(www);

        JsonData jsonD = LitJson.JsonMapper.ToObject(data);

        JsonData jsonArray = jsonD["data"];

        Galnevio.GameController.Instance.gameHistory.Clear();

        for (int i = 0; i < jsonArray.Count; i++)
        {
            // winChips, startChips and endChips are read as doubles and cast, so fractions are
            // truncated toward zero (12.9 becomes 12). Other fields must already be of the cast
            // type or LitJson throws.
            int tId = (int)jsonArray[i]["ticketId"];
            int pCs = (int)jsonArray[i]["playedChips"];
            int wCs = (int)(double)jsonArray[i]["winChips"];
            Boolean claimed = (Boolean)jsonArray[i]["claimed"];
            int gameId = (int)jsonArray[i]["gameId"];
            double comm = (double)jsonArray[i]["stokezPoints"];
            string LN = ((string)jsonArray[i]["luckyNo"]);
            int PSV = ((int)jsonArray[i]["bonusSpinVal"]);

            string drawTime = Galnevio.GameController.Instance.nextSpinHis;
            string ticketTime = ((string)jsonArray[i]["ticketTime"]);
            bool canceled = ((Boolean)jsonArray[i]["cancelled"]);
            bool hasBonus = ((Boolean)jsonArray[i]["bonusSpin"]);

            int sPoint = (int)(double)jsonArray[i]["startChips"];
            int ePoint = (int)(double)jsonArray[i]["endChips"];

            List<Bets> s1gameBets = new List<Bets>();
            List<Bets> s2gameBets = new List<Bets>();
            List<Bets> s3gameBets = new List<Bets>();
            List<GroupBets> groupBets = new List<GroupBets>();
            // The game id gets gameIDMark at its midpoint, as UpdateRoomID does: "12345" becomes
            // "12" + mark + "345".
            string gId = gameId.ToString();
            int mid = gId.Length / 2; //get the midpoint
            string firstHalf = gId.Substring(0, mid);
            string secondHalf = gId.Substring(mid, gId.Length - mid);
            gId = firstHalf + gameIDMark + secondHalf;
            for (int j = 0; j < jsonArray[i]["bets"].Count; j++)
            {
                string seatN = (string)jsonArray[i]["bets"][j]["seatNo"];
                int chipC = (int)jsonArray[i]["bets"][j]["chips"];
                Debug.Log(jsonArray[i]["bets"][j]);
                double payOut = (double)jsonArray[i]["bets"][j]["prize"];
                Bets gameBets = new Bets(seatN, chipC, payOut);
                // Bets are grouped by seat length into one-, two- and three-character lists, and
                // each list is then sorted by seat string for printing. Other lengths are dropped.
                if (seatN.Length == 1)
                {
                    s1gameBets.Add(gameBets);
                }
                else if (seatN.Length == 2)
                {
                    s2gameBets.Add(gameBets);
                }
                else if (seatN.Length == 3)
                {
                    s3gameBets.Add(gameBets);
                }
            }
            s1gameBets.Sort(delegate (Bets x, Bets y)
            {
                return x.seatNo.CompareTo(y.seatNo);
            });

            s2gameBets.Sort(delegate (Bets x, Bets y)
            {
                return x.seatNo.CompareTo(y.seatNo);
            });

            s3gameBets.Sort(delegate (Bets x, Bets y)
            {
                return x.seatNo.CompareTo(y.seatNo);
            });
            for (int j = 0; j < jsonArray[i]["groupBets"].Count; j++)
            {
                string group = (string)jsonArray[i]["groupBets"][j]["group"];
                string seatN = (string)jsonArray[i]["groupBets"][j]["seatNo"];
                int chipC = (int)jsonArray[i]["groupBets"][j]["chips"];
                double payout = (double)jsonArray[i]["groupBets"][j]["prize"];
                GroupBets gBet = new GroupBets(group, seatN, chipC, payout);
                groupBets.Add(gBet);
            }
            GameHistory gHisty = new GameHistory(gId, pCs, wCs, claimed, tId, s1gameBets, s2gameBets, s3gameBets, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets, hasBonus);
            Galnevio.GameController.Instance.gameHistory.Add(gHisty);
        }

        // Printing happens only when enabled. BETSAVED prints the ticket whose id matches the
        // controller's current ticket id, AUTO_CLAIM prints this game's tickets, ALL_CLAIM prints
        // the claimed list. Other types only refresh the history.
        if (UIManager.Instance.printTicket)
        {
            switch (printType)
            {
                case PrintType.BETSAVED:
                    foreach (GameHistory gh in Galnevio.GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == Galnevio.GameController.Instance.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, printType, 0);
                        }
                    }
                    break;

                case PrintType.AUTO_CLAIM:
                    PrintTickets(printType);
                    break;

                case PrintType.ALL_CLAIM:
                    PrintAllTickets(printType);
                    break;
            }
        }
    }

    /// <summary>
    /// Prints every history entry whose gameId equals this screen's gameID, passing a running index
    /// so the print job can tell the tickets in the batch apart.
    /// </summary>
    private void PrintTickets(PrintType printType)
    {
        int count = 0;
        foreach (GameHistory gh in Galnevio.GameController.Instance.gameHistory)
        {
            if (gh.gameId == gameID)
            {
                UIManager.Instance.printJob.CreateData(gh, printType, count);
                count++;
            }
        }
    }

    /// <summary>
    /// Prints in the order of the controller's claimed-ticket list, passing each ticket's position
    /// in that list as the index. Ids missing from history are skipped, and a duplicated history
    /// entry is printed once per copy.
    /// </summary>
    private void PrintAllTickets(PrintType printType)
    {
        for (int i = 0; i < Galnevio.GameController.Instance.allClaimTickets.Count; i++)
        {
            foreach (GameHistory gh in Galnevio.GameController.Instance.gameHistory)
            {
                if (gh.ticketId == Galnevio.GameController.Instance.allClaimTickets[i])
                {
                    UIManager.Instance.printJob.CreateData(gh, printType, i);
                }
            }
        }
    }
}
}
