/*
 * Runs the client side of a timed draw round in Unity. It builds the 10 single-digit and 100
 * two-digit bet buttons, keeps the player's chips per seat in local dictionaries, and moves chips
 * between the balance held by GameController and the in-play total. GameCentre callbacks drive
 * each round: UpdateInitResponse seeds time, history and limits and starts the one-second
 * StartCountdown coroutine. UpdateLuckyResponse queues WaitForGameOver, which waits for the
 * countdown to reach zero and then runs StartWheelRotation, Highlight and HighlightWonNumber;
 * UpdateResetResponse snapshots the bets for repeat and restarts the countdown. Bet methods check
 * playstatus and validate against balance and per-length limits (one-, two- or three-character
 * seats), then update the dictionaries and seat visuals; SendAllBetRequest is the only place that
 * sends bets to the server. Ticket responses update balance and status text and, when printing is
 * on, pass matching history entries to the print job.
 */
using Galnevio;
using GameUtils;
using LitJson;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DC1
{
    /// <summary>
    /// Acts both as the scene's MonoBehaviour and as the GameCentre callback target. The response
    /// handlers read seatBetDict, previousBet and the other dictionaries, which only exist once
    /// Init has run, so Init must be called before any callback arrives.
    /// </summary>
    public class GameDC : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// redImg and greenImg are the base colours of the bet buttons. HighlightWonNumber puts
        /// myNumberWonImg on a drawn number the player won on, and wonImg on a drawn number with no
        /// win for the player.
        /// </summary>
        public Sprite redImg, greenImg, redSelectedImg, greenSelectedImg, wonImg,myNumberWonImg;
        public GameObject singleBetSlotPrefab, doubleBetSlotPrefab;
        public GameObject chipHighLight;
        public GameObject betSlotInfoPrefab,totalPlayInfoPrefab,betSlotInfoRPrefab,totalPlayInfoRPrefab;
        public GameObject rowSelectRightPrefab,rowSelectLeftPrefab,colSelectUpPrefab;
        public GameObject betSlotInfoLayer,singleBetContainer,doubleBetContainer;
        /// <summary>
        /// Both arrays are indexed by random-bet button: OnClearLeftRandom puts
        /// randSpritesDisabled[i] on button i, and RandBet picks randSpritesEnabled by chip count
        /// (5 → 0, 10 → 1, … 100 → 7).
        /// </summary>
        public Sprite[] randSpritesDisabled,randSpritesEnabled;
        public Button clearBtn,rebetBtn,infoBtn,doubleUpBtn,betBtn;
        public Sprite clearBtnEnabled,rebetBtnEnabled,infoBtnEnabled,doubleUpBtnEnabled;
        /// <summary>
        /// Button i is bound to sec2RandBetChips[i] in initRandomBetUI, so this array can't hold
        /// more entries than sec2RandBetChips (seven) without an index error during Init.
        /// </summary>
        public Button[] secLeftRandom;
        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;
        public WheelDC wheel;
        public Text winTxt;
        public HighlightDC highlight;

        /// <summary>
        /// These six overlays are created by InitSlotInfo, parented under betSlotInfoLayer and kept
        /// hidden until needed. OnDestroy destroys them explicitly.
        /// </summary>
        public GameObject betSlotInfoUI { get; private set; }
        public GameObject totalPlayInfoUI { get; private set; }
        public GameObject betSlotInfoRUI { get; private set; }
        public GameObject totalPlayInfoRUI { get; private set; }
        public GameObject winSingleBetSlotInfoUI { get; private set; }
        public GameObject winDoubleBetSlotInfoUI { get; private set; }

        private Animator infoAnimator;

        /// <summary>
        /// Uses Unity's object truth test, so the result is null both when Result was never
        /// assigned and when its object has been destroyed.
        /// </summary>
        public Transform GetResult()
        {
            Transform t = null;
            if (Result)
            {
                t = Result.transform;
            }
            
            return t;
        }

        public GameObject winDialog { get; set; }

        /// <summary>
        /// Seconds left in the current round. StartCountdown lowers it by one each second through
        /// UpdateGameTimer, which clamps it at zero, and WaitForGameOver waits for it to reach
        /// zero.
        /// </summary>
        public int gameTime { get; set; }
        /// <summary>
        /// The three win values are zeroed and then set from the server figures by
        /// HighlightWonNumber. Highlight reads totalBetWinChips afterwards to decide whether to
        /// throw coins.
        /// </summary>
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int totalBetWinChips { get; set; }

        [HideInInspector]
        public int curChip { get; set; }

        /// <summary>
        /// Selects a 100-seat window of section 3 for random bets: for example, tab 4 covers
        /// section3Slots[400..499], which are "400" to "499".
        /// </summary>
        public int tripleBetTabIndex { get; set; }
        /// <summary>
        /// Has no backing field: every read and write goes to the GameController singleton, so the
        /// balance is shared with anything else that touches GameController.Instance.balance.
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
        /// Static, so the list is shared by every GameDC instance and outlives scene loads.
        /// clrAction clears every ButtonDC in it.
        /// </summary>
        public static List<ButtonDC> clearbtnDC = new List<ButtonDC>();


        /// <summary>
        /// Seat key → chips currently placed this round. A seat's key length decides which bet
        /// limit applies: one character uses singleBetLimit, two uses doubleBetLimit, three uses
        /// tripleBetLimit.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Snapshot of seatBetDict taken when bets are sent or a round resets. SendRebetRequest
        /// replays it and ValidateRebet counts it.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }

        /// <summary>
        /// Chips on the table this round that have not been sent. SendClearRequest(false) and the
        /// five-second mark in StartCountdown return it to the balance; BetBtnPressed zeroes it
        /// without a refund.
        /// </summary>
        public int inPlay { get; set; }

        public Text txtInPlay, txtTimer, txtMsg, txtRoomID;
        /// <summary>
        /// UpdateMsg, DisableUI and EnableBlocker turn both blockers on while betting is closed.
        /// HighlightWonNumber lifts ButtonBlocker2 once the result is shown.
        /// </summary>
        public Image ButtonBlocker,ButtonBlocker2;
        public Text Result;

        /// <summary>
        /// Serialises the decrement and clamp in UpdateGameTimer against any other caller that
        /// takes the same lock.
        /// </summary>
        private readonly object lock_ = new object();

        /// <summary>
        /// gamePlayHis has twelve history slots: ShowSpinHistory fills slots 0–5 with one value per
        /// spin and slots 6–11 with a second value.
        /// </summary>
        public Text[] gamePlayHis, spinTime;
        public Image[] hisBonusImg;

        /// <summary>
        /// Spin history keyed by its position in the last list received. Entry 0 also sets the
        /// wheels' starting positions in UpdateInitResponse.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        /// <summary>
        /// Each value is how many distinct seats a random-bet button picks, not a chip amount;
        /// every picked seat gets curChip.
        /// </summary>
        private int[] sec2RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };
        /// <summary>
        /// playstatus is true while bets may be placed. Every Send* bet path returns without effect
        /// when it is false, and StartCountdown sets it false at five seconds or less.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// gameStarted keeps the StartCountdown loop alive; the loop ends once it is false or
        /// gameTime reaches zero.
        /// </summary>
        private bool gameStarted;

        /// <summary>
        /// Seat keys per section, filled once in Start. GenRandomBet and ValidateRandBet copy from
        /// these lists, so their order and contents decide which seats random bets can land on.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Chip selector buttons. Element 0 is the default chip that Init highlights and that Reset
        /// restores to curChip.
        /// </summary>
        public BetChipDC[] selectedChip;

        [HideInInspector]
        public GameObject spinWheelCtrl2;
        [HideInInspector]
        public SpinWheelnew spinScriptCS2;
        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;

        public Animator blinkAnimator;

        private string rules;
        /// <summary>
        /// Per-seat maxima for one-, two- and three-character seats, set by UpdateInitResponse.
        /// Seats with longer keys are not checked against any limit.
        /// </summary>
        public int singleBetLimit, doubleBetLimit, tripleBetLimit;

        public InfoPanel infoPanel;
        public GameObject winDialogPrefab;
        public GameObject windialog2X;

        public Image leftTxt;
        /// <summary>
        /// Keeps the running countdown enumerator so UpdateResetResponse can stop it before
        /// starting a fresh one.
        /// </summary>
        IEnumerator countdownTimerCo;
        public GameObject winDialogTint;

        public Image timerBg;

        public Text currentDate;
        public Text currentTime;
        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle;
        public Toggle printT;
        public Text drawTimeText;
        public Text gameVersion;

        public Text balanceTxt;
        public GameObject balAnimPanel;

        /// <summary>
        /// powerSpinValue above 1 turns on the multiplier display and the 2X win dialog.
        /// UpdateLuckyResponse sets powerSpinMode to true exactly when powerSpinValue &gt; 1.
        /// </summary>
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        /// <summary>
        /// Holds the pending WaitForGameOver so a newer result stops the older wait and only one
        /// result is played.
        /// </summary>
        IEnumerator waitForGame;

        public Toggle autoClaimTog { get { return autoClaimToggle; } }

        /// <summary>
        /// An empty ticket field sends nothing. The claim button's second listener then clears the
        /// field.
        /// </summary>
        public void Claim()
        {
            string tkID = ticketIDF.text;
            if (!string.IsNullOrEmpty(tkID))
            {
                UIManager.Instance.ClaimTicket(tkID);
            }
        }

        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }

        /// <summary>
        /// Flips the stored UIManager flag rather than reading the toggle's own value, then saves
        /// it. This keeps the toggle and the flag in step as long as they start in step, which Init
        /// ensures by copying the flag into printT first. If the toggle is already at the new
        /// value, setting isOn again raises no event, so this does not loop.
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
        /// Builds the section seat lists used by random bets. The lists are appended to, not
        /// cleared, which relies on Start running only once per component.
        /// </summary>
        void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
            // The version text is filled in but left hidden.
            gameVersion.gameObject.SetActive(false);
            UpdateGameVersion();
            EnableWinLabel(false);
        }

        void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Refreshes the clock labels every frame; "hh" with "tt" gives a 12-hour clock with an
        /// AM/PM marker.
        /// </summary>
        void Update()
        {
            currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
            currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Resets the per-round state and rewires every button, so it can run again on an existing
        /// scene. Each onClick/onValueChanged list is emptied before listeners are added so a
        /// repeated Init doesn't stack duplicate handlers.
        /// </summary>
        public void Init(string rName)
        {
            // Syncing isOn before the new listener is attached means this initial assignment can't
            // trigger the new AutoClaimToggle handler.
            autoClaimToggle.isOn = UIManager.Instance.autoClaim;

            autoClaimToggle.onValueChanged.RemoveAllListeners();

            autoClaimToggle.onValueChanged.AddListener((changed) =>
            {
                AutoClaimToggle();
            });

            if (UIManager.Instance.printTicket)
            {
                printT.isOn = true;
            }
            else
            {
                printT.isOn = false;
            }

            printT.onValueChanged.RemoveAllListeners();
            printT.onValueChanged.AddListener((changed) =>
            {
                PrintToggle();
            });

            claimBtn.onClick.RemoveAllListeners();

            // Unity invokes runtime listeners in the order they were added, so Claim reads the
            // ticket text before the next listener clears it.
            claimBtn.onClick.AddListener(() =>
            {
                Claim();
            });

            claimBtn.onClick.AddListener(()=>
            {
                ticketIDF.text = string.Empty;
            });


            // Fresh dictionaries drop any bets, repeat snapshot and group bets from an earlier
            // session. The handlers that read them fail with a null reference until this line has
            // run.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            // Destroys and rebuilds the 10 single and 100 double seat buttons, so repeated Init
            // calls don't duplicate the grid.
            DisableStartAnimPanel();
            InitSingleBetContainer();
            InitDoubleBetContainer();

            infoPanel.EnablePanel(false);

            //Buttons Listeners
            clearBtn.onClick.RemoveAllListeners();
            // Clear refunds the unsent in-play chips (ClearBtnPressed → SendClearRequest(false)).
            clearBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                ClearBtnPressed();
            });
            rebetBtn.onClick.RemoveAllListeners();
            rebetBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                RepeatBtnPressed();
            });
            doubleUpBtn.onClick.RemoveAllListeners();
            doubleUpBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                DoubleBtnPressed();
            });
            infoBtn.onClick.RemoveAllListeners();
            infoBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                InfoBtnPressed();
            });
            betBtn.onClick.RemoveAllListeners();
            betBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                BetBtnPressed();
            });
            // All play buttons start disabled; bet handlers and round responses enable them as
            // bets appear.
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);

            ResetHighlight();
            highlight.EnablePanel(false);
            // infoAnimator is read by EnableInfoAnimation, so that method must not run before this
            // assignment.
            infoAnimator = infoBtn.GetComponent<Animator>();

            InitSlotInfo();

            // Binds each left random button to section 2 and to its seat count in
            // sec2RandBetChips.
            initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);

            // Selects the first chip as default: scale reset, highlight moved onto it, and curChip
            // taken from its value.
            selectedChip[0].transform.localScale = new Vector3(1, 1, 1);
            selectedChip[0].selected = true;
            chipHighLight.transform.position = selectedChip[0].transform.position;
            selectedChip[0].SelectChip(2);
            curChip = selectedChip[0].chips;

            // The wheel must have children named "midWheel" and "innerWheel" that carry
            // SpinWheelnew; otherwise Find returns null and the next call throws.
            spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS2 = (SpinWheelnew)(spinWheelCtrl2.GetComponent(typeof(SpinWheelnew)));

            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)(spinWheelCtrl3.GetComponent(typeof(SpinWheelnew)));
            // The win dialog is instantiated once per Init and starts hidden.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<WinDialogDC>().EnableDialog(false);
            // SetParent keeps world scale by default, which changes the local scale; the next line
            // puts the local scale back to 1.
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1, 1, 1);

            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }


        public void ResetHighlight()
        {
            highlight.Reset();
        }

        /// <summary>
        /// Creates six hidden overlays from the prefabs. Three copies of betSlotInfoPrefab are used
        /// so the single and double win boxes can be shown at the same time as the general slot
        /// info.
        /// </summary>
        public void InitSlotInfo()
        {
            betSlotInfoUI = Instantiate(betSlotInfoPrefab);
            betSlotInfoUI.SetActive(false);
            betSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winSingleBetSlotInfoUI.SetActive(false);
            winSingleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winDoubleBetSlotInfoUI.SetActive(false);
            winDoubleBetSlotInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
            totalPlayInfoUI.SetActive(false);
            totalPlayInfoUI.transform.SetParent(betSlotInfoLayer.transform);
            totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
            betSlotInfoRUI.SetActive(false);
            betSlotInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
            totalPlayInfoRUI.SetActive(false);
            totalPlayInfoRUI.transform.SetParent(betSlotInfoLayer.transform);
            totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// Copies the chip count and button into locals inside the loop so each listener captures
        /// its own pair. C# for-loop variables are shared across iterations, so capturing i
        /// directly would see the final value.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                Button randButton = randButtons[i];
                randButtons[i].onClick.AddListener(() =>
                {
                    RandBet(section, randomChip, randButton);
                });
            }
        }

        /// <summary>
        /// Asks GenRandomBet to place chips on randomChip random seats of the section, then maps
        /// the outcome onto the button sprites and status text. FULL and PARTIAL light this button;
        /// PARTIAL and NONE show NOT_ENOUGH_POINTS.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RandomBet randomBet = GenRandomBet(section, randomChip, OnError);
            bool isDisableLeftBet = false, showWarning = false;

            switch (randomBet)
            {
                case RandomBet.FULL:
                    isDisableLeftBet = true;
                    break;
                case RandomBet.PARTIAL:
                    isDisableLeftBet = true;
                    showWarning = true;
                    break;
                case RandomBet.NONE:
                    isDisableLeftBet = false;
                    break;
                default: break;
            }

            if (isDisableLeftBet)
            {
                // For section 2, all left random buttons go back to their disabled sprites first,
                // so only the button just pressed ends up lit.
                if (section == 2)
                    OnClearLeftRandom();

                // Chip counts map to sprite slots 0–7 (5, 10, 15, 20, 25, 50, 75, 100); any other
                // count leaves the sprite unchanged.
                switch (randomChip)
                {
                    case 5:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[0];
                        break;
                    case 10:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[1];
                        break;
                    case 15:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[2];
                        break;
                    case 20:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[3];
                        break;
                    case 25:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[4];
                        break;
                    case 50:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[5];
                        break;
                    case 75:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[6];
                        break;
                    case 100:
                        button.GetComponent<Image>().sprite = randSpritesEnabled[7];
                        break;
                    default: break;

                }
            }

            // When GenRandomBet failed through onError it returns NONE, so this line replaces
            // OnError's status text with NOT_ENOUGH_POINTS. The alert dialog keeps OnError's own
            // text.
            if (!isDisableLeftBet || showWarning)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
        }

        /// <summary>
        /// Passed as the failure callback to the bet paths. MaxLimitReachedException gets the limit
        /// message; any other exception, including index or format errors, shows the
        /// not-enough-points alert.
        /// </summary>
        public void OnError(Exception e)
        {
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

        /// <summary>
        /// Sprite i goes to button i, so randSpritesDisabled needs at least as many entries as
        /// secLeftRandom.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int i = 0;
            foreach (Button btn in secLeftRandom)
            {
                btn.GetComponent<Image>().sprite = randSpritesDisabled[i];
                i++;
            }
        }

        /// <summary>
        /// Builds the ten single-digit buttons named "0" to "9". Odd digits are red and even digits
        /// are green, for example 3 → red and 4 → green.
        /// </summary>
        public void InitSingleBetContainer()
        {
            // Destroy is deferred until the end of the frame, so the old children stay in the
            // container alongside the new ones until then.
            foreach (Transform child in singleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }

            for (int i = 0; i < 10; i++)
            {
                GameObject singleDot = Instantiate(singleBetSlotPrefab);
                singleDot.transform.SetParent(singleBetContainer.transform);
                singleDot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                singleDot.transform.GetChild(0).GetComponent<Text>().fontSize = 40;
                if (i % 2 != 0)
                {
                    singleDot.GetComponent<ButtonDC>().redBtn = true;
                    singleDot.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    singleDot.GetComponent<Image>().sprite = greenImg;
                }
                singleDot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                singleDot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                // The button's name is its seat number; HighlightWonNumber and the GameObject.Find
                // lookups locate buttons by this name.
                singleDot.name = i.ToString();
            }
        }

        /// <summary>
        /// Builds the hundred two-digit buttons in a checkerboard of red and green.
        /// </summary>
        public void InitDoubleBetContainer()
        {
            foreach (Transform child in doubleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }

            // colorVar flips at every multiple of ten: rows 0–9 run with "red", rows 10–19 with
            // empty, and so on. In a "red" row odd numbers are red (5 → red); in an empty row even
            // numbers are red (12 → red).
            string colorVar = string.Empty;
            for (int i = 0; i < 100; i++)
            {
                if (i % 10 == 0)
                {
                    colorVar = colorVar == string.Empty ? "red" : string.Empty;
                }

                GameObject doubleDot = Instantiate(doubleBetSlotPrefab);
                doubleDot.transform.SetParent(doubleBetContainer.transform);
                doubleDot.transform.GetChild(0).GetComponent<Text>().fontSize = 20;
                doubleDot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

                if (colorVar == string.Empty)
                {
                    if (i % 2 == 0)
                    {
                        doubleDot.GetComponent<ButtonDC>().redBtn = true;
                        doubleDot.GetComponent<Image>().sprite = redImg;
                    }
                    else
                        doubleDot.GetComponent<Image>().sprite = greenImg;
                }
                else
                {
                    if (i % 2 == 0)
                        doubleDot.GetComponent<Image>().sprite = greenImg;
                    else
                    {
                        doubleDot.GetComponent<ButtonDC>().redBtn = true;
                        doubleDot.GetComponent<Image>().sprite = redImg;
                    }
                }

                // The label shows the plain number, for example "5", while the object name is
                // zero-padded.
                doubleDot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                doubleDot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                // "D2" gives names "00" to "99", which match the two-character seat keys and the
                // doubleVal slice in HighlightWonNumber.
                doubleDot.name = i.ToString("D2");
            }
        }

        /// <summary>
        /// Searches the whole scene by name, so "3" finds the single button and "03" the double
        /// button; it returns null when nothing has that name.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Marks the drawn numbers on both grids and shows any win. number is the three-character
        /// result built in Highlight: characters 1–2 name the double button and character 2 the
        /// single button. For example, "453" picks double "53" and single "3". Both buttons must
        /// exist under their containers, or the Find results are null and the method throws.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
        {
            singleBetWinChips = 0;
            doubleBetWinChips = 0;
            totalBetWinChips = 0;
            string doubleVal = number.Substring(1, 2);
            string singleVal = number.Substring(2, 1);
            GameObject doubleBetNumber = doubleBetContainer.transform.Find(doubleVal).gameObject;
            GameObject singleBetNumber = singleBetContainer.transform.Find(singleVal).gameObject;

            GameController gc = GameController.Instance;

            singleBetWinChips = s;
            doubleBetWinChips = d;
            totalBetWinChips = totalWin;

            Vector3 offset = new Vector3(0.5f, 0.7f, 0f);

            // A win on the single seat shows the player's bet taken from previousBet, which holds
            // the last sent or reset snapshot, and the win figure in an overlay just above the
            // button.
            if (singleBetWinChips > 0)
            {
                string seat = singleBetNumber.GetComponent<ButtonDC>().seat;
                int seatBet = previousBet.ContainsKey(seat) ? previousBet[seat] : 0;

                singleBetNumber.GetComponent<Image>().sprite = myNumberWonImg;
                // The info overlay only appears when betPriceMap has an entry for the seat's key
                // length; the sprite and particle effect play regardless.
                if (gc.betPriceMap.ContainsKey(seat.Length))
                {
                    winSingleBetSlotInfoUI.SetActive(true);
                    winSingleBetSlotInfoUI.transform.position = singleBetNumber.transform.position + offset;
                    winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = seatBet.ToString();
                    winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(singleBetNumber.transform, 1);
            }
            else
                singleBetNumber.GetComponent<Image>().sprite = wonImg;

            if (doubleBetWinChips > 0)
            {
                string seat = doubleBetNumber.GetComponent<ButtonDC>().seat;
                int seatBet = previousBet.ContainsKey(seat) ? previousBet[seat] : 0;
                doubleBetNumber.GetComponent<Image>().sprite = myNumberWonImg;
                if (gc.betPriceMap.ContainsKey(seat.Length))
                {
                    winDoubleBetSlotInfoUI.SetActive(true);
                    winDoubleBetSlotInfoUI.transform.position = doubleBetNumber.transform.position + offset;
                    winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = seatBet.ToString();
                    winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(doubleBetNumber.transform, 2);
            }
            else
                doubleBetNumber.GetComponent<Image>().sprite = wonImg;

            // Any total win plays the balance animation and queues the 2X dialog check. The normal
            // win sound is skipped at 900 or more because Highlight throws coins for those wins
            // instead.
            if (totalBetWinChips > 0)
            {
                ShowStartAnimPanel();

                UpdateStatusMsg(Constants.YOU_WIN);
                if(totalBetWinChips < 900)
                {
                    AudioManager.Instance.PlayEffects(Effects.WIN);
                }

                StartCoroutine(ShowWinDialog());
            }

            // Lifts the second blocker and re-enables the close and info buttons once the result
            // is on screen.
            ButtonBlocker2.gameObject.SetActive(false);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);

        }

        private void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            // Invoke finds the method by its name string, so renaming DisableStartAnimPanel
            // silently stops the panel from hiding after 1.25 s.
            Invoke("DisableStartAnimPanel", 1.25f);

        }

        private void DisableStartAnimPanel()
        {
            balAnimPanel.SetActive(false);
        }


        /// <summary>
        /// After three seconds, shows the 2X dialog only for power spins (powerSpinValue &gt; 1)
        /// and closes it seven seconds later through CloseWinDialog.
        /// </summary>
        IEnumerator ShowWinDialog()
        {
            yield return new WaitForSeconds(3);
            if (powerSpinValue > 1)
            {
                Windialog2X script = windialog2X.GetComponent<Windialog2X>();
                script.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                script.EnableDialog(true);

                Invoke("CloseWinDialog", 7f);
            }
            
        }

        /// <summary>
        /// Checks powerSpinValue again, so it only hides the 2X dialog for power spins;
        /// UpdateResetResponse calls it every round.
        /// </summary>
        public void CloseWinDialog()
        {
            if(powerSpinValue > 1 )
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }

        /// <summary>
        /// Disabling only turns off interactable and leaves the current sprite in place; enabling
        /// also swaps in the enabled sprite. Button types not listed fall through without effect.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                    {
                        clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                    }
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                    {
                        doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                    }
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    if (enable)
                    {
                        infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                    }
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                    {
                        rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    }
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    if (enable)
                    {
                        betBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    }
                    betBtn.interactable = enable;
                    break;
                default: break;
            }

        }

        /// <summary>
        /// A zero-length cross-fade switches the info button animation straight to the looping or
        /// idle state.
        /// </summary>
        public void EnableInfoAnimation(bool enable)
        {
            if (enable)
            {
                infoAnimator.CrossFade("InfoBtnAnimation", 0f);
            }
            else
            {
                infoAnimator.CrossFade("InfoIdleAnimation", 0f);
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        /// <summary>
        /// gamePlayHis[index] must exist. The bonus image is updated only for indices inside
        /// hisBonusImg, and a bonus above 1 picks powerValSprite[bonus - 1], so a bonus of 2 uses
        /// sprite 1.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {

            gamePlayHis[index].text = data;
            if (index < hisBonusImg.Length)
            {
                if (bonus > 1)
                {
                    hisBonusImg[index].gameObject.SetActive(true);
                    hisBonusImg[index].sprite = wheel.GetComponent<WheelDC>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                }
                else
                {
                    hisBonusImg[index].gameObject.SetActive(false);
                }
            }
        }

        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }


        /// <summary>
        /// Sends the table first, while seatBetDict still holds the bets, then clears with betClr =
        /// true so the in-play chips are zeroed rather than refunded.
        /// </summary>
        public void BetBtnPressed()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }

        public void ClearBtnPressed()
        {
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

        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        public void UpdateResult(string data)
        {
            Result.text = data;
        }

        /// <summary>
        /// Each call schedules its own HideMsg three seconds later and earlier calls are not
        /// cancelled. A message shown two seconds after another is therefore cleared about one
        /// second later.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
            Invoke("HideMsg", 3f);
        }

        /// <summary>
        /// fillAmount runs from 0 to 1; UpdateTimer supplies the elapsed share of a 60-second
        /// round.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            timerBg.fillAmount = time;
        }

        void HideMsg()
        {
            txtMsg.text = string.Empty;
        }

        /// <summary>
        /// The power-mode helpers forward to the wheel with their two arguments swapped, because
        /// the wheel methods take the value first and the mode second.
        /// </summary>
        public void CancelTweens()
        {
            wheel.CancelTweens();
        }

        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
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

        /// <summary>
        /// The overlays and win dialog were created with Instantiate and parented elsewhere, so
        /// they are destroyed here along with this component.
        /// </summary>
        void OnDestroy()
        {
            Destroy(winDialog);
            Destroy(betSlotInfoUI);
            Destroy(winSingleBetSlotInfoUI);
            Destroy(winDoubleBetSlotInfoUI);
            Destroy(totalPlayInfoUI);
            Destroy(betSlotInfoRUI);
            Destroy(totalPlayInfoRUI);
        }

        /// <summary>
        /// Only refreshes the label and the UIManager copy; callers set the balance property
        /// separately.
        /// </summary>
        public void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }
        /// <summary>
        /// Inserts "DC" in the middle of the room id, with the first half rounded down. For
        /// example, "12345" has half 2 and becomes "12DC345", "1234" becomes "12DC34", "7" becomes
        /// "7DC" and an empty id becomes "DC".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {

            if (roomid.Length >= 2)
            {
               
                int half = roomid.Length / 2;

                string firstHalf = roomid.Substring(0, half);

                string lastHalf = roomid.Substring(half,roomid.Length - half);

                roomid = firstHalf + "DC" + lastHalf;
            }

            else
            {
                roomid = string.Concat(roomid, "DC");
            }

            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Shows the seconds zero-padded. Five or less turns the text red and 6–180 turns it white;
        /// above 180 the colour stays as it was.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                txtTimer.text = sec.ToString("D2");
                if (sec <= 15 && sec > 5)
                {
                    txtTimer.color = Color.white;
                }
                else if (sec <= 5)
                {
                    txtTimer.color = Color.red;
                }
                else if (sec <= 180)
                {
                    txtTimer.color = Color.white;
                }
                // The bar shows the elapsed share of a 60-second round. For example, 45 seconds
                // left fills (60 - 45) / 60 = 0.25.
                float timeToShow = 60 - sec;

                UpdateTimerBar(timeToShow / 60);
            }
        }

        /// <summary>
        /// true opens betting: "place your chips" message, bet sound and both blockers off. false
        /// shows the no-more-play message and turns both blockers on.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
                ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                ButtonBlocker2.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// ButtonBlocker2 is tested with Unity's truth check before use, so an unassigned second
        /// blocker is skipped; the first blocker must always be assigned.
        /// </summary>
        public void EnableBlocker(bool enabled)
        {
            if (enabled)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(true);
            }
            else
            {
                if (ButtonBlocker2)
                    ButtonBlocker2.gameObject.SetActive(false);
                ButtonBlocker.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Seeds a session from the server's init data. It adjusts the time for request latency,
        /// restores history and wheel positions, opens or closes betting, fills every label and the
        /// limits, and starts the countdown.
        /// </summary>
        public void UpdateInitResponse(
            int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted,string spinID,string nextSpin,bool autoClaim)
        {
            this.gameStarted = gameStarted;
            
            this.gameTime = gameTime;
            //to synchoronies
            GameController.Instance.responceTime = DateTime.Now;
            TimeSpan time = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);

            if (gameTime > 0)
            {
                gameTime = gameTime - (int)time.TotalSeconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");

            string bonusMultiplierVal = string.Empty;
            int historyIndex = 0;
            // The history is rebuilt from position 0. The first entry's luckyNo also sets the mid
            // and inner wheels at once from its first two characters, which must be digits or
            // Convert.ToInt32 throws. For example, "47" puts the mid wheel on 4 and the inner
            // wheel on 7.
            spinHistoryDict.Clear();
            foreach (SpinHistory spinHis in spinHistory)
            {
                spinHistoryDict.Add(historyIndex, spinHis);
                if (historyIndex == 0)
                {
                    bonusMultiplierVal = spinHis.luckyNo;

                    string mid = bonusMultiplierVal.Substring(0, 1);
                    string inner = bonusMultiplierVal.Substring(1, 1);

                    int tempMid = System.Convert.ToInt32(mid);
                    int tempInner = System.Convert.ToInt32(inner);

                    spinScriptCS2.temp = tempMid;
                    spinScriptCS3.temp = tempInner;

                    spinScriptCS2.startRotationImmediate(mid, 2);
                    spinScriptCS3.startRotationImmediate(inner, 3);
                }
                historyIndex++;
            }

            ShowSpinHistory();

            // With five seconds or less left, betting is closed immediately, matching the cut-off
            // StartCountdown applies.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI(true);
            }
            else
            {
                EnableInfoAnimation(true);
                playstatus = true;
            }

            // These label updates run before the limits are stored. UpdateMsg(playstatus) also
            // sets both blockers to match the open or closed state.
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

            // When power mode is off, the stored powerSpinValue keeps whatever value it had
            // before.
            this.powerSpinMode = powerSpinMode;
            if (powerSpinMode)
                this.powerSpinValue = powerSpinValue;
            else
                powerSpinValue = 1;

            print("powerSpinMode: " + powerSpinMode);
            print("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);

            this.balance = balance;
            UpdateBalance(balance);
            // StartCountdown loops only while gameStarted is true and gameTime is positive, so if
            // the server reports a round that has not started, the coroutine ends at once.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);

        }

        public void UpdateCurrentTimeResponse(int sec)
        {

        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {

        }

        /// <summary>
        /// Receives the round result early: it records the power spin state and history, then hands
        /// the result to WaitForGameOver. Nothing is shown until the countdown reaches zero.
        /// </summary>
        public void UpdateLuckyResponse(
            string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            print(powerSpinValue + " psv");
            if (powerSpinValue > 1)
                powerSpinMode = true;
            else
                powerSpinMode = false;

            UpdateSpinHistory(spinHistory);

            // A result arriving while an earlier one still waits replaces it, so only the latest
            // result is animated.
            if(waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }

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
        /// Starts the next round. It snapshots the current bets for REPEAT, reopens betting, clears
        /// seats and win overlays, and takes the new game id and time from rData. It then restarts
        /// the countdown with a fresh enumerator.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            // The old countdown is stopped and a new enumerator is created; the stop/start pair
            // below then runs that new one.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            UpdateDrawTime(rData.nextSpin);
            inPlay = 0;
            // The repeat snapshot is taken only when seats hold bets. With an empty table the
            // previous snapshot is kept, so REPEAT still replays the last non-empty round.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                previousBet.Clear();

                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                   
                    previousBet.Add(entry.Key, entry.Value);
                }
            }

            // UpdateMsg above ran with the old playstatus; calling it again after setting true
            // leaves the blockers off and shows the place-chips message.
            playstatus = true;
            UpdateMsg(playstatus);

            print("reset powerSpinMode: " + powerSpinMode);
            print("reset powerSpinValue: " + powerSpinValue);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);

            // clrAction runs while seatBetDict still has entries, so its refund sum can be
            // positive and CLEAR/DOUBLE stay as they were. The dictionary is emptied a few lines
            // later.
            clrAction();
            winSingleBetSlotInfoUI.SetActive(false);
            winDoubleBetSlotInfoUI.SetActive(false);
            UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;

            UpdateTimer(gameTime);

            // lagProcessed is a GameController flag reset for each new round.
            GameController.Instance.lagProcessed = false;
            EnableInfoAnimation(true);
            highlight.StopHighlightAnim();
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        /// <summary>
        /// A ticket id of "0" means the save failed; any other id is shown and, when printing is
        /// on, the ticket data is printed as BETSAVED. The balance always comes from the response.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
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
                    UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED, 0);
                }
            }

            string date = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");

            this.balance = balance;
            UpdateBalance(balance);
        }

        /// <summary>
        /// Ids "0" and "1" are both treated as an invalid claim. Otherwise the balance is updated,
        /// and every history entry whose ticketId string matches is printed as a CLAIM.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID, int bal)
        {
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
                    foreach (GameHistory historyData in GameController.Instance.gameHistory)
                    {
                        if (historyData.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(historyData, PrintType.CLAIM, 0);
                        }
                    }
                }
            }

            // An open info panel reloads its history so the claimed state shows.
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
            autoClaimToggle.interactable = true;

            if (UIManager.Instance.autoClaim == true)
            {
                UIManager.Instance.autoClaimCheckBox.interactable = true;
            }
            else
            {
                UIManager.Instance.autoClaimCheckBox.interactable = true;
            }

            

            Debug.Log(autoC + " auto claim");
        }

        /// <summary>
        /// With printing on, it reloads today's history over HTTP; LoadData then prints the tickets
        /// listed in allClaimTickets once the data arrives.
        /// </summary>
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
                infoPanel.OnHistoryPressed();
            }
        }

        
        /// <summary>
        /// Updates the balance, reports the cancel, prints matching history entries as CANCEL, and
        /// removes the cancelled ticket from multiBetHistory.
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
                    infoPanel.OnHistoryPressed();
                }
                if (UIManager.Instance.printTicket)
                {
                    foreach (GameHistory historyData in GameController.Instance.gameHistory)
                    {
                        if (historyData.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(historyData, PrintType.CANCEL, 0);
                        }
                    }
                }
            }

            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            // When several entries share the id, only the last match is removed. With no match
            // deleteKey stays null, and List.Remove(null) leaves the list unchanged.
            MultiBet deleteKey = null;
            foreach (MultiBet multiBet in GameController.Instance.multiBetHistory)
            {
                if (multiBet.ticketID == tid)
                {
                    deleteKey = multiBet;
                }
            }
            GameController.Instance.multiBetHistory.Remove(deleteKey);
        }

        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse()
        {

        }

        /// <summary>
        /// Closes betting with blockers but no status message, sends whatever is on the table, and
        /// zeroes inPlay without a refund because those chips were sent.
        /// </summary>
        public void UpdateStopBettingResponse()
        {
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
        /// Lowers gameTime once per scaled second and refreshes the display. At exactly five
        /// seconds it returns unsent in-play chips to the balance and clears the table. Because the
        /// test is == 5, a round that starts at five or less skips that refund step.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime <= 5)
                {
                    playstatus = false;

                    // Example: balance 100 and inPlay 30 at the five-second tick gives balance 130
                    // and inPlay 0, and every seat button is cleared.
                    if (gameTime == 5)
                    {
                        balance += inPlay;

                        seatBetDict.Clear();
                        inPlay = 0;
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        Clear();
                        AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                        UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    }


                }
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Subtracts under lock_ and clamps at zero; gameTime 0 minus 1 stays 0.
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

        /// <summary>
        /// Clears every registered seat button and adds up any chips still recorded for those
        /// seats. CLEAR and DOUBLE are disabled only when that sum is zero or less. Clear empties
        /// seatBetDict before calling this, so through Clear the sum is always 0.
        /// </summary>
        public void clrAction()
        {
            int chipsRefund = 0;
            foreach (ButtonDC dotSeat in clearbtnDC)
            {
                dotSeat.Clear();
                if (seatBetDict.ContainsKey(dotSeat.seat))
                {
                    chipsRefund += seatBetDict[dotSeat.seat];
                }
            }

            OnClearLeftRandom();

            if (chipsRefund <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);

            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image colour over 0.3 s; a null image is skipped.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }

        }

        /// <summary>
        /// notification = true closes betting through UpdateMsg, which also shows the no-more-play
        /// text and both blockers. false only turns on the blockers. Either way the close button,
        /// info dialog and all play buttons are switched off.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            playstatus = false;
            if (notification)
            {
                UpdateMsg(playstatus);
            }
            else
            {
                EnableBlocker(true);
            }
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            EnableInfoAnimation(false);
            
        }

        /// <summary>
        /// The dictionary is emptied first, so clrAction's refund sum comes out 0 and it disables
        /// CLEAR and DOUBLE.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Polls every frame until the countdown has driven gameTime to zero, so it relies on
        /// StartCountdown running. On a win it then takes the server balance and split amounts;
        /// otherwise all amounts stay 0 and the win label is blanked.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {

            while (gameTime > 0)
            {
                yield return null;
            }
            int win = 0, singleW = 0, doubleW = 0, tripleW = 0;

            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                UpdateWonChips("" + win);
            }
            else
            {
                winTxt.text = string.Empty;
            }
            ResetHighlight();
            
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        private IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }

        /// <summary>
        /// Places curChip on chip random distinct seats of a section, counting chips already on
        /// that section as available for reuse. Seats are kept while the running total fits balance
        /// plus those earlier chips. The result is FULL when every picked seat fits, PARTIAL when
        /// some do, and NONE when none do or an exception was passed to onError.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int totalReqChips = 0;
            ISFSArray betArray = new SFSArray();
            int prevBet = 0;
            try
            {
                // Throws NotEnoughCoinsException when not even one seat fits; that aborts the
                // method before any bets are built.
                ValidateRandBet(section, chip);
                List<string> seatLeft = null;
                List<string> allRandomBets = new List<string>();
                int startIndex = 0, endIndex = 0;

                if (section == 1)
                {
                    startIndex = 0;
                    endIndex = section1Slots.Count;
                    seatLeft = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    startIndex = 0;
                    endIndex = section2Slots.Count;
                    seatLeft = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 only offers the current tab's 100 seats, for example tab 2 → "200"
                    // to "299".
                    startIndex = tripleBetTabIndex * 100;
                    endIndex = (tripleBetTabIndex + 1) * 100;
                    seatLeft = new List<string>();
                    for (int i = startIndex; i < endIndex; i++)
                    {
                        seatLeft.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    startIndex = 0;
                    endIndex = section4Slots.Count;
                    seatLeft = new List<string>(section4Slots);
                }
                else if(section == 5)
                {
                    startIndex = 0;
                    endIndex = section5Slots.Count;
                    seatLeft = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    startIndex = 0;
                    endIndex = section6Slots.Count;
                    seatLeft = new List<string>(section6Slots);
                }

                List<string> prevBetSeatList = new List<string>();
                // Chips already on this section's seats are counted in prevBet, because
                // SendRandomBetRequest removes and refunds them before placing the new set.
                foreach (string seat in seatLeft)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBet += seatBetDict[seat];
                        prevBetSeatList.Add(seat);
                    }
                }

                // Picks without replacement by removing each chosen seat. If chip exceeds the
                // seats available (for example 15 on section 1's ten seats), Random.Range(0, 0)
                // returns 0 and the index throws, which lands in the catch.
                for (int i = 0; i < chip; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, seatLeft.Count);
                    string seatRandomElement = seatLeft[randomIndex];
                    allRandomBets.Add(seatRandomElement);
                    seatLeft.Remove(seatRandomElement);
                }
                // Example: curChip 10, balance 30, prevBet 20 and ten seats. Only the first five
                // fit within 50, so five bets are built and the result is PARTIAL.
                foreach (string seat in allRandomBets)
                {
                    totalReqChips += curChip;

                    if (totalReqChips <= balance + prevBet)
                    {
                        ISFSObject objData = new SFSObject();
                        objData.PutText("seat", seat);
                        objData.PutInt("bet", curChip);
                        betArray.AddSFSObject(objData);
                    }


                }
                // The request applies the bets locally even when only some seats fit.
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, totalReqChips, prevBet);

            }
            catch (Exception e)
            {

                onError(e);
            }

            if (betArray.Count == chip)
                return RandomBet.FULL;
            else if (betArray.Count > 0)
                return RandomBet.PARTIAL;
            else
                return RandomBet.NONE;

        }

        /// <summary>
        /// Requires a scene object named seatNo; GameObject.Find returns null otherwise and
        /// GetComponent then throws.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
            {
                ButtonDC dotSeat = GameObject.Find(seatNo).GetComponent<ButtonDC>();
                dotSeat.OnUndo(chip);
            }
        }

        /// <summary>
        /// Hides the win label, then pushes the seat's new total to its ButtonDC. Like OnUndo, it
        /// needs an object with that exact name in the scene.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            if (GameObject.Find(seatNo).GetComponent<ButtonDC>())
            {
                ButtonDC dotSeat = GameObject.Find(seatNo).GetComponent<ButtonDC>();
                dotSeat.valueUpdates(chip);
            }

        }

        /// <summary>
        /// Only replaces the stored history; it reaches the screen when Highlight calls
        /// ShowSpinHistory after the spin.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            ISFSArray spinHistory = new SFSArray();
            int index = 0;

            foreach (SpinHistory item in dt)
            {
                spinHistoryDict.Add(index, item);
                index++;
            }
        }

        /// <summary>
        /// Each of the first six entries fills two slots. Entry k writes the first two characters
        /// of luckyNo to slot k and the second character to slot k + 6. For example, luckyNo "47"
        /// at k = 0 puts "47" in slot 0 and "7" in slot 6. Entries from position 6 on are skipped.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, GameUtils.SpinHistory> entry in spinHistoryDict)
            {
                string luckyVal = entry.Value.luckyNo;
                int bonusVal = entry.Value.bonusSpin;
                string firstVal = luckyVal.Substring(0, 2);
                string lastVal = luckyVal.Substring(1, 1);
                int index = entry.Key + 6;
                if (index < 12)
                {
                    UpdateGamePlayHistory(entry.Key, firstVal, bonusVal);
                    UpdateGamePlayHistory(index, lastVal, bonusVal);
                }   
            }
        }

        /// <summary>
        /// Starts the result animation. The mid and inner wheels are parsed from the first two
        /// characters of luckyNo, which must be digits or Int32.Parse throws. The centre animation
        /// depends on GameController's playerBonus flag, and the highlight sequence is scheduled to
        /// finish the round.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.CancelTweens();


            string digit = luckyNo.Substring(0, 1);
            int outerNum = Int32.Parse(digit);

            digit = luckyNo.Substring(0, 1);
            int midNum = Int32.Parse(digit);

            digit = luckyNo.Substring(1, 1);
            int innerNum = Int32.Parse(digit);

            GameController.Instance.wheelSpinSound.Play();
            Result.text = " ";

            // temp is set on both spin scripts before startRotation, the same order
            // UpdateInitResponse uses for the immediate rotation.
            spinScriptCS2.temp = midNum;
            spinScriptCS3.temp = innerNum;
            // Hides the result text now; Res shows it again eight seconds later.
            ShowResultTxt(luckyNo, totalWon);

            spinScriptCS2.startRotation(midNum.ToString(), 2);
            spinScriptCS3.startRotation(innerNum.ToString(), 3);
            if (GameController.Instance.playerBonus)
            {
                wheel.StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.StartCenterWheelRotation("centreWheelAnim");
            }

            StartCoroutine(Highlight(outerNum.ToString(), midNum.ToString(), innerNum.ToString(), totalWon, single, doubleW, triple));
        }
        
        /// <summary>
        /// Times the reveal against the spin: the mid value appears after 6 s, the inner value 1.6
        /// s later, followed by the win highlight, sound stop, idle animation, power display and
        /// refreshed history. The three strings are joined into the number HighlightWonNumber
        /// slices.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            yield return new WaitForSeconds(1f);
            highlight.midHighlight.SetActive(true);
            highlight.midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(1.6f);
            highlight.innerHighlight.SetActive(true);
            highlight.innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;

            highlight.PlayHighlightAnim();
            GameController.Instance.wheelSpinSound.Stop();
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            
            wheel.StopCenterWheelRotation("wheelinneranimationidle");
            
            // totalBetWinChips was just set by HighlightWonNumber, so wins of 900 or more throw
            // coins; smaller wins got the normal win sound there.
            if (totalBetWinChips >= 900)
            {
                wheel.ThrowCoins();
            }
            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();

        }

        private void ShowResultTxt(string number, int totalWin)
        {
            Result.gameObject.SetActive(false);
            Result.text = number;

            EnableWinLabel(false);

            StartCoroutine(Res(number, totalWin));
        }

        /// <summary>
        /// Uses real time, so a changed timeScale does not shift this eight-second step while
        /// Highlight's scaled waits do shift. It clears the table through ClearBtnPressed, then
        /// pops Result in from scale 0 to 1 over 0.3 s.
        /// </summary>
        private IEnumerator Res(string number, int totalWin)
        {           
            yield return new WaitForSecondsRealtime(8f);
            ClearBtnPressed();
            GameController.Instance.wheelSpinSound.Stop();

            LeanTween.cancel(Result.gameObject);
            // A zero-time scale to 0 runs first so the pop-in always starts from nothing, even if
            // an earlier tween left the text partly scaled.
            LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1, 1, 1), 0.3f);

            });

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// Blanks all twelve slots; a bonus of 1 hides every bonus image within hisBonusImg.
        /// </summary>
        public void ClearHistory()
        {
            for (int i = 0; i < 12; i++)
            {
                UpdateGamePlayHistory(i, string.Empty,1);
            }
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Empties the history display and the table, then restores the default chip.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Setting gameStarted false ends the StartCountdown loop at its next check.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Unity's truth test isn't used here: a null array is skipped, but an empty array would
        /// throw at index 0.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }

        }

        /// <summary>
        /// Single seats "0" to "9".
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString("D1"));
            }
        }

        /// <summary>
        /// Two-digit seats "00" to "99".
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Three-digit seats "000" to "999", so tab t in section 3 maps to indices t * 100 to t *
        /// 100 + 99.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve seats in three blocks: "00"–"03", "10"–"13" and "20"–"23".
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

        /// <summary>
        /// Sixteen seats in four blocks: "00"–"03", "10"–"13", "20"–"23" and "30"–"33".
        /// </summary>
        private void InitSec5BetSlots()
        {
            for (int i = 0; i < 4; i++)
            {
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
        /// Four prefixes, each followed by 0 to 12 without padding, so prefix "1" gives "10" to
        /// "19" and then "110", "111" and "112"; 52 seats in all.
        /// </summary>
        private void InitSec6BetSlots()
        {
            for (int i = 0; i < 13; i++)
            {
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
        /// Returns lastBet to the balance, lowers inPlay, and subtracts it from the seat in
        /// groupBetDict or seatBetDict. Refunding first means the balance changes even if the
        /// dictionary step later throws.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            ISFSObject sendData = new SFSObject();
            sendData.PutText("seatno", seat);
            sendData.PutInt("lastbet", lastBet);
            sendData.PutUtfString("cmd", "clrsb");
            balance += lastBet;
            inPlay -= lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            // With a positive lastBet the seat key must already be in the chosen dictionary, or
            // the indexer throws KeyNotFoundException. For example, 30 with lastBet 10 leaves 20
            // on the seat.
            if (lastBet > 0)
            {
                if (Group)
                {
                    int netChip = groupBetDict[seat];
                    Debug.Log(netChip + " netCHip" + seat + " " + groupBetDict[seat]);
                    netChip = netChip - lastBet;
                    groupBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
                else
                {
                    int netChip = seatBetDict[seat];
                    netChip = netChip - lastBet;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
            }
        }

        /// <summary>
        /// Undoes several seat bets at once: each entry's bet is taken off its seat, the total goes
        /// back to the balance, and the seat is redrawn with the remainder. Every seat in the array
        /// must already be in seatBetDict.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            ISFSObject sendData = new SFSObject();
            int netChip = 0;
            sendData.PutSFSArray("undobets", betArray);
            sendData.PutUtfString("cmd", "clrmb");
            int undoneChips = 0;
            netChip = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject obj in betArray)
                {
                    int chip = obj.GetInt("bet");
                    string seat = obj.GetText("seat");
                    undoneChips += chip;
                    netChip = seatBetDict[seat];
                    netChip = netChip - chip;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
            }
            balance += undoneChips;
            inPlay -= undoneChips;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            // Seats reduced to zero stay in the dictionary, so CLEAR and DOUBLE are only disabled
            // when seatBetDict was empty to begin with.
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            
        }

        /// <summary>
        /// Does nothing while betting is closed. betClr = true (after BET) zeroes inPlay without
        /// refund because those chips were sent. Otherwise inPlay is refunded, for example balance
        /// 100 and inPlay 50 → 150. Both paths then clear the table.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (playstatus)
            {
                if (betClr)
                {
                    inPlay = 0;
                    UpdatePlayForChips(inPlay);
                    UpdateBalance(balance);
                }
                else
                {
                    balance += inPlay;
                    inPlay = 0;
                    UpdatePlayForChips(inPlay);
                    UpdateBalance(balance);
                }
                Clear();
            }

        }

        /// <summary>
        /// Doubles each seat and group bet that fits the balance and its limit, then charges the
        /// added chips.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();
                    ISFSObject sendData = new SFSObject();
                    sendData.PutUtfString("cmd", "double");

                    int chipsRequired = 0;

                    List<string> doubleKeys = new List<string>();

                    // Running totals decide which keys take part. With balance 30 and bets A = 20,
                    // B = 15, C = 5: A fits (20), B doesn't (35), and C doesn't either (40). Once
                    // the sum passes the balance, every later key is left out.
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        chipsRequired += entry.Value;
                        if (chipsRequired <= balance)
                            doubleKeys.Add(entry.Key);
                    }

                    foreach (KeyValuePair<string, int> entry in groupBetDict)
                    {
                        chipsRequired += entry.Value;
                        if (chipsRequired <= balance)
                            doubleKeys.Add(entry.Key);
                    }

                    int newBet = 0;
                    bool maxLimitReached = false;
                    // A key found in seatBetDict is read from there, otherwise from groupBetDict,
                    // so a key missing from both throws.
                    foreach (string key in doubleKeys)
                    {
                        bool limitReached = false;
                        int prevbet = 0;
                        if (seatBetDict.ContainsKey(key))
                        {
                            prevbet = seatBetDict[key];
                        }
                        else
                        {
                            prevbet = groupBetDict[key];
                        }
                        int newchips = prevbet * 2;

                        // Limits go by key length; keys longer than three characters are doubled
                        // without a limit check. Skipped keys set maxLimitReached for the status
                        // message.
                        switch (key.Length)
                        {
                            case 1:
                                if (newchips > singleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 2:
                                if (newchips > doubleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 3:
                                if (newchips > tripleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                        }
                        if (!limitReached)
                        {
                            UpdateChipsOnSeat(key, newchips);
                            // Which dictionary receives the doubled value is decided by isGroupKey
                            // for the current game type, not by where the value was read.
                            if (isGroupKey(key))
                            {
                                groupBetDict[key] = newchips;
                            }
                            else
                            {
                                seatBetDict[key] = newchips;
                            }
                            // newBet adds the old value because doubling costs one more of it; a
                            // 15-chip seat becomes 30 and charges 15.
                            newBet += prevbet;
                        }
                        else
                        {
                            maxLimitReached = limitReached;
                        }
                    }

                    // chipsRequired still holds the sum of all current bets, so the not-enough
                    // message shows whenever that sum is above the balance, even when some keys
                    // were doubled.
                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance)
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);

                    if (maxLimitReached)
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);

                    balance -= newBet;
                    inPlay += newBet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Group keys depend on the UIManager game type. For GameJJ1 and Game16C, the seven listed
        /// two-letter keys are groups. For RT1, "0" to "37" are plain seats and everything else is
        /// a group. Every other game type returns false.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool group = false;
            switch (UIManager.Instance.gameType)
            {
                case GameUtils.GameType.GameJJ1:
                case GameUtils.GameType.Game16C:
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                    {
                        group = true;
                    }
                    else
                    {
                        group = false;
                    }
                    break;
                case GameUtils.GameType.RT1:
                    if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36")
                    {
                        group = false;
                    }
                    else
                    {
                        group = true;
                    }

                    break;
            }
            return group;
        }

        /// <summary>
        /// Places one curChip on a seat while betting is open. Validation throws before any state
        /// changes, and the seat's total is accumulated, for example 20 on the seat plus a 10 chip
        /// → 30.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int totalChips = curChip;
                    ValidateSingleBet(totalChips, seat);

                    inPlay += totalChips;
                    balance -= totalChips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int newChips = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        newChips = seatBetDict[seat];
                    }

                    newChips += totalChips;
                    seatBetDict[seat] = newChips;

                    UpdateChipsOnSeat(seat, newChips);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    onError(e);
                }
            }
        }


        /// <summary>
        /// Like SendBetRequest, but the total is kept in groupBetDict under seat and drawn on the
        /// object named GroupName. The click sound plays even when betting is closed.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    int totalChips = curChip;
                    ValidateSingleBet(curChip, seat, true);

                    inPlay += totalChips;
                    balance -= totalChips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int newChips = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        newChips = groupBetDict[seat];
                    }

                    newChips += totalChips;

                    groupBetDict[seat] = newChips;

                    UpdateChipsOnSeat(GroupName, newChips);

                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Places curChip on ten seats forming a row or a column of the two-digit grid (section 2)
        /// or of the current hundred in section 3. ValidateMultiBet runs first, so either all ten
        /// seats are placed or none.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int totReqChips = 0;

                    ISFSArray betArray = new SFSArray();
                    int chip = curChip;
                    string number = null;
                    ValidateMultiBet(section, row, tab, name);

                    for (int i = 0; i < 10; i++)
                    {
                        number = null;
                        // A row keeps the tens digit: name "3" gives "30" to "39". A column keeps
                        // the units digit: name "3" gives "03", "13" … "93". Only sections 2 and 3
                        // produce seat numbers.
                        if (row)
                        {
                            if (section == 2) number = (i + Convert.ToInt32(name) * 10).ToString("D2");
                            else if (section == 3)
                            {
                                // Section 3 adds the tab's hundred: tab 2 with row "4" gives "240"
                                // to "249".
                                int startNum = tab == 0 ? 0 : tab * 100;
                                number = (startNum + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                            }
                        }
                        else
                        {
                            if (section == 2) number = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                            else if (section == 3)
                            {
                                int startNum = tab == 0 ? 0 : tab * 100;
                                number = (startNum + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                            }
                        }

                        // Each seat adds one curChip to what it already holds, and the table
                        // charge grows by exactly curChip per seat, ten in all.
                        chip = curChip;
                        if (seatBetDict.ContainsKey(number))
                        {
                            chip += seatBetDict[number];
                        }

                        UpdateChipsOnSeat(number, chip);
                        seatBetDict[number] = chip;
                        totReqChips += curChip;
                    }

                    balance -= totReqChips;
                    inPlay += totReqChips;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);


                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    onError(e);
                }

            }
        }
        /// <summary>
        /// Snapshots the table into previousBet for REPEAT and sends every seatBetDict entry as a
        /// seat/bet pair under the "PRINTER_BET" extension with cmd "bet". Group bets are not
        /// included, and the request is sent even when the table is empty.
        /// </summary>
        public void SendAllBetRequest()
        {
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousBet.Clear();

                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    
                    previousBet.Add(entry.Key, entry.Value);
                }
            }

            ISFSArray betArray = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                ISFSObject objData = new SFSObject();
                objData.PutText("seat", entry.Key);
                objData.PutInt("bet", entry.Value);
                betArray.AddSFSObject(objData);
            }
            ISFSObject sendData = new SFSObject();
            sendData.PutSFSArray("bets", betArray);
            sendData.PutUtfString("cmd", "bet");
            Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", sendData);

        }


        /// <summary>
        /// Replaces the section's earlier bets with the new random set. Earlier seats are cleared
        /// and prevRandBets is refunded, then each seat that passes its length limit is set to its
        /// bet, not added to it, and charged.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                // The earlier seats are only wiped when there are new bets to place.
                if (betArray.Count > 0)
                {
                    foreach (string seat in prevBetSeatList)
                    {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                }

                ISFSObject sendData = new SFSObject();
                sendData.PutSFSArray("bets", betArray);
                sendData.PutInt("section", section);
                sendData.PutInt("tab_index", tripleBetTabIndex);
                sendData.PutUtfString("cmd", "randomBet");
                balance += prevRandBets;
                inPlay -= prevRandBets;

                int reqChip = 0;
                bool limitReached = false;

                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject obj in betArray)
                    {
                        bool limitReach = false;
                        int chip = obj.GetInt("bet");
                        string seat = obj.GetText("seat");

                        // Limits are checked per seat by key length. A seat over its limit is
                        // skipped and not charged, and a single MAX_LIMIT_REACHED message follows.
                        switch (seat.Length)
                        {
                            case 1:
                                if (chip > singleBetLimit)
                                {
                                    limitReach = true;
                                }
                                break;
                            case 2:
                                if (chip > doubleBetLimit)
                                {
                                    limitReach = true;
                                }
                                break;
                            case 3:
                                if (chip > tripleBetLimit)
                                {
                                    limitReach = true;
                                }
                                break;
                        }
                        if (!limitReach)
                        {
                            seatBetDict[seat] = chip;
                            UpdateChipsOnSeat(seat, chip);
                            reqChip += chip;

                        }
                        else
                        {
                            limitReached = limitReach;
                        }


                    }
                }

                balance -= reqChip;
                inPlay += reqChip;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (limitReached)
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }

        }

        /// <summary>
        /// Replays previousBet. It refunds and zeroes every current seat, then places each snapshot
        /// value and charges the sum. Example: 30 on the table, a 50-chip snapshot and balance 100
        /// → 130 after the refund, then 80. REPEAT is disabled afterwards.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();
                    int chipsEarlier = 0, chipsNeeded = 0;
                    List<string> keysToReset = new List<string>();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        chipsEarlier += entry.Value;
                        keysToReset.Add(entry.Key);
                    }

                    // Seats are redrawn with 0 before the dictionary is cleared, so seats missing
                    // from the snapshot don't keep their old chip labels.
                    foreach (string key in keysToReset)
                    {
                        seatBetDict[key] = 0;
                        UpdateChipsOnSeat(key, 0);
                    }

                    balance += chipsEarlier;
                    inPlay -= chipsEarlier;
                    seatBetDict.Clear();

                    foreach (KeyValuePair<string, int> entry in previousBet)
                    {
                        int pb = entry.Value;
                        string key = entry.Key;
                        UpdateChipsOnSeat(key, pb);
                        seatBetDict[key] = pb;
                        chipsNeeded += pb;
                    }

                    balance -= chipsNeeded;
                    inPlay += chipsNeeded;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }




        /// <summary>
        /// First checks the raw bet against the balance, then the seat's total after the bet
        /// against the limit for its key length. Example: singleBetLimit 100 with 95 already on "7"
        /// and a 10 bet → 105 throws MaxLimitReachedException. Keys longer than three characters
        /// have no limit.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int betPrice = bet;
            if (betPrice > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (seatBetDict.ContainsKey(seat))
            {
                betPrice += seatBetDict[seat];
            }


            switch (seat.Length)
            {
                case 1:
                    if (betPrice > singleBetLimit)
                    {

                        throw new MaxLimitReachedException();
                    }
                    break;
                case 2:
                    if (betPrice > doubleBetLimit)
                    {

                        throw new MaxLimitReachedException();
                    }
                    break;
                case 3:
                    if (betPrice > tripleBetLimit)
                    {

                        throw new MaxLimitReachedException();
                    }
                    break;
            }

        }

        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int totalReqChips = curChip * 5;

            List<string> oeNumbers = new List<string>();

            if (totalReqChips > balance)
            {
                throw new NotEnoughCoinsException();
            }
            oeNumbers.Clear();
            for (int i = 0; i < 10; i++)
            {
                string seat = null;
                if (name == "E")
                {
                    seat = i.ToString("D1");
                    oeNumbers.Add(seat);
                }
                else
                {
                    seat = i.ToString("D1");
                    oeNumbers.Add(seat);
                }
            }
            foreach (string number in oeNumbers)
            {
                int chip = curChip;

                try
                {
                    ValidateSingleBet(chip, number,false);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    throw e;
                }
                //each validate throws exception and should be caught externally
            }
        }

        /// <summary>
        /// Checks that ten chips fit the balance, then runs ValidateSingleBet on each of the ten
        /// row or column seats, using the same seat numbering as SendBetArrayRequest. The first
        /// failure is rethrown to the caller.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int totalReqChips = curChip * 10;
            string seat = null;
            if (totalReqChips > balance)
            {
                throw new NotEnoughCoinsException();
            }

            for (int i = 0; i < 10; i++)
            {
                int chip = curChip;
                seat = null;
                if (row)
                {
                    if (section == 2) seat = (i + Convert.ToInt32(name) * 10).ToString("D2");
                    else if (section == 3)
                    {
                        int startNum = tab == 0 ? 0 : tab * 100;
                        seat = (startNum + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2) seat = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                    else if (section == 3)
                    {
                        int startNum = tab == 0 ? 0 : tab * 100;
                        seat = (startNum + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                    }
                }

                try
                {
                    ValidateSingleBet(chip, seat,false);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    throw e;
                }
                //each validate throws exception and should be caught externally
            }
        }

        /// <summary>
        /// Throws NotEnoughCoinsException unless at least one random seat fits balance plus chips
        /// already on the section. Every seat costs curChip, so the count doesn't depend on which
        /// seats are drawn: it is the smaller of randBetChip and (balance + prevBet) / curChip, for
        /// example 2 with balance 25, prevBet 0 and curChip 10.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> seatLeft = null;
            List<string> allRandomBets = new List<string>();
            int startIndex = 0, endIndex = 0;

            if (section == 1)
            {
                startIndex = 0;
                endIndex = section1Slots.Count;
                seatLeft = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                startIndex = 0;
                endIndex = section2Slots.Count;
                seatLeft = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                startIndex = tripleBetTabIndex * 100;
                endIndex = (tripleBetTabIndex + 1) * 100;
                seatLeft = new List<string>();
                for (int i = startIndex; i < endIndex; i++)
                {
                    seatLeft.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                startIndex = 0;
                endIndex = section4Slots.Count;
                seatLeft = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                startIndex = 0;
                endIndex = section5Slots.Count;
                seatLeft = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                startIndex = 0;
                endIndex = section6Slots.Count;
                seatLeft = new List<string>(section6Slots);
            }


            int prevBet = 0;
            foreach (string seat in seatLeft)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    prevBet += seatBetDict[seat];
                }
            }

            // Draws seats without replacement like GenRandomBet; asking for more seats than the
            // section has throws at the index.
            for (int i = 0; i < randBetChip; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, seatLeft.Count);
                string seatRandomElement = seatLeft[randomIndex];
                allRandomBets.Add(seatRandomElement);
                seatLeft.Remove(seatRandomElement);
            }
            int tempTotalBet = 0, points = 0;
            ISFSArray betArray = new SFSArray();
            foreach (string seat in allRandomBets)
            {
                tempTotalBet += curChip;

                if (tempTotalBet <= balance + prevBet)
                    points++;
            }
            if (points <= 0)
                throw new NotEnoughCoinsException();
        }


        /// <summary>
        /// Throws NotEnoughCoinsException when no key would be doubled, using the same
        /// running-total rule as SendDoubleRequest. An empty table and a first bet larger than the
        /// balance both throw.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> doubleKeys = new List<string>();
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                chipsRequired += entry.Value;
                if (chipsRequired <= balance)
                    doubleKeys.Add(entry.Key);
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                chipsRequired += entry.Value;
                if (chipsRequired <= balance)
                    doubleKeys.Add(entry.Key);
            }
            if (doubleKeys.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }

        }

        /// <summary>
        /// Passes when replaying the snapshot costs no more than the balance plus the chips the
        /// replay would refund. Example: balance 20, table 30, snapshot 50 → 50 ≤ 50 passes. Group
        /// bets are counted on both sides.
        /// </summary>
        public void ValidateRebet()
        {
            int chipsEarlier = 0;
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                chipsEarlier += entry.Value;
            }

            int chipsNeeded = 0;
            foreach (KeyValuePair<string, int> entry in previousBet)
            {
                chipsNeeded += entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                chipsEarlier += entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in previousGroupBet)
            {
                chipsNeeded += entry.Value;
            }

            if (chipsNeeded > balance + chipsEarlier)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Requests today's ticket history for the current user and game DC1 over HTTP, then parses
        /// and optionally prints it in LoadData.
        /// </summary>
        public void LoadHistory(PrintType printType)
        {
            DateTime unixTimestamp = new DateTime(1970, 1, 1); // local dt
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day); //local dt
            // Local midnight minus 1970-01-01 as local times, not UTC; this value is sent as both
            // the start and the end of the range.
            TimeSpan t = today - unixTimestamp;
            // The "####" format writes the millisecond count as a whole number with no separators
            // or decimals.
            var secondsSinceEpoch = t.TotalMilliseconds.ToString("####");
            // The time parameter uses UTC with the invariant culture, so its format doesn't follow
            // the device locale.
            string dateTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            string URL = string.Concat(new string[] {
                            "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/lotteryhost/printerGameResultREST/printerGameResultREST/index",
                            "?username=",
                            GameController.Instance.userName,
                            "&game=DC1&gametype=2&fromDate=" + secondsSinceEpoch + "&toDate=" + secondsSinceEpoch + "&time=" +dateTime
            });
            Debug.Log(URL);
            StartCoroutine(LoadData(URL,printType));
        }

        // To get JSON data*****************************
        string jsonData(WWW url)
        {
            // LoadData only calls this after isDone, so it returns the response text there.
            if (url.isDone)
            {
                return url.text;
            }
            else
            {
                return "not loaded";
            }
        }

       /// <summary>
       /// Waits for the download one frame at a time, then rebuilds GameController.gameHistory from
       /// the JSON "data" array. The history is cleared only after parsing starts, so a malformed
       /// response that throws earlier leaves the old history in place.
       /// </summary>
       IEnumerator LoadData(string url,PrintType printType)
        {

            string data = string.Empty;

            WWW www = new WWW(url);

            while (!www.isDone)
                yield return null;

            data = jsonData(www);

            JsonData json = JsonMapper.ToObject(data);
            JsonData rows = json["data"];
            GameController.Instance.gameHistory.Clear();

            for (int i = 0; i < rows.Count; i++)
            {
                // Each explicit LitJson cast needs the field to hold that JSON type. winChips,
                // startChips and endChips are read as doubles and truncated, so 12.7 becomes 12.
                int tId = (int)rows[i]["ticketId"];
                int pCs = (int)rows[i]["playedChips"];
                int wCs = (int)(double)rows[i]["winChips"];
                bool claimed = (bool)rows[i]["claimed"];
                int gameId = (int)rows[i]["gameId"];
                double comm = (double)rows[i]["stokezPoints"];
                string LN = (string)rows[i]["luckyNo"];
                int PSV = (int)rows[i]["bonusSpinVal"];
                // The draw time comes from GameController.nextSpinHis for every row, not from the
                // row's own data.
                string drawTime = GameController.Instance.nextSpinHis;  
                string ticketTime = (string)rows[i]["ticketTime"];
                bool canceled = (bool)rows[i]["cancelled"];
                bool hasBonus = (bool)rows[i]["bonusSpin"];
                int sPoint = (int)(double)rows[i]["startChips"];
                int ePoint = (int)(double)rows[i]["endChips"];

                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> groupBets = new List<GroupBets>();

                // Inserts "DC" like UpdateRoomID, but without its short-id branch: 12345 →
                // "12DC345", and a one-digit id such as 7 → "DC7".
                string gId = gameId.ToString();
                int halfLength = gId.Length / 2;
                string firstHalf = gId.Substring(0, halfLength);
                string lastHalf = gId.Substring(halfLength, gId.Length - halfLength);

                gId = firstHalf + "DC" + lastHalf;
                // Bets are split by seat key length into single, double and triple lists; keys of
                // any other length are dropped.
                for (int j = 0; j < rows[i]["bets"].Count; j++)
                {
                    string sNo = (string)rows[i]["bets"][j]["seatNo"];
                    int ch = (int)rows[i]["bets"][j]["chips"];
                    print(rows[i]["bets"][j]);
                    double pr = (double)rows[i]["bets"][j]["prize"];
                    Bets bet = new Bets(sNo, ch, pr);
                    if (sNo.Length == 1)
                    {
                        singleBets.Add(bet);
                    }
                    else if (sNo.Length == 2)
                    {
                        doubleBets.Add(bet);
                    }
                    else if (sNo.Length == 3)
                    {
                        tripleBets.Add(bet);
                    }
                }

                // Each list is sorted by seatNo string comparison so printed tickets list seats in
                // order.
                singleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                doubleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                tripleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                for (int k = 0; k < rows[i]["groupBets"].Count; k++)
                {
                    string group = (string)rows[i]["groupBets"][k]["group"];
                    string seatNo = (string)rows[i]["groupBets"][k]["seatNo"];
                    int chips = (int)rows[i]["groupBets"][k]["chips"];
                    double prize = (double)rows[i]["groupBets"][k]["prize"];
                    GroupBets gb = new GroupBets(group, seatNo, chips, prize);
                    groupBets.Add(gb);
                }


                GameHistory history = new GameHistory(gId, pCs, wCs, claimed, tId,  singleBets, doubleBets, tripleBets, LN, PSV, drawTime, ticketTime,canceled, comm, groupBets, hasBonus);

                GameController.Instance.gameHistory.Add(history);

            }
            // With printing on, BETSAVED prints the ticket matching GameController.ticketID,
            // AUTO_CLAIM prints the current spin's tickets, and ALL_CLAIM prints the tickets in
            // allClaimTickets. Other print types only refresh the history.
            if (UIManager.Instance.printTicket)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach(GameHistory gH in GameController.Instance.gameHistory)
                    {
                        if (gH.ticketId.ToString() == GameController.Instance.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gH, printType, 0);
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


        /// <summary>
        /// Prints each history entry whose gameId equals GameController.spinID; i counts only the
        /// matches and is passed to the print job.
        /// </summary>
        private void PrintTickets(PrintType printType)
        {
            int i = 0;
            foreach (GameHistory data in GameController.Instance.gameHistory)
            {
                if (data.gameId == GameController.Instance.spinID) {
                    UIManager.Instance.printJob.CreateData(data, printType, i);
                    i++;
                }  
            }
        }

        /// <summary>
        /// Walks allClaimTickets in order and prints each history entry with that ticket id. The
        /// index passed is the position in allClaimTickets, so ids with no history entry leave gaps
        /// in the numbering.
        /// </summary>
        private void PrintAllTickets(PrintType printType)
        {
            for (int i = 0; i < GameController.Instance.allClaimTickets.Count; i++)
            {
                foreach (GameHistory data in GameController.Instance.gameHistory)
                {
                    if (data.ticketId == GameController.Instance.allClaimTickets[i])
                    {
                        Debug.Log(data);
                        UIManager.Instance.printJob.CreateData(data, printType, i);
                    }
                }
            }
        }

    }

}
