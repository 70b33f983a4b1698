/*
 * Runs one player's betting rounds on a two-wheel card table. Stakes per seat live in seatBetDict
 * and stakes per group in groupBetDict, and every stake, undo, double, repeat or random bet moves
 * chips between the shared balance and inPlay until SendAllBetRequest sends the whole set to the
 * server. Server replies arrive through the Update*Response methods: UpdateInitResponse and
 * UpdateResetResponse start the StartCountdown coroutine, which closes betting and refunds unsent
 * stakes at five seconds, and UpdateLuckyResponse queues WaitForGameOver. That coroutine waits for
 * the timer to reach zero, spins the wheels to the lucky number and, through Highlight, reveals
 * the result, the win and the history. Claim, cancel and print replies update the balance and may
 * download the day's tickets over HTTP for the print job. Start must build the section seat lists
 * before any random bet, and Init must run before any bet because it creates the bet dictionaries
 * and wires the buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Galnevio;
using System.Linq;
using Sfs2X.Entities.Data;
using System;
using LitJson;
using GameUtils;
using UnityEngine.SceneManagement;
using System.Globalization;
namespace SC1
{
    public class GameJoker16C : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// True while the round accepts stakes. The clear, double, single, group, row or column,
        /// random and repeat request methods return at once when it is false. StartCountdown and
        /// DisableUI set it false once five or fewer seconds remain, UpdateResetResponse sets it
        /// true, and UpdateInitResponse sets it from the remaining time.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Keeps the StartCountdown loop running, together with a positive gameTime. The loop sets
        /// it false when the timer reaches zero and StopGame clears it. UpdateResetResponse sets it
        /// true for each new round, and UpdateInitResponse copies the server's value.
        /// </summary>
        private bool gameStarted;
        private string rules;
        /// <summary>
        /// Per-seat caps set by UpdateInitResponse and read only by SendRandomBetRequest, which
        /// picks the cap by key length: one character uses singleBetLimit, two use doubleBetLimit
        /// and three use tripleBetLimit. Manual bets are held to the fixed 10000 in
        /// ValidateSingleBet instead.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;
        public GameObject betSlotInfoLayer;

        [Space(7, order = 0), Header("plays Buttons", order = 1)]
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button betBtn;
        public Sprite BtnEnabled;

        [Space(7, order = 0), Header("rotation Controller", order = 1)]
        public WheelSC wheel;
        public HighLightSC highlight;
        private Animator infoAnimator;
        public Text txtInPlay, winTxt, winNameTxt, txtTimer, txtMsg, txtRoomID;
        /// <summary>
        /// Overlays that UpdateMsg and EnableBlocker switch on when betting closes and off when it
        /// opens. ButtonBlocker2 may be left unassigned because every use tests it first, but
        /// ButtonBlocker is used without a check and must be set.
        /// </summary>
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Transform Result;
        public GameObject scoreCadAnim;
        public Transform[] gamePlayHis;
        /// <summary>
        /// Sprite tables indexed by the two digits of a result string: the first digit picks from
        /// CardValueI and the second from CardSuiteI. Both arrays therefore need an entry for every
        /// digit the server can send.
        /// </summary>
        public Sprite[] CardSuiteI;
        public Sprite[] CardValueI;
        public Sprite normalSprite, betSprite, winSprite;
        public Image playWinWI;
        public Text Balance;
        /// <summary>
        /// Seconds left in the round. UpdateGameTimer lowers it under lock_ and never below zero,
        /// StartCountdown drives it, and WaitForGameOver polls it each frame to know when to spin
        /// the wheels.
        /// </summary>
        public int gameTime { get; set; }

        public InstructionPanelSC instructionPanel;

        [Space(7, order = 0), Header("Default Chip on Load", order = 1)]
        public Transform chipHighlight;
        public BetChipSC[] selectedChip;
        /// <summary>
        /// curChip is the stake added per click and per seat by every bet method. Init and Reset
        /// set it from the first entry of selectedChip.
        /// </summary>
        [HideInInspector]
        public int curChip { get; set; }

        public Button[] secLeftRandom;
        public Sprite randSpritesDisabled;
        public bool FirstGame = false;
        public GameObject chipVPrefab;

        public Transform rowButtonPanel, columnButtonPanel, betButtonContainer;
        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();
        /// <summary>
        /// seatBetDict maps a seat key to its total stake this round, and groupBetDict does the
        /// same for group keys. previousBet and previousGroupBet are the snapshots
        /// SendAllBetRequest takes and SendRebetRequest replays. Init creates all four, so no bet
        /// method may run before it.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }

        /// <summary>
        /// The outer and middle wheel children and their spin scripts, looked up by name in Init.
        /// The first wheel is spun with index 1 for the card value digit and the second with index
        /// 2 for the suite digit.
        /// </summary>
        [HideInInspector]
        public GameObject spinWheelCtrl0, spinWheelCtrl1;
        [HideInInspector]
        public SpinWheelnew spinScriptCS0, spinScriptCS1;

        /// <summary>
        /// Chips staked this round and not yet sent. Each stake moves its amount from balance to
        /// inPlay and each refund moves it back; for example, balance 500 and a 20 chip give 480
        /// and 20. BetBtnPressed and UpdateStopBettingResponse set it to zero without a refund once
        /// the stakes are sent.
        /// </summary>
        public int inPlay { get; set; }
        public GameObject winDialogPrefab;
        public GameObject windialog2X;
        /// <summary>
        /// The round's multiplier. UpdateInitResponse forces the value to 1 outside power mode, and
        /// UpdateLuckyResponse turns the mode on only for a value above 1. ShowWinDialog and
        /// CloseWinDialog use the 2X dialog only when the value is above 1.
        /// </summary>
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }
        public InfoPanel infoPanel;

        /// <summary>
        /// Reads and writes the balance held on the GameController singleton, so each change here
        /// is seen by every reader of GameController.Instance.balance. Setting it does not redraw
        /// the label; callers follow up with UpdateBalance.
        /// </summary>
        public int balance
        {
            get
            {
                return GameController.Instance.balance;
            }
            set
            {
                GameController.Instance.balance = value;
            }
        }

        /// <summary>
        /// Static, so one list is shared by every instance of this class. clrAction and DisablePlay
        /// walk both lists to reset or lock each button.
        /// </summary>
        public static List<ButtonSC> betButtons = new List<ButtonSC>();

        public static List<GroupButtonSC> grpButtons = new List<GroupButtonSC>();
        public Transform GetResult()
        {
            // Unity's bool conversion of a UnityEngine.Object makes this return null, without
            // throwing, when Result is unassigned or destroyed.
            Transform result = null;
            if (Result)
            {
                result = Result.transform;
            }
            return result;
        }
        public GameObject betChipPrefab;
        /// <summary>
        /// Keyed by each entry's position in the last history list received, 0 for the first.
        /// ShowSpinHistory uses the key as the slot index into gamePlayHis, so the list must not be
        /// longer than that array.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        /// <summary>
        /// Seat keys for each of the six sections, filled once by the InitSec methods that Start
        /// calls. GenRandomBet and ValidateRandBet copy them as the pool a random bet draws seats
        /// from.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// How many seats each random button draws: button i draws sec2RandBetChips[i] seats, so
        /// the second button draws 6. initRandomBetUI reads one entry per button, which allows
        /// secLeftRandom at most four buttons.
        /// </summary>
        private int[] sec2RandBetChips = new int[] { 4, 6, 8, 10 };
        /// <summary>
        /// Chooses the block of 100 section 3 keys that a random bet draws from; index 2 covers
        /// "200" to "299". It must be 0 to 9, since section3Slots holds 1000 keys.
        /// </summary>
        public int tripleBetTabIndex { get; set; }
        public GameObject winDialog { get; set; }
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        /// <summary>
        /// HighlightWonNumber resets totalBetWinChips and sets it from the server's total, and
        /// ShowWinDialog shows that figure in the 2X dialog.
        /// </summary>
        public int totalBetWinChips { get; set; }
        public Text currentDateT;
        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle, printT;

        public Text drawTimeText;
        public Text gameVersion;

        public Image timerImage;
        public GameObject balAnimPanel;

        public Toggle autoClaimTog
        {
            get { return autoClaimToggle; }
        }
        /// <summary>
        /// Sends the claim only for a non-empty ticket ID. Init adds a second click listener that
        /// empties the input field after this one runs, so the field is cleared even when nothing
        /// was sent.
        /// </summary>
        public void Claim()
        {
            string tID = ticketIDF.text;
            if (tID != string.Empty && tID != null)
            {
                UIManager.Instance.ClaimTicket(tID);
            }
        }
        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }
        /// <summary>
        /// Flips the shared printTicket flag rather than reading the toggle's new value, mirrors
        /// the flag onto the toggle, and saves it through UIManager.
        /// </summary>
        public void PrintToggle()
        {
            if (UIManager.Instance.printTicket)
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
        public void UpdateDrawTime(string v)
        {
            drawTimeText.text = v;
        }
        /// <summary>
        /// Builds the slot lists here, before any random bet can read them. FirstGame marks that no
        /// round has been reset yet; UpdateResetResponse clears it.
        /// </summary>
        void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
            gameVersion.gameObject.SetActive(false);
            FirstGame = true;
            UpdateGameVersion();
        }

        private void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }


        void Update()
        {
            // Redrawn every frame from the local clock, as day-month-year followed by a 12-hour
            // time with AM or PM.
            currentDateT.text = System.DateTime.Now.ToString("dd-MM-yyyy") + " " + System.DateTime.Now.ToString("hh:mm:ss tt");
        }
        public void ResetHighlight()
        {
            highlight.GetComponent<HighLightSC>().Reset();
        }

        /// <summary>
        /// Runs when the screen opens and before any bet. It wires the buttons, creates the four
        /// bet dictionaries, builds the value chips and the win dialog, and locks Clear, Double,
        /// Repeat and Bet until stakes exist. Only the auto-claim toggle and the claim button lose
        /// their old listeners first; the print toggle and the five play buttons get their
        /// listeners added again on each call.
        /// </summary>
        public void Init(string rName)
        {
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
            claimBtn.onClick.RemoveAllListeners();
            claimBtn.onClick.AddListener(() => { Claim(); });
            claimBtn.onClick.AddListener(() => { ticketIDF.text = string.Empty; });
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
            DisableStartAnimPanel();
            infoPanel.EnablePanel(false);
            clearBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.UNDO); ClearBtnPressed(); });
            rebetBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); RepeatBtnPressed(); });
            doubleUpBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); DoubleBtnPressed(); });
            infoBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); InfoBtnPressed(); });
            betBtn.onClick.AddListener(() => { AudioManager.Instance.PlayMusic(Music.BUTTON); BetBtnPressed(); });
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);

            ResetHighlight();
            highlight.EnablePanel(false);
            infoAnimator = infoBtn.GetComponent<Animator>();
            // The first chip starts selected: its flag is set, the highlight frame moves onto it,
            // and curChip takes its value.
            selectedChip[0].selected = true;
            chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
            curChip = selectedChip[0].chips;

            // dial spin wheel
            initRandomBetUI(secLeftRandom, sec2RandBetChips, 5);

            // The wheel's children must be named "outerWheel" and "midWheel". Transform.Find
            // returns null for a missing name, and the gameObject access would then throw.
            spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
            spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));


            //chip prefab instantiate
            int rowChipPanelIndex = rowButtonPanel.childCount;
            // Adds one value chip per row group button and links it through valueChipG. The image
            // alpha is 0, so only the "Play" label shows; the label is inset by 5 on each side and
            // turned black.
            for (int i = 0; i < rowChipPanelIndex; i++)
            {
                GameObject valueChip = Instantiate(chipVPrefab, rowButtonPanel.GetChild(i));
                valueChip.transform.localPosition = new Vector3(0, 0);
                valueChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                rowButtonPanel.GetChild(i).GetComponent<GroupButtonSC>().valueChipG = valueChip;
                valueChip.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                valueChip.transform.GetChild(0).GetComponent<Text>().text = "Play";
                valueChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                valueChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                valueChip.transform.GetChild(0).GetComponent<Text>().color = Color.black;
            }
            int colChipPanelIndex = columnButtonPanel.childCount;
            for (int i = 0; i < colChipPanelIndex; i++)
            {
                // Column chips get the same treatment but sit 17.5 to the right of and 7.5 below
                // the button's centre.
                GameObject valueChip = Instantiate(chipVPrefab, columnButtonPanel.GetChild(i));
                columnButtonPanel.GetChild(i).GetComponent<GroupButtonSC>().valueChipG = valueChip;
                valueChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                valueChip.transform.localPosition = new Vector3(17.5f, -7.5f);
                valueChip.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                valueChip.transform.GetChild(0).GetComponent<Text>().text = "Play";
                valueChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(5, -5);
                valueChip.transform.GetChild(0).GetComponent<RectTransform>().offsetMax = new Vector2(-5, 5);
                valueChip.transform.GetChild(0).GetComponent<Text>().color = Color.black;
            }
            int betButtonContainerChildIndex = betButtonContainer.childCount;
            for (int i = 0; i < betButtonContainerChildIndex; i++)
            {
                // Single-seat chips sit 20 below the button, and their label keeps the prefab's
                // insets and colour.
                GameObject valueChip = Instantiate(chipVPrefab, betButtonContainer.GetChild(i));
                valueChip.transform.localPosition = new Vector3(0, -20);
                betButtonContainer.GetChild(i).GetComponent<ButtonSC>().valueChipG = valueChip;
                valueChip.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 40);
                valueChip.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                valueChip.transform.GetChild(0).GetComponent<Text>().text = "Play";
            }

            // Init makes one win dialog and parents it under betSlotInfoLayer. SetParent keeps
            // world scale by default, so the local scale is reset to 1 afterwards.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<WinDialogSC>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1, 1, 1);

            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);

            scoreCadAnim.SetActive(false);
        }

        /// <summary>
        /// Takes a two-digit result string: "27" shows CardValueI[2] and CardSuiteI[7]. An empty
        /// string hides both images. Any other string shorter than two characters, or one holding a
        /// non-digit, makes Substring or int.Parse throw.
        /// </summary>
        public void UpdateResult(string number)
        {
            if (number != string.Empty)
            {
                Result.GetChild(0).GetComponent<Image>().enabled = true;
                Result.GetChild(1).GetComponent<Image>().enabled = true;
                int cardValue = int.Parse(number.Substring(0, 1));
                int cardSuite = int.Parse(number.Substring(1, 1));
                Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[cardValue];
                Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSuite];
            }
            else
            {
                Result.GetChild(0).GetComponent<Image>().enabled = false;
                Result.GetChild(1).GetComponent<Image>().enabled = false;
            }

        }

        /// <summary>
        /// Gives each button a listener that calls RandBet with the fixed section and the button's
        /// own seat count. randomChip is copied inside the loop so each lambda keeps its own value:
        /// button 0 calls RandBet(5, 4) and button 3 calls RandBet(5, 10).
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                randButtons[i].onClick.AddListener(() => { RandBet(section, randomChip); });
            }
        }

        /// <summary>
        /// clear button value
        /// </summary>
        public void ClearGroupButtonValue()
        {
            // FindObjectsOfType returns only active objects, so group buttons on inactive panels
            // keep their values.
            var grpButton = FindObjectsOfType<GroupButtonSC>();
            foreach (var grpbtn in grpButton)
            {
                grpbtn.clearV();
            }
        }
        /// <summary>
        /// update group button amount
        /// </summary>
        public void UpdateTotalBalanceGroup()
        {
            var grpButton = FindObjectsOfType<GroupButtonSC>();
            foreach (var grpbtn in grpButton)
            {
                grpbtn.UpdateTotalAmount();
            }
        }
        /// <summary>
        /// Only redraws the label and tells UIManager. It does not change balance, so callers set
        /// the balance first.
        /// </summary>
        public void UpdateBalance(int data)
        {
            Balance.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// request to validate and generate random bets for certain section
        /// </summary>
        /// <param name="section"></param>
        /// <param name="randomChip"></param>
        public void RandBet(int section, int randomChip)
        {
            // GenRandomBet does the work and reports its own exceptions through OnError. Its
            // result decides the extra alert: FULL shows nothing, while PARTIAL and NONE show the
            // not-enough-points message and the alert.
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RandomBet result = GenRandomBet(section, randomChip, OnError);
            bool shouldShowWarning = false;
            bool showMaxLimitWarning = false;
            switch (result)
            {
                case RandomBet.FULL:
                    shouldShowWarning = true;
                    break;
                case RandomBet.PARTIAL:
                    shouldShowWarning = true;
                    showMaxLimitWarning = true;
                    break;
                case RandomBet.NONE:
                    shouldShowWarning = false;
                    break;
            }
            if ((!shouldShowWarning) || showMaxLimitWarning)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        public void OnError(Exception e)
        {
            // Picks the message by exception type. MaxLimitReachedException shows the max-limit
            // text; every other exception, NotEnoughCoinsException included, shows the
            // not-enough-points alert.
            if (e is MaxLimitReachedException)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText(Constants.MAX_LIMIT_REACHED);
            }
            else
            {
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }
        public void OnClearLeftRandom()
        {
            // Gives every random button the disabled sprite without changing whether it can be
            // clicked.
            int index = 0;
            foreach (Button randBtn in this.secLeftRandom)
            {
                randBtn.GetComponent<Image>().sprite = this.randSpritesDisabled;
                index++;
            }
        }
        public GameObject GetSeatBySeatNo(string seatNo)
        {

            // Seat keys double as GameObject names. GameObject.Find searches only active objects
            // and returns null when none matches.
            return GameObject.Find(seatNo);

        }

        public void HighlightWonNumber(string number, int totalWin, int singleWin, int doubleWin, int tripleWin)
        {
            // Plays the animation of the winning seat, found by the name made of the result's
            // first two characters; a missing object makes the call throw. Only totalWin drives
            // the rest: above zero it redraws the balance, plays the balance animation and the win
            // sound, and shows the win dialog four seconds later. Close-game and Info are
            // re-enabled whether or not the player won.
            singleBetWinChips = 0;
            totalBetWinChips = 0;
            string cardValue = number.Substring(0, 1);
            string cardSuite = number.Substring(1, 1);

            GameObject seatObj = GameObject.Find(cardValue + cardSuite);

            seatObj.GetComponent<ButtonSC>().PlayAnimation();

            totalBetWinChips = totalWin;
            if (totalBetWinChips > 0)
            {
                UpdateBalance(balance);
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);
                SwitchSpritePlayWin(true);
                AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
                StartCoroutine(winHighLight(totalWin, number));
            }

            if (ButtonBlocker2) ButtonBlocker2.gameObject.SetActive(false);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        private void ShowStartAnimPanel()
        {
            // A name-based Invoke hides the panel again 1.25 seconds later, so
            // DisableStartAnimPanel must keep that name.
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel",1.25f);
        }

        private void DisableStartAnimPanel()
        {
            balAnimPanel.SetActive(false);
        }

        public void SwitchSpritePlayWin(bool b)
        {
        }

        IEnumerator winHighLight(int totalWin, string number)
        {
            yield return new WaitForSeconds(4f);
            ShowWinDialog();
        }

        public void ShowWinDialog()
        {
            // Shows only the 2X dialog, and only when the multiplier is above 1. CloseWinDialog
            // closes it after 7 seconds and picks the dialog by the same test.
            if (powerSpinValue > 1)
            {
                Windialog2X wd2x = windialog2X.GetComponent<Windialog2X>();
                wd2x.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                wd2x.EnableDialog(true);
                Invoke("CloseWinDialog", 7f);
            }
        }
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
            else
            {
                winDialog.GetComponent<WinDialogSC>().EnableDialog(false);
            }
        }

        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            // The enabled sprite is set only when enabling. Disabling changes interactable alone
            // and leaves the sprite as it was, and Info never changes sprite.
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable) clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    clearBtn.interactable = enable;
                    break;

                case ButtonType.DOUBLE:
                    if (enable) doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable) rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    rebetBtn.interactable = enable;
                    break;

                case ButtonType.BET:
                    if (enable) betBtn.GetComponent<Image>().sprite = BtnEnabled;
                    betBtn.interactable = enable;
                    break;
            }
        }
        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        public void EnableScoreAnim()
        {
        }
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            // Fills history slot index from a two-character result such as "27"; a result of any
            // other length leaves the slot as it is. A bonus of 0 or 1 hides the badge, and a
            // larger bonus shows powerValSprite[bonus - 1], so bonus 3 uses entry 2. The index
            // must fall inside gamePlayHis, because the length test only skips an empty array.
            if (data.Length == 2)
            {
                int cardValue = int.Parse(data.Substring(0, 1));
                int cardSuite = int.Parse(data.Substring(1, 1));

                if (gamePlayHis.Length > 0)
                {
                    gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Image>().sprite = CardValueI[cardValue];
                    gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[cardSuite];
                    if (bonus != 1 && bonus != 0)
                    {
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = wheel.GetComponent<WheelSC>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                    }
                    else
                    {
                        gamePlayHis[index].transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// update play for chips
        /// </summary>
        /// <param name="chips"></param>
        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }

        public void ClearBtnPressed()
        {
            SendClearRequest();
        }
        public void BetBtnPressed()
        {
            // Sends the stakes first, then clears the board with betClr true. That zeroes inPlay
            // without a refund, since those chips are now on the ticket. The clear is skipped when
            // betting is closed.
            SendAllBetRequest();
            SendClearRequest(true);
        }
        public void RepeatBtnPressed()
        {
            SendRebetRequest(OnError);
        }
        public void InfoBtnPressed()
        {
            infoPanel.OnInfoPressed();
        }
        public void DoubleBtnPressed()
        {

            SendDoubleRequest(OnError);
        }

        public void CancelTweens()
        {
            wheel.CancelTweens();
        }
        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            // These four wrappers pass the two values to the wheel in the opposite order: value
            // first, then mode.
            wheel.ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }
        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
        }
        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }

        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }
        public void ShowInstructionpanel()
        {
            instructionPanel.EnablePanel(true);
            // A name-based Invoke of hideInstruction hides the panel again after 3 seconds.
            Invoke("hideInstruction", 3);
        }
        void hideInstruction()
        {
            instructionPanel.EnablePanel(false);
        }
        public void UpdateRoomID(string roomid)
        {
            // Inserts "SC" in the middle, with the shorter half first. For "12345" the length is
            // 2, so "12" + "SC" + "345" makes "12SC345". A one-character ID such as "7" becomes
            // "7SC", and an empty ID becomes "SC".
            if (roomid.Length >= 2)
            {
                var length = roomid.Length / 2;
                var start = roomid.Substring(0, length);
                string end = roomid.Substring(length, roomid.Length - length);
                roomid = start + "SC" + end;
            }
            else
            {
                roomid = roomid + "SC";
            }
            txtRoomID.text = roomid;
        }
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                // D2 pads to two digits, so 7 shows as "07". With hide set, neither the text nor
                // the timer image changes.
                txtTimer.text = sec.ToString("D2");
                Timer.Instance.updateImageTimer(sec);
            }
        }

        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            // true opens betting: the place-your-chips text and sound play and the blockers are
            // hidden. false closes it: the no-more-play text shows and the blockers go up.
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2) ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                if (ButtonBlocker2) ButtonBlocker2.gameObject.SetActive(false);
            }
        }


        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2) ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                if (ButtonBlocker2) ButtonBlocker2.gameObject.SetActive(false);
                ButtonBlocker.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// update all game variable
        /// </summary>
        /// <param name="balance"></param>
        /// <param name="roomID"></param>
        /// <param name="gameTime"></param>
        /// <param name="rules"></param>
        /// <param name="singleBetLimit"></param>
        /// <param name="doubleBetLimit"></param>
        /// <param name="tripleBetLimit"></param>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            // Applies the server's state on joining. It sets the timer, places the wheels on the
            // latest result, draws the history, closes betting when five or fewer seconds remain,
            // stores the limits and the multiplier, and starts the countdown.
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            GameController.Instance.responceTime = DateTime.Now;
            // Network lag correction. The whole seconds between the request and this response are
            // taken off the server's game time before the countdown starts.
            TimeSpan elapsedTime = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                // The cast truncates, so 30 seconds with 2.7 seconds elapsed leaves 28. A game
                // time of zero or less is left unchanged.
                gameTime -= (int)elapsedTime.TotalSeconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");
            string luckyNo = string.Empty;
            int index = 0;
            // Rebuilds the history from scratch. Only the first entry, the latest result, moves
            // the wheels, and it moves them at once using the raw digits: "27" puts the outer
            // wheel on "2" and the middle wheel on "7". StartWheelRotation instead reduces the
            // suite digit first.
            spinHistoryDict.Clear();
            index = 0;
            foreach (SpinHistory item in spinHistory)
            {
                spinHistoryDict.Add(index, item);
                if (index == 0)
                {
                    luckyNo = item.luckyNo;
                    Debug.Log(luckyNo + " lucky");
                    var cardValue = Convert.ToInt32(luckyNo.Substring(0, 1));
                    var cardSuite = Convert.ToInt32(luckyNo.Substring(1, 1));
                    var sec1 = Convert.ToInt32(luckyNo.Substring(0, 1));
                    Debug.Log(cardValue + " " + cardSuite + " " + sec1);
                    spinScriptCS0.temp = cardValue;
                    spinScriptCS1.temp = cardSuite;
                    spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                    spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                }
                index++;
            }
            ShowSpinHistory();
            // With five or fewer seconds left, betting closes at once; StartCountdown uses the
            // same threshold.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI();
            }
            else playstatus = true;

            // The label is drawn from the parameter here. The shared balance itself is stored
            // further down, before the second UpdateBalance.
            UpdateBalance(balance);
            UpdateRoomID(roomID);
            UpdateTimer(gameTime);
            UpdatePlayForChips(inplay);
            UpdateMsg(playstatus);
            UpdateDrawTime(nextSpin);

            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            // Outside power mode the value is 1.
            if (powerSpinMode) this.powerSpinValue = powerSpinValue;
            else
            {
                powerSpinValue = 1;
                this.powerSpinValue = powerSpinValue;
            }

            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            this.balance = balance;
            UpdateBalance(balance);
            // Keeps the enumerator so UpdateResetResponse can stop this countdown before starting
            // the next one.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateCurrentTimeResponse(int sec)
        {

        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {

        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            // The multiplier alone decides the mode: a value above 1 turns it on. The new history
            // is stored but not drawn until Highlight calls ShowSpinHistory. Any earlier pending
            // result coroutine is stopped, so only the latest lucky number plays once the timer
            // reaches zero.
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1) powerSpinMode = true;
            else powerSpinMode = false;
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null) StopCoroutine(waitForGame);
            waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA, hasWin, bal);
            StartCoroutine(waitForGame);

        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {

        }
        public void UpdateStopResponse()
        {

        }
        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {

        }

        /// <summary>
        /// Hold the running countdown and the pending result coroutine, so later responses can stop
        /// them before starting new ones.
        /// </summary>
        IEnumerator countdownTimerCo;
        IEnumerator waitForGame;

        public void UpdateResetResponse(ResetData rData)
        {
            // Starts a new round. The old countdown is stopped and a fresh enumerator made, but it
            // is started only at the end, after gameStarted and gameTime are set, because its loop
            // exits at once unless both allow it.
            if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);

            // inPlay is zeroed before the SendClearRequest below, so that call refunds nothing.
            // StartCountdown has already refunded unsent stakes at five seconds.
            inPlay = 0;
            if (FirstGame) FirstGame = false;
            // previousBet and previousGroupBet keep the stakes SendAllBetRequest sent last round;
            // clrAction below enables Repeat when they hold any.
            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);

            // clrAction still sees the last round's seatBetDict here; it is emptied a few steps
            // later.
            clrAction();
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);

            GameController.Instance.lagProcessed = false;
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            UpdateDrawTime(rData.nextSpin);
            // Runs with playstatus now true, so it resets the group values and empties both bet
            // dictionaries for the new round.
            SendClearRequest();
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {

        }
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            // Repeat becomes available once a snapshot exists. A ticket ID of "0" means the save
            // failed; any other ID is shown with the saved message and printed when printing is
            // on. Either way, the server's balance then replaces the local one.
            if (previousBet.Count > 0 || previousGroupBet.Count > 0) EnablePlayButton(ButtonType.REPEAT, true);
            Debug.Log(ticketID + " bet saved");
            if (ticketID == "0")
            {
                UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            }
            else
            {
                UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);
                if (UIManager.Instance.printTicket)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED);
                }

            }
            string createdTime = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");
            this.balance = balance;
            UpdateBalance(balance);
        }

        public void UpdateClaimTicketResponse(string ticketID, int bal)
        {
            // "0" and "1" are both refusals and leave the balance unchanged. On success the
            // server's balance is applied and every history entry whose ticket ID matches as text
            // is printed. The history tab is refreshed if the info panel is open.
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
                   
                    foreach (var gamehistory in GameController.Instance.gameHistory)
                    {
                        if(gamehistory.ticketId.ToString()==ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gamehistory, PrintType.CLAIM);
                        }
                    }
                }
            }
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }
        public void UpdateAutoClaimResponse(bool autoC)
        {
            // Only re-enables both auto-claim controls; the server's value autoC is just logged.
            Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
            autoClaimToggle.interactable = true;
            UIManager.Instance.autoClaimCheckBox.interactable = true;

            Debug.Log(autoC + " auto claim");
        }

        public void UpdateClaimTodayTicketResponse(int bal)
        {
            // The printed tickets are not taken from memory here. LoadHistory downloads today's
            // history first, and LoadData prints them with ALL_CLAIM once the data arrives.
            balance = bal;
            UpdateBalance(balance);
            if (UIManager.Instance.printTicket)
            {
                LoadHistory(PrintType.ALL_CLAIM);
            }
            UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        public void UpdateDeleteResponse(string tid, int balance)
        {
            // Applies the server's balance even when the cancel failed. The matching multi-bet
            // entry is then dropped: when several entries match, the last one is removed, and when
            // none match, Remove is passed null.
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
                    infoPanel.OnHistoryPressed();
                }
                if (UIManager.Instance.printTicket)
                {
                    foreach (var gamehistory in GameController.Instance.gameHistory)
                    {
                        if (gamehistory.ticketId.ToString()==tid)
                        {
                            UIManager.Instance.printJob.CreateData(gamehistory, PrintType.CANCEL);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            MultiBet removeb = null;
            foreach (var item in GameController.Instance.multiBetHistory)
            {
                if (item.ticketID == tid)
                {
                    removeb = item;
                }
            }
            GameController.Instance.multiBetHistory.Remove(removeb);
        }

        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);

        }
        public void UpdateBetErrorResponse()
        {

        }
        public void UpdateStopBettingResponse()
        {
            // Raises the blockers without a message, sends whatever is staked, and then drops
            // inPlay without a refund, since those chips are now sent.
            DisableUI(false);
            SendAllBetRequest();
            inPlay = 0;
        }
        public void UpdateBetNotSavedResponse(int bal)
        {

        }
        public void UpdateClearResponse(int bal, int betInplay)
        {

        }

        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
        {

        }
        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {

        }
        public void UpdateTransferPointResponse(int tPoint)
        {

        }
        public void UpdateAdjustPointResponse(int aPoint)
        {

        }

        /// <summary>
        /// counts the game timer down once a second while the game is running
        /// </summary>
        public IEnumerator StartCountdown()
        {
            // Each pass waits one second, takes one second off and redraws. From five seconds on,
            // betting is closed; at exactly five, any unsent stake is refunded and the board
            // cleared, so balance 900 with 100 in play becomes 1000 with 0. When the round starts
            // at five or less, the equality never matches and this refund is not made here. The
            // loop ends when gameTime reaches 0.
            while (gameTime > 0 && gameStarted == true)
            {
                yield return new WaitForSeconds(1.0f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime <= 5)
                {
                    playstatus = false;
                    if (gameTime == 5)
                    {
                        balance += inPlay;
                        seatBetDict.Clear();
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        Clear();
                    }
                }
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                // Clamps at zero, so 3 seconds minus 5 gives 0.
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }
        }
        public void clrAction()
        {
            // Resets every single and group button, then sums the stakes that seatBetDict holds
            // for their keys, group buttons included. Repeat follows whether a snapshot exists.
            // Clear and Double are turned off when the sum is 0 but are not turned on here, and
            // Info is enabled in every case.
            int totalSeat = 0;
            foreach (ButtonSC button in betButtons)
            {
                button.clear();
                if (seatBetDict.ContainsKey(button.seat))
                {
                    totalSeat += seatBetDict[button.seat];
                }
            }
            foreach (GroupButtonSC button in grpButtons)
            {
                button.clear();
                if (seatBetDict.ContainsKey(button.seat))
                {
                    totalSeat += seatBetDict[button.seat];
                }
            }
            if (previousBet.Count > 0 || previousGroupBet.Count > 0) EnablePlayButton(ButtonType.REPEAT, true);
            else EnablePlayButton(ButtonType.REPEAT, false);
            if (totalSeat <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// update text color
        /// </summary>
        /// <param name="text"></param>
        /// <param name="color"></param>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            // Tweens the image's colour to the target over 0.3 seconds through LeanTween; a null
            // image is skipped.
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, .3f);
            }
        }

        public void DisablePlay(bool enable)
        {
            // Passes the flag to every single and group button's clearPlay; DisableUI passes true.
            GameController gameController = GameController.Instance;
            foreach (ButtonSC btn in betButtons)
            {
                btn.clearPlay(enable);
            }
            foreach (GroupButtonSC btn in grpButtons)
            {
                btn.clearPlay(enable);
            }
        }

        private void DisableUI(bool notification = true)
        {
            // With notification true, betting closes through UpdateMsg with the no-more-play text;
            // with false, only the blockers go up. In both cases the close-game button, the info
            // dialog and all five play buttons are shut and the bet buttons locked.
            playstatus = false;
            if (notification)
                UpdateMsg(playstatus);
            else
                EnableBlocker(true);
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            DisablePlay(true);
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
        }
        public void Clear()
        {
            // With both dictionaries empty, clrAction's sum is 0, so Clear and Double end up
            // disabled.
            seatBetDict.Clear();
            groupBetDict.Clear();
            clrAction();
        }
        /// <summary>
        /// when game is over show the lucky number and initiate the all count down
        /// </summary>
        /// <param name="lucky"></param>
        /// <param name="winAmount"></param>
        /// <param name="totalWin"></param>
        /// <param name="hasWin"></param>
        /// <param name="balance"></param>
        /// <returns></returns>
        IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            // Waits one frame at a time until the countdown has run out. On a win, the server's
            // balance and win amount are applied and the split into single, double and triple wins
            // is passed on. The wheels then spin to the lucky number.
            while (gameTime > 0)
            {

                yield return null;
            }

            int win = 0;

            int singleW = 0;
            int doubleW = 0;
            int tripleW = 0;

            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                UpdateWonChips(win.ToString());
            }
            else
            {
                winTxt.text = string.Empty;
            }

            ResetHighlight();

            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }
        IEnumerator updateWin(int win)
        {
            // Blanks the win text and shows the amount 11 seconds later.
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }

        #region RANDOM BET SECTION

        /// <summary>
        /// generate random bet for selection
        /// </summary>
        /// <param name="section"></param>
        /// <param name="chip"></param>
        /// <param name="onError"></param>
        /// <returns></returns>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            // Draws chip distinct seats from the section's pool and stakes curChip on each while
            // the running total fits the balance plus the stakes already on that section, which
            // SendRandomBetRequest refunds. For example, with balance 25, 10 already on the
            // section, curChip 10 and 4 seats, the totals 10, 20 and 30 fit the budget of 35 but
            // 40 does not. Three bets go out and the result is PARTIAL.
            int totalPlayed = 0;
            ISFSArray betArr = new SFSArray();
            int randPreviousBets = 0;
            int budget = 0;
            try
            {
                // Throws NotEnoughCoinsException when not even one chip fits. For a section
                // outside 1 to 6 the pool is null, so the exception comes from there instead, and
                // OnError then shows the not-enough-points alert.
                ValidateRandBet(section, chip);
                List<string> availableSeats = null;
                List<string> seats = new List<string>();
                int searchIdxStart = 0;
                int searchIdxEnd = 0;
                if (section == 1)
                {
                    searchIdxStart = 0;
                    searchIdxEnd = section1Slots.Count;
                    availableSeats = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    searchIdxStart = 0;
                    searchIdxEnd = section2Slots.Count;
                    availableSeats = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 takes only the current tab's 100 keys: tab 4 gives indices 400 to
                    // 499, which are keys "400" to "499".
                    searchIdxStart = (tripleBetTabIndex * 100);
                    searchIdxEnd = (tripleBetTabIndex + 1) * 100;
                    availableSeats = new List<string>();

                    for (int i = searchIdxStart; i < searchIdxEnd; i++)
                    {
                        availableSeats.Add(section3Slots[i].ToString());
                    }
                }
                else if (section == 4)
                {
                    searchIdxStart = 0;
                    searchIdxEnd = section4Slots.Count;
                    availableSeats = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    searchIdxStart = 0;
                    searchIdxEnd = section5Slots.Count;
                    availableSeats = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    searchIdxStart = 0;
                    searchIdxEnd = section6Slots.Count;
                    availableSeats = new List<string>(section6Slots);
                }
                // Sums and lists the existing stakes on the pool's seats. They count toward the
                // budget because SendRandomBetRequest refunds and removes them before placing the
                // new bets.
                List<string> prevBetSeatList = new List<string>();
                foreach (string slot in availableSeats)
                {
                    if (seatBetDict.ContainsKey(slot))
                    {
                        randPreviousBets += seatBetDict[slot];
                        prevBetSeatList.Add(slot);
                    }
                }
                // Random.Range with ints excludes the upper bound, and each pick is removed from
                // the pool, so no seat is drawn twice. Asking for more seats than the pool holds
                // ends in an index exception that goes to onError.
                for (int i = 0; i < chip; i++)
                {
                    int randIndex = UnityEngine.Random.Range(0, availableSeats.Count);
                    string selected = availableSeats[randIndex];
                    seats.Add(selected);
                    availableSeats.Remove(selected);
                }
                foreach (string seatNo in seats)
                {
                    totalPlayed += curChip;
                    // Every seat adds to totalPlayed even after the budget is passed, so
                    // totalPlayed ends as chip times curChip; only the seats within budget go into
                    // betArr.
                    if (totalPlayed <= balance + randPreviousBets)
                    {
                        ISFSObject item = new SFSObject();
                        item.PutText("seat", seatNo);
                        item.PutInt("bet", curChip);
                        betArr.AddSFSObject(item);
                    }
                }
                budget = balance + randPreviousBets;
                // SendRandomBetRequest makes every change to stakes and balance. When betting is
                // closed it returns without making any, but the result below is still computed.
                SendRandomBetRequest(section, betArr, tripleBetTabIndex, randPreviousBets, prevBetSeatList, totalPlayed, randPreviousBets);
            }
            catch (Exception e)
            {
                onError(e);
            }

            // The return value is computed even after onError ran, against the budget from before
            // the send. If the exception was thrown early, totalPlayed is 0 and the result is FULL.
            if (totalPlayed <= budget)
            {
                return RandomBet.FULL;
            }
            else if (betArr.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            else
            {
                return RandomBet.NONE;
            }
        }

        #endregion


        #region UI UPDATES


        private void OnUndo(string seatNo, int chip)
        {

            // Looks up the seat object by name each time and hands the new stake to its ButtonSC,
            // or to its GroupButtonSC when it has no ButtonSC. A missing object makes GetComponent
            // throw.
            if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
            {
                ButtonSC btn = GameObject.Find(seatNo).GetComponent<ButtonSC>();
                btn.OnUndo(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonSC>())
            {
                GroupButtonSC btn = GameObject.Find(seatNo).GetComponent<GroupButtonSC>();
                btn.OnUndo(chip);
            }
        }

        /// <summary>
        /// update the value of a single button
        /// </summary>
        /// <param name="seatNo"></param>
        /// <param name="chip"></param>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            // Any stake change hides the win label first. After the button is redrawn, every group
            // button's total is refreshed as well.
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);

            if (GameObject.Find(seatNo).GetComponent<ButtonSC>())
            {
                ButtonSC btn = GameObject.Find(seatNo).GetComponent<ButtonSC>();
                btn.valueUpdates(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<GroupButtonSC>())
            {
                GroupButtonSC btn = GameObject.Find(seatNo).GetComponent<GroupButtonSC>();
                btn.valueUpdates(chip);
            }
            UpdateTotalBalanceGroup();
        }

        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            // Replaces the stored history, numbering entries from 0 in list order; nothing is
            // drawn until ShowSpinHistory runs.
            spinHistoryDict.Clear();
            SFSArray spinHistory = new SFSArray();
            int index = 0;

            foreach (var item in dt)
            {
                spinHistoryDict.Add(index, item);
                index++;
            }
        }

        public void ShowSpinHistory()
        {

            // Slot i of the history row gets the i-th stored entry.
            foreach (var item in spinHistoryDict)
            {
                var num = item.Value.luckyNo;
                var bonus = item.Value.bonusSpin;
                UpdateGamePlayHistory(item.Key, num, bonus);
            }
        }

        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            // Stops any running wheel tweens, starts the spin sound, hides the old result and
            // spins both wheels. The suite digit is reduced to 0 to 3 by its remainder after
            // division by 4, so "27" spins the outer wheel to "2" and the middle wheel to "3".
            // temp keeps the raw digits 2 and 7.
            CancelTweens();
            Debug.Log(luckyNo + " : lucky number");
            var digit = luckyNo.Substring(0, 1);
            Debug.Log("c1:" + digit);
            int cardValue = int.Parse(digit);
            digit = luckyNo.Substring(1, 1);
            int cardSuite = int.Parse(digit);
            int cardSuite1 = int.Parse(digit);
            GameController.Instance.wheelSpinSound.Play();

            UpdateResult(string.Empty);
            #region wheel rotation
            switch (cardValue)
            {
                case 0: cardValue = 0; break;
                case 1: cardValue = 1; break;
                case 2: cardValue = 2; break;
                case 3: cardValue = 3; break;
                default:
                    break;
            }
            switch (cardSuite)
            {
                case 0: cardSuite = 0; break;
                case 4: cardSuite = 0; break;
                case 8: cardSuite = 0; break;
                case 1: cardSuite = 1; break;
                case 5: cardSuite = 1; break;
                case 9: cardSuite = 1; break;
                case 2: cardSuite = 2; break;
                case 6: cardSuite = 2; break;
                case 3: cardSuite = 3; break;
                case 7: cardSuite = 3; break;
                default:
                    break;
            }

            spinScriptCS0.temp = Int32.Parse(luckyNo[0].ToString());
            spinScriptCS1.temp = Int32.Parse(luckyNo[1].ToString());

            spinScriptCS0.startRotation(cardValue.ToString(), 1);
            spinScriptCS1.startRotation(cardSuite.ToString(), 2);

            // The centre wheel plays "2xAnim" when GameController flags a player bonus, otherwise
            // "idle".
            if (GameController.Instance.playerBonus)
                wheel.StartCenterWheelRotation("2xAnim");
            else
                wheel.StartCenterWheelRotation("idle");
            #endregion
            // Highlight gets the whole lucky number as its first part, with empty middle and inner
            // parts, so the joined string is the lucky number again.
            StartCoroutine(Highlight(luckyNo, string.Empty, string.Empty, totalWon, single, doubleW, triple));
        }

        IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            // Runs the reveal on a timeline counted from the spin. At 5 seconds the centre wheel
            // stops and the result text is scheduled, which resJJ shows 3 seconds later. At 6
            // seconds the power mode scales. At 8 seconds the frame, the highlight and the winning
            // seat appear, the spin sound stops and the history is redrawn. Coins are thrown for a
            // total win of 900 or more.
            yield return new WaitForSeconds(5);

            ShowResultTxt(outer + mid, totalWon);
            wheel.StopCenterWheelRotation("idle");
            yield return new WaitForSeconds(1);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            if (totalWon > 0)
                SwitchSpritePlayWin(true);
            yield return new WaitForSeconds(2);
            Result.gameObject.SetActive(true);
            highlight.frame.SetActive(true);
            highlight.PlayHighlightAnim();
            if (totalWon > 0)
                highlight.HighLightBG.SetActive(true);
            GameController.Instance.wheelSpinSound.Stop();

            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            if (totalWon >= 900)
                wheel.ThrowCoins();
            if (totalWon > 0)
                EnableScoreAnim();

            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
        }

        private void ShowResultTxt(string number, int totalWin)
        {
            // Delays UpdateResult by 3 seconds through resJJ.
            StartCoroutine(resJJ(number));
        }
        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3f);
            UpdateResult(number);
        }
        IEnumerator Res(string number, int totalWin)
        {
            // Waits 8 real seconds, ignoring Time.timeScale. It then clears the stakes through
            // ClearBtnPressed, locks Repeat, stops the spin sound, and pops the result in by
            // scaling it from 0 to full size over 0.3 seconds.
            yield return new WaitForSecondsRealtime(8);
            ClearBtnPressed();
            EnablePlayButton(ButtonType.REPEAT, false);
            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(this.Result.gameObject);
            LeanTween.scale(this.Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(this.Result.gameObject, new Vector3(1f, 1f, 1f), .3f);
            });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        public void ClearHistory()
        {
            for (int i = 0; i < 10; i++)
            {
                UpdateGamePlayHistory(i, string.Empty, 1);
            }
            // Once the dictionary is empty, ShowSpinHistory draws nothing until UpdateSpinHistory
            // or UpdateInitResponse refills it.
            spinHistoryDict.Clear();
        }

        public void ClearGame()
        {

            // Clears the history, then the stakes and buttons, then puts curChip back to the first
            // chip.
            ClearHistory();
            Clear();
            Reset();
        }
        public void StopGame()
        {
            // Mutes audio and stops the countdown. The loop still finishes the tick in progress,
            // because it tests gameStarted only before each wait.
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        public void Reset()
        {

            // Only the chip value is reset; the selected flags and chipHighlight stay where they
            // were.
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }


        #endregion


        #region PLAY BET SECTION
        /// <summary>
        /// sc change
        /// </summary>
        private void InitSec1BetSlots()
        {

            // Sec1 bet slots
            //00-09
            for (int i = 0; i < 10; i++)
            {
                // Keys "0" to "9", one character each with no padding, so SendRandomBetRequest
                // checks them against singleBetLimit.
                section1Slots.Add(i.ToString());
            }
        }
        /// <summary>
        /// Sc change
        /// </summary>
        private void InitSec2BetSlots()
        {

            // Sec2 bet slots
            //00-99
            for (int i = 0; i < 100; i++)
            {
                // Keys "00" to "99"; D2 pads, so 7 becomes "07".
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// SC change
        /// </summary>
        private void InitSec3BetSlots()
        {
            // Sec3 bet slots
            //000-999
            for (int i = 0; i < 1000; i++)
            {
                // Keys "000" to "999", read in blocks of 100 by tripleBetTabIndex.
                section3Slots.Add(i.ToString("D3"));
            }
        }
        /// <summary>
        /// SC change
        /// </summary>
        private void InitSec4BetSlots()
        {

            // Sec4 bet slots
            for (int i = 0; i < 4; i++)
            {
                // Twelve two-character keys: "00" to "03", "10" to "13" and "20" to "23".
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
        /// <summary>
        /// SC change
        /// </summary>
        private void InitSec5BetSlots()
        {

            // Sec5 bet slots
            for (int i = 0; i < 4; i++)
            {
                // Sixteen keys from "00" to "33", with the tens and the units digits each running
                // from 0 to 3.
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 10; i < 14; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 20; i < 24; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (int i = 30; i < 34; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
        }
        /// <summary>
        /// SC change
        /// </summary>
        private void InitSec6BetSlots()
        {

            // Sec6 Bet Slots
            for (int i = 0; i < 13; i++)
            {
                // i is appended without padding, so for each leading digit the keys run "00" to
                // "09" and then "010", "011", "012". That makes 52 keys, 12 of them three
                // characters long, which SendRandomBetRequest checks against tripleBetLimit.
                section6Slots.Add("0" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("1" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("2" + i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add("3" + i);
            }
        }

        /// <summary>
        /// send the single undo bet request
        /// </summary>
        /// <param name="lastBet"></param>
        /// <param name="seat"></param>
        /// <param name="Group"></param>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            // Refunds lastBet first, whether or not betting is open. For a positive lastBet it
            // then lowers the stake in groupBetDict when Group is set, or in seatBetDict
            // otherwise, and redraws the seat. A stake of 50 with lastBet 10 becomes 40, with
            // balance up 10 and inPlay down 10. The seat must already be in that dictionary.
            SFSObject dt = new SFSObject();
            dt.PutText("seatno", seat);
            dt.PutInt("lastbet", lastBet);
            dt.PutUtfString("cmd", "clrsb");
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if (lastBet > 0)
            {
                if (Group)
                {
                    var chip = groupBetDict[seat];
                    Debug.Log(chip + " netCHip" + seat + " " + groupBetDict[seat]);
                    chip -= lastBet;
                    groupBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
                else
                {
                    var chip = seatBetDict[seat];
                    chip -= lastBet;
                    seatBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }

            }
        }

        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            // Each entry carries a seat and a bet. The bet is taken off that seat's stake in
            // seatBetDict, and the total is refunded in one step. Seats brought down to 0 keep
            // their keys, and the Count test below counts them.
            SFSObject dt = new SFSObject();
            int chip = 0;
            dt.PutSFSArray("undobets", betArray);
            dt.PutUtfString("cmd", "clrmb");
            int amount = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject item in betArray)
                {
                    int bet = item.GetInt("bet");
                    string seat = item.GetText("seat");
                    amount += bet;
                    chip = seatBetDict[seat];
                    chip -= bet;
                    seatBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
            }
            balance += amount;
            inPlay -= amount;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            UpdateTotalBalanceGroup();
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        /// <summary>
        /// request to clear all the bet
        /// </summary>
        /// <param name="betClr"></param>
        public void SendClearRequest(bool betClr = false)
        {
            // With betClr false, all unsent stakes are refunded, so balance 900 with 100 in play
            // becomes 1000 with 0. betClr true is used after sending, so inPlay is dropped without
            // a refund. Both paths then reset the group values and empty both dictionaries.
            if (playstatus == false) return;

            if (betClr == false)
            {
                balance += inPlay;
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
            }
            else
            {
                inPlay = 0;
                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
            }
            ClearGroupButtonValue();
            Clear();
        }

        /// <summary>
        /// request to double all the bet
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            // Picks seats in order from seatBetDict and then groupBetDict while the running sum of
            // their stakes stays within balance. With balance 100 and stakes of 60 and 50, the
            // sums are 60 and 110, so only the 60 seat doubles, at a cost of 60, and the
            // not-enough-points text is shown.
            if (playstatus == false) return;

            try
            {
                ValidateDoubleBet();

                SFSObject dt = new SFSObject();
                dt.PutUtfString("cmd", "double");

                var totalBetPlaced = 0;
                List<string> seats = new List<string>();

                foreach (var item in seatBetDict)
                {
                    totalBetPlaced += item.Value;

                    if (totalBetPlaced <= balance)
                    {
                        seats.Add(item.Key);
                    }
                }

                foreach (var item in groupBetDict)
                {
                    totalBetPlaced += item.Value;

                    if (totalBetPlaced <= balance)
                    {
                        seats.Add(item.Key);
                    }
                }

                // chipsPut adds up the original stakes of the doubled seats. Doubling a seat costs
                // exactly its current stake. For example, 50 becomes 100 and costs 50.
                int chipsPut = 0;
                bool maxReached = false;
                // Any single seat that would exceed 10000 aborts the whole double before any seat
                // is doubled or charged.
                if (seats.Exists(s => (seatBetDict.ContainsKey(s) ? seatBetDict[s] : groupBetDict[s]) * 2 > 10000))
                {
                    throw new MaxLimitReachedException();
                }
                foreach (string s in seats)
                {
                    bool shouldBet = false;
                    int curBet = 0;
                    if (seatBetDict.ContainsKey(s))
                    {
                        curBet = seatBetDict[s];
                    }
                    else
                    {
                        curBet = groupBetDict[s];
                    }
                    int doubleChips = curBet * 2;
                    if (doubleChips > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }

                    if (!shouldBet)
                    {
                        UpdateChipsOnSeat(s, doubleChips);

                        // isGroupKey decides which dictionary receives the doubled stake.
                        if (isGroupKey(s))
                        {
                            groupBetDict[s] = doubleChips;
                        }
                        else
                        {
                            seatBetDict[s] = doubleChips;
                        }
                        chipsPut += curBet;
                    }
                    else
                    {
                        maxReached = shouldBet;
                    }

                }
                Debug.Log("chipsRequired: " + totalBetPlaced + ", balance: " + balance);
                if (totalBetPlaced > balance)
                {
                    UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                }
                if (maxReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
                // Charged once after all the doubled seats: with seats of 60 and 20 doubled,
                // chipsPut is 80 and the balance drops by 80.
                balance -= chipsPut;
                inPlay += chipsPut;

                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                onError(e);
            }
        }

        private bool isGroupKey(string key)
        {
            // Only these seven exact keys count as group keys; every other key is treated as a
            // seat in seatBetDict.
            bool status = false;
            if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
            {
                status = true;
            }
            else
            {
                status = false;
            }
            return status;
        }
        /// <summary>
        /// send the request of  single bet
        /// </summary>
        /// <param name="seat"></param>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            // Validates first, so a failed check changes nothing. It then charges curChip and adds
            // it to the seat: a seat at 20 with a 10 chip goes to 30 and the balance drops by 10.
            if (playstatus == false) return;

            try
            {
                int chip = curChip;
                ValidateSingleBet(chip, seat);

                inPlay += chip;
                balance -= chip;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                int curBet = 0;
                if (seatBetDict.ContainsKey(seat))
                {
                    curBet = seatBetDict[seat];
                }

                curBet += chip;
                seatBetDict[seat] = curBet;
                UpdateChipsOnSeat(seat, curBet);

            }
            catch (Exception e)
            {
                Debug.Log(e);
                onError(e);
            }

        }

        /// <summary>
        /// group buttons bet request
        /// </summary>
        /// <param name="seat"></param>
        /// <param name="GroupName"></param>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            // The click sound plays even when betting is closed, because it comes before the
            // playstatus test. The stake is kept in groupBetDict under seat, but the button
            // redrawn is the object named GroupName.
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus == false) return;

            try
            {
                int chip = curChip;
                ValidateSingleBet(curChip, seat, true);

                inPlay += chip;
                balance -= chip;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                int curBet = 0;
                if (groupBetDict.ContainsKey(seat))
                {
                    curBet = groupBetDict[seat];
                }

                curBet += chip;
                groupBetDict[seat] = curBet;
                UpdateChipsOnSeat(GroupName, curBet);

            }
            catch (Exception e)
            {
                Debug.Log(e);
                onError(e);
            }
        }

        /// <summary>
        /// group buttons button bet request
        /// </summary>
        /// <param name="section"></param>
        /// <param name="row"></param>
        /// <param name="tab"></param>
        /// <param name="name"></param>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            // Stakes curChip on every seat that the named row or column button connects to, so
            // four seats at 10 each cost 40. Each seat records the group as its latest parent and
            // raises that group's childBetValue at the seat name's first digit for a row or its
            // second digit for a column. Seat "23" raises entry 2 for a row and entry 3 for a
            // column.
            if (playstatus == false) return;
            try
            {
                int total = 0;
                ISFSArray seats = new SFSArray();
                int chip = curChip;
                ValidateMultiBet(section, row, tab, name);
                GroupButtonSC btn = (GroupButtonSC)GameObject.Find(name).GetComponent(typeof(GroupButtonSC));
                btn.GroupbetCount++;
                btn.chipValueHistory.Add(curChip);
                foreach (string seat in btn.ConnectButtons)
                {
                    ButtonSC seatButton = (ButtonSC)GameObject.Find(seat).GetComponent(typeof(ButtonSC));
                    seatButton.groupBetCount++;
                    seatButton.parentName.Add(name);
                    seatButton.lastbetGroup = row;
                    if (seatButton.lastbetGroup)
                    {
                        GameObject.Find(seatButton.parentName[seatButton.parentName.Count - 1]).GetComponent<GroupButtonSC>().childBetValue[int.Parse(seatButton.name.Substring(0, 1))]++;
                    }
                    else
                    {
                        GameObject.Find(seatButton.parentName[seatButton.parentName.Count - 1]).GetComponent<GroupButtonSC>().childBetValue[int.Parse(seatButton.name.Substring(1, 1))]++;
                    }
                    chip = curChip;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        chip+= seatBetDict[seat];
                    }
                    UpdateChipsOnSeat(seat, chip);
                    seatBetDict[seat] = chip;
                    total += curChip;

                }
                balance -= total;
                inPlay += total;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                UpdateTotalBalanceGroup();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                onError(e);
            }
        }
        /// <summary>
        /// send all the bets that user placed
        /// </summary>
        public void SendAllBetRequest()
        {
            // Snapshots each non-empty dictionary for Repeat; an empty one leaves its snapshot
            // from an earlier round in place. Each single seat becomes one entry with group_id
            // "SC_GRP1". Each group becomes one entry named by its seat count, such as "SC_GRP4"
            // for four seats, listing all its seats with the group's stake. The request is sent
            // even when nothing is staked and does not touch balance; UpdateBetSavedResponse
            // applies the server's balance.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousBet.Clear();
                foreach (var item in seatBetDict)
                {
                    previousBet.Add(item.Key, item.Value);
                }
            }
            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousGroupBet.Clear();
                foreach (var item in groupBetDict)
                {
                    previousGroupBet.Add(item.Key, item.Value);
                }
            }
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
           ISFSArray betData = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            foreach (var item in seatBetDict)
            {
                ISFSObject indiBetData = new SFSObject();
                ISFSObject dtBetData = new SFSObject();
                ISFSArray indiseat = new SFSArray();
                dtBetData.PutText("group_id", "SC_GRP1");
                indiBetData.PutText("seat", item.Key);
                indiseat.AddSFSObject(indiBetData);
                dtBetData.PutSFSArray("seats", indiseat);
                dtBetData.PutInt("bet", item.Value);
                betData.AddSFSObject(dtBetData);
            }
            if (groupBetDict.Count > 0)
            {
                foreach (var item in groupBetDict)
                {
                    GroupButtonSC groupButton = GameObject.Find(item.Key).GetComponent<GroupButtonSC>();
                    ISFSObject dtBetData = new SFSObject();
                    ISFSArray indiseat = new SFSArray();
                    dtBetData.PutText("group_id", "SC_GRP" + groupButton.ConnectButtons.Length);
                    foreach (var seat in groupButton.ConnectButtons)
                    {
                        ISFSObject pocketObj = new SFSObject();
                        pocketObj.PutText("seat", seat);
                        indiseat.AddSFSObject(pocketObj);
                    }
                    dtBetData.PutSFSArray("seats", indiseat);
                    dtBetData.PutInt("bet", item.Value);
                    betData.AddSFSObject(dtBetData);
                }
            }
            SFSObject dt = new SFSObject();
            dt.PutSFSArray("bets", betData);
            dt.PutUtfString("cmd", "bet");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", dt);
        }


        /// <summary>
        /// send the request for random section
        /// </summary>
        /// <param name="section"></param>
        /// <param name="betArray"></param>
        /// <param name="tripleBetTabIndex"></param>
        /// <param name="prevRandBets"></param>
        /// <param name="prevBetSeatList"></param>
        /// <param name="reqChips"></param>
        /// <param name="prevBet"></param>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            // When there are new bets, the section's old stakes are removed and their buttons
            // zeroed, and their amount is refunded. Each new bet is then checked against the cap
            // for its key length. With doubleBetLimit 5 and a 10 chip, seat "27" is skipped and
            // the max-limit text shown, while the other seats are staked and charged.
            if (playstatus == false) return;
            if (betArray.Count > 0)
            {
                foreach (string seat in prevBetSeatList)
                {
                    seatBetDict.Remove(seat);
                    UpdateChipsOnSeat(seat, 0);
                }
            }

            SFSObject dataReq = new SFSObject();
            dataReq.PutSFSArray("bets", betArray);
            dataReq.PutInt("section", section);
            dataReq.PutInt("tab_index", tripleBetTabIndex);
            dataReq.PutUtfString("cmd", "randomBet");

            balance += prevRandBets;
            inPlay -= prevRandBets;

            int totBetPlaced = 0;
            bool maxLimitReached = false;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject item in betArray)
                {
                    bool setEntry = false;
                    int bet = item.GetInt("bet");
                    string seatNo = item.GetText("seat");
                    switch (seatNo.Length)
                    {
                        case 1:
                            if (bet > singleBetLimit)
                            {
                                setEntry = true;
                            }

                            break;
                        case 2:
                            if (bet > doubleBetLimit)
                            {
                                setEntry = true;
                            }

                            break;
                        case 3:
                            if (bet > tripleBetLimit)
                            {
                                setEntry = true;
                            }
                            break;
                    }
                    if (!setEntry)
                    {
                        // Overwrites rather than adds, since the old stakes on this section's
                        // seats were removed above.
                        seatBetDict[seatNo] = bet;
                        UpdateChipsOnSeat(seatNo, bet);
                        totBetPlaced += bet;
                    }
                    else
                    {
                        maxLimitReached = setEntry;
                    }
                }
            }

            balance -= totBetPlaced;
            inPlay += totBetPlaced;

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if (maxLimitReached)
            {
                UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }



        /// <summary>
        /// /send rebet request 
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {

            // Refunds and zeroes every current stake, then replays both snapshots and charges
            // their total. With 30 staked, 50 in the snapshots and balance 100, the balance goes
            // to 130 and then 80, and inPlay rises by 20 overall. Repeat is locked afterwards.
            if (playstatus == false) return;
            try
            {
                ValidateRebet();
                int clearChips = 0;
                int playChips = 0;
                List<string> clearSeats = new List<string>();
                List<string> clearGroupSeats = new List<string>();
                ValidateRebet();
                foreach (var item in seatBetDict)
                {
                    clearChips += item.Value;
                    clearSeats.Add(item.Key);
                }
                foreach (string s in clearSeats)
                {
                    seatBetDict[s] = 0;
                    UpdateChipsOnSeat(s, 0);
                }
                clearGroupSeats = new List<string>();
                foreach (var item in groupBetDict)
                {
                    clearChips += item.Value;
                    clearGroupSeats.Add(item.Key);
                }
                foreach (string s in clearGroupSeats)
                {
                    groupBetDict[s] = 0;
                    UpdateChipsOnSeat(s, 0);
                }
                balance += clearChips;
                inPlay -= clearChips;
                // seatBetDict is emptied before the replay, so seats missing from previousBet do
                // not keep 0 entries; groupBetDict keeps its zeroed keys.
                seatBetDict.Clear();
                foreach (var item in previousBet)
                {
                    int chips = item.Value;
                    string seat = item.Key;
                    UpdateChipsOnSeat(seat, chips);
                    seatBetDict[seat] = chips;
                    playChips += chips;
                }
                foreach (var item in previousGroupBet)
                {
                    int chips = item.Value;
                    string seat = item.Key;
                    UpdateChipsOnSeat(seat, chips);
                    groupBetDict[seat] = chips;
                    playChips += chips;

                }
                balance -= playChips;
                inPlay += playChips;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            catch (Exception e)
            {
                onError(e);
            }


        }
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int chips = bet;

            // The chip alone is checked against the balance. The 10000 cap applies to the seat's
            // (or with groupB the group's) running total including this chip.
            if (chips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            // For example, a seat already at 9995 with a 10 chip totals 10005 and throws, even
            // when the balance covers the chip.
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
            // Requires five chips' worth of balance up front, then checks one chip on each of the
            // seats "0" to "9" under the single-bet rules and rethrows the first failure.
            int chipsRequired = curChip * 5;
            if (chipsRequired > balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> slots = new List<string>();
            slots.Clear();
            for (int i = 0; i < 10; i++)
            {
                string seat = null;
                if (name == "E")
                {
                    seat = i.ToString();
                    slots.Add(seat);
                }
                else
                {
                    seat = i.ToString();
                    slots.Add(seat);
                }
            }
            foreach (string slot in slots)
            {
                int chips = curChip;
                try
                {
                    ValidateSingleBet(chips, slot);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    throw e;
                }
            }
        }
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            // A row checks three seats made of i followed by tab, so tab 2 gives "02", "12" and
            // "22", against three chips of balance. A column checks four seats made of tab
            // followed by i, "20" to "23", against four chips. Each seat also runs the single-bet
            // check with groupB set.
            int chipsRequired = curChip * 10;
            string seat = null;
            if (row)
            {
                for (int i = 0; i < 3; i++)
                {
                    chipsRequired = curChip * 3;
                    if (chipsRequired > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    seat = string.Concat(i, string.Empty, tab);
                    try
                    {
                        ValidateSingleBet(curChip, seat, true);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                        throw e;
                    }
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    chipsRequired = curChip * 4;
                    if (chipsRequired > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    seat = string.Concat(tab, string.Empty, i);
                    try
                    {
                        ValidateSingleBet(curChip, seat, true);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                        throw e;
                    }
                }
            }
        }

        public void ValidateRandBet(int section, int randBetChip)
        {
            // Draws its own random seats, separate from GenRandomBet's, but the count of fitting
            // bets depends only on curChip and the budget. It throws NotEnoughCoinsException
            // exactly when curChip exceeds the balance plus the section's existing stakes, or when
            // no seat is drawn.
            List<string> availableSeats = null;
            List<string> seats = new List<string>();
            int searchIdxStart = 0;
            int searchIdxEnd = 0;


            if (section == 1)
            {
                searchIdxStart = 0;
                searchIdxEnd = section1Slots.Count;
                availableSeats = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                searchIdxStart = 0;
                searchIdxEnd = section2Slots.Count;
                availableSeats = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                searchIdxStart = (tripleBetTabIndex * 100);
                searchIdxEnd = (tripleBetTabIndex + 1) * 100;
                availableSeats = new List<string>();

                for (int i = searchIdxStart; i < searchIdxEnd; i++)
                {
                    availableSeats.Add(section3Slots[i].ToString());
                }
            }

            else if (section == 4)
            {
                searchIdxStart = 0;
                searchIdxEnd = section4Slots.Count;
                availableSeats = new List<string>(section4Slots);
            }

            else if (section == 5)
            {
                searchIdxStart = 0;
                searchIdxEnd = section5Slots.Count;
                availableSeats = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                searchIdxStart = 0;
                searchIdxEnd = section6Slots.Count;
                availableSeats = new List<string>(section6Slots);
            }
            int randPreviousBets = 0;
            foreach (string slot in availableSeats)
            {
                if (seatBetDict.ContainsKey(slot))
                {
                    randPreviousBets += seatBetDict[slot];
                }
            }
            for (int i = 0; i < randBetChip; i++)
            {
                int randIndex = UnityEngine.Random.Range(0, availableSeats.Count);
                string selected = availableSeats[randIndex];
                seats.Add(selected);
                availableSeats.Remove(selected);
            }

            int totalPlayed = 0;
            int randomBetCount = 0;
            ISFSArray betArr = new SFSArray();
            foreach (string seatNo in seats)
            {
                totalPlayed += curChip;
                if (totalPlayed <= balance + randPreviousBets)
                {
                    randomBetCount++;
                }
            }
            if (randomBetCount <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        public void ValidateDoubleBet()
        {
            // Uses the same running-sum selection as SendDoubleRequest and throws when nothing is
            // selected, that is when nothing is staked or the first stake already exceeds the
            // balance.
            int totalPlayed = 0;
            List<string> seats = new List<string>();
            foreach (var item in seatBetDict)
            {
                totalPlayed += item.Value;
                if (totalPlayed <= balance)
                {
                    seats.Add(item.Key);
                }
            }

            foreach (var item in groupBetDict)
            {
                totalPlayed += item.Value;

                if (totalPlayed <= balance)
                {
                    seats.Add(item.Key);
                }
            }

            if (seats.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        public void ValidateRebet()
        {
            // For example, with balance 20, 30 staked and 60 in the snapshots, 60 is more than 50,
            // so it throws.
            int currentBet = 0;
            foreach (var item in seatBetDict)
            {
                currentBet += item.Value;
            }

            int prevBet = 0;
            foreach (var item in previousBet)
            {
                prevBet += item.Value;
            }

            foreach (var item in groupBetDict)
            {
                currentBet += item.Value;
            }

            foreach (var item in previousGroupBet)
            {
                prevBet += item.Value;
            }

            // The previous total is checked against the balance plus the current stake that
            // SendRebetRequest refunds first.
            if ((prevBet) > balance + currentBet)
            {
                throw new NotEnoughCoinsException();
            }

        }



        public void LoadHistory(PrintType printType)
        {
            // Both date bounds are today's local midnight in milliseconds since the Unix epoch,
            // formatted with no separators or decimals. time is the current UTC time, with
            // milliseconds, in the invariant culture. LoadData then does the download and the
            // printing.
            DateTime epoch = new DateTime(1970, 1, 1);
            DateTime today = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            TimeSpan span = (today - epoch);
            string providedTimeEpoch = span.TotalMilliseconds.ToString("####");
            string time = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            string fullUrl = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/lotteryservice/printerGameResultREST/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=SC1&gametype=2&fromDate=" + providedTimeEpoch + "&toDate=" + providedTimeEpoch + "&time=" + time;
            Debug.Log(fullUrl);
            StartCoroutine(LoadData(fullUrl, printType));
        }

        private string jsonData(WWW www)
        {
            // Returns the response body once the request is done; LoadData calls it only after
            // waiting for that.
            if (www.isDone)
            {
                return www.text;
            }
            else
            {
                return "not loaded";
            }

        }

        private IEnumerator LoadData(string url, PrintType printType)
        {
            // Replaces GameController's whole history with the downloaded tickets. Each ticket's
            // bets are split by seat key length into single, double and triple lists, bets of any
            // other length are dropped, and each list is sorted by seat key. Amount fields read as
            // doubles are truncated, so 12.9 becomes 12.
            string data = string.Empty;
            WWW www = new WWW(url);
            while (www.isDone == false)
            {
                yield return null;
            }
            data = jsonData(www);


            JsonData response = JsonMapper.ToObject(data);
            JsonData tickets = response["data"];
            GameController.Instance.gameHistory.Clear();
            for (int j = 0; j < tickets.Count; j++)
            {
                int tId = (int)tickets[j]["ticketId"];
                int pCs = (int)tickets[j]["playedChips"];
                int wCs = (int)((double)tickets[j]["winChips"]);
                System.Boolean claimed = (System.Boolean)tickets[j]["claimed"];
                int gameId = (int)tickets[j]["gameId"];
                double comm = ((double)tickets[j]["stokezPoints"]);
                string luckyNo = (string)tickets[j]["luckyNo"];
                int powerSpinVal = (int)tickets[j]["bonusSpinVal"];
                // Every ticket gets the same draw time, the one held on GameController.
                string drawTime = GameController.Instance.nextSpinHis;
                string ticketTime = (string)tickets[j]["ticketTime"];
                bool canceled = (bool)tickets[j]["cancelled"];
                bool hasBonus = (bool)tickets[j]["bonusSpin"];
                int sPoint = (int)((double)tickets[j]["startChips"]);
                int ePoint = (int)((double)tickets[j]["endChips"]);
                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> groupBets = new List<GroupBets>();
                string gameID = gameId.ToString();
                // Inserts "SC" in the middle as UpdateRoomID does, so "123456" becomes "123SC456".
                var length = gameID.Length / 2;
                string start = gameID.Substring(0, length);
                string end = gameID.Substring(length, gameID.Length - length);
                gameID = start + "SC" + end;
                for (int k = 0; k < tickets[j]["bets"].Count; k++)
                {
                    string seatNo = (string)tickets[j]["bets"][k]["seatNo"];
                    int chips = (int)tickets[j]["bets"][k]["chips"];
                    Debug.Log(tickets[j]["bets"][k]);
                    double prize = (double)tickets[j]["bets"][k]["prize"];
                    Bets bet = new Bets(seatNo, chips, prize);
                    if (seatNo.Length == 1)
                    {
                        singleBets.Add(bet);
                    }
                    else if (seatNo.Length == 2)
                    {
                        doubleBets.Add(bet);
                    }
                    else if (seatNo.Length == 3)
                    {
                        tripleBets.Add(bet);
                    }

                }
                singleBets.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                doubleBets.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                tripleBets.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                for (int k = 0; k < tickets[j]["groupBets"].Count; k++)
                {
                    string group = (string)tickets[j]["groupBets"][k]["group"];
                    string seatNo = (string)tickets[j]["groupBets"][k]["seatNo"];
                    int chips = (int)tickets[j]["groupBets"][k]["chips"];
                    double prize = (double)tickets[j]["groupBets"][k]["prize"];
                    GroupBets bet = new GroupBets(group, seatNo, chips, prize);
                    groupBets.Add(bet);

                }
                GameHistory history = new GameHistory(gameID, pCs, wCs, claimed, tId, singleBets, doubleBets, tripleBets, luckyNo, powerSpinVal, drawTime, ticketTime, canceled, comm, groupBets, hasBonus);
                GameController.Instance.gameHistory.Add(history);
            }
            // What is printed after the download depends on printType. BETSAVED prints the ticket
            // matching GameController's ticket ID, AUTO_CLAIM prints the tickets of the current
            // spin, and ALL_CLAIM prints the claimed list; other types print nothing.
            if (UIManager.Instance.printTicket)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach (var gamehistory in GameController.Instance.gameHistory)
                    {
                        if(gamehistory.ticketId.ToString()== GameController.Instance.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gamehistory, printType, 0);
                        }
                    }
                }
                else if (printType == PrintType.AUTO_CLAIM)
                {
                    PrintTickets(printType);
                }
                else if (printType == PrintType.ALL_CLAIM)
                {
                    PrintAllTickets(printType);
                }
            }
        }

        private void PrintTickets(PrintType printType)
        {
            // Prints every ticket from the current spin, numbering them from 0 in history order.
            int i = 0;
            foreach (var gamehistory in GameController.Instance.gameHistory)
            {
                if (gamehistory.gameId == GameController.Instance.spinID)
                {
                    UIManager.Instance.printJob.CreateData(gamehistory, printType, i);
                    i++;
                }
            }
        }
        private void PrintAllTickets(PrintType printType)
        {
            // Prints in the order of allClaimTickets, passing each ticket's position in that list.
            for (int s = 0; s < GameController.Instance.allClaimTickets.Count; s++)
            {
                foreach (var gamehistory in GameController.Instance.gameHistory)
                {
                    if (gamehistory.ticketId == GameController.Instance.allClaimTickets[s])
                    {
                        UIManager.Instance.printJob.CreateData(gamehistory, printType, s);
                    }
                }
            }
        }
        #endregion
    }
}
