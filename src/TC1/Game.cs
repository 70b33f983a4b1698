/*
 * Runs the client side of a three-digit wheel betting round in Unity. It builds the single, double
 * and triple number boards, keeps the player's stakes per seat, moves chips between balance and
 * in-play, and animates the three-ring wheel and the result. Server callbacks drive the round:
 * UpdateInitResponse and UpdateResetResponse start the one-second countdown coroutine,
 * UpdateLuckyResponse waits for that countdown to reach zero and then spins, and the Highlight
 * coroutine finally marks the winning seats. Stakes live locally in seatBetDict and groupBetDict,
 * the playstatus flag gates the bet, double, rebet, random and clear requests, and the countdown
 * closes betting and refunds open stakes at five seconds. SendAllBetRequest ships seatBetDict as
 * one request and copies it to previousBet, which rebet and the win panels read; ticket claim,
 * cancel and print flows reload history over HTTP and pass matching records to the print job.
 */
using Galnevio;
using System;
using System.Collections;
using System.Collections.Generic;
using GameUtils;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Globalization;

namespace TC1
{
    public class GameModelTC : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Value of the currently selected chip; every bet method stakes this amount per seat, and
        /// Init and Reset set it from the first entry of selectedChip.
        /// </summary>
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Which hundred block section-3 random bets draw from: 3 means seats "300" to "399" of
        /// section3Slots.
        /// </summary>
        public int tripleBetTabIndex { get; set; }
        /// <summary>
        /// Number of distinct seats each left random button picks; entry i belongs to
        /// secLeftRandom[i] through initRandomBetUI, each pick costs curChip, and the value also
        /// chooses the lit sprite in RandBet.
        /// </summary>
        int[] sec2RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 75 };
        /// <summary>
        /// Right-hand counterpart. Its last entry, 100, maps to sprite 7 in RandBet, which is why
        /// OnClearRightRandom gives button 6 disabled sprite 7; with 100 picks every seat of the
        /// current triple block is taken.
        /// </summary>
        int[] sec3RandBetChips = new int[] { 5, 10, 15, 20, 25, 50, 100 };

        public Sprite redImg;
        public Sprite greenImg;
        public Sprite redSelectedImg;
        public Sprite greenSelectedImg;
        public Sprite wonImg;
        public Sprite myNumberWonImg;

        public GameObject singleBetSlotPrefab;
        public GameObject doubleBetSlotPrefab;
        public GameObject tripleBetSlotPrefab;
        public GameObject betSlotInfoPrefab;
        public GameObject totalPlayInfoPrefab;
        public GameObject betSlotInfoRPrefab;
        public GameObject totalPlayInfoRPrefab;
        public GameObject rowSelectRightPrefab;
        public GameObject rowSelectLeftPrefab;
        public GameObject colSelectUpPrefab;
        public GameObject rightPanel;

        public GameObject betSlotInfoLayer;
        public GameObject betSlotInfoUI { get; private set; }
        public GameObject totalPlayInfoUI { get; private set; }
        public GameObject betSlotInfoRUI { get; private set; }
        public GameObject totalPlayInfoRUI { get; private set; }
        /// <summary>
        /// One floating panel per board for the winning seat; HighlightWonNumber and
        /// HighlightTripleSeat fill and place them, and UpdateResetResponse hides them again.
        /// </summary>
        public GameObject winSingleBetSlotInfoUI { get; private set; }
        public GameObject winDoubleBetSlotInfoUI { get; private set; }
        public GameObject winTripleBetSlotInfoRUI { get; private set; }

        public GameObject singleBetContainer;
        public GameObject doubleBetContainer;
        public GameObject tripleBetContainer;

        public Sprite[] randSpritesDisabled;
        public Sprite[] randSpritesEnabled;

        public Button clearBtn;
        public Sprite clearBtnEnabled;
        public Button rebetBtn;
        public Sprite rebetBtnEnabled;
        public Button infoBtn;
        public Button betBtn;
        public Sprite infoBtnEnabled;
        public Button doubleUpBtn;
        public Sprite doubleUpBtnEnabled;
        public Button[] secLeftRandom;
        public Button[] secRightRandom;

        public GameObject insuffBalanceBox;
        public GameObject insuffBalanceBoxR;

        public Wheel wheel;
        public Text winTxt;
        public Highlight highlight;
        private Animator infoAnimator;

        public Text txtInPlay;
        public Text txtTimer;
        public Text txtMsg;
        public Text txtRoomID;
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Text Result;
        public Text balanceTxt;
        public Text[] gamePlayHis;
        public Image[] hisBonusImg;
        public int gameTime { get; set; }

        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();

        /// <summary>
        /// Maps position in the server's history list to its entry; the position also picks the
        /// history row in ShowSpinHistory.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        /// <summary>
        /// Seat names per section, filled once in Start and copied by the random-bet code: section
        /// 1 holds 0–9, section 2 holds 00–99, section 3 holds 000–999, and sections 4 to 6 hold
        /// the fixed subsets built by their InitSec methods.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Seat name to total stake placed this round; the length of the key (one, two or three
        /// characters) picks which limit applies. Emptied by Clear, by the countdown at five
        /// seconds and by UpdateResetResponse.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Copy of seatBetDict taken when bets are sent or a round resets; SendRebetRequest replays
        /// it and the win panels read the stake shown from it.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }

        private string rules;
        /// <summary>
        /// Per-seat stake caps for one-, two- and three-character seat names, set in
        /// UpdateInitResponse and checked by the validators, by doubling and by random bets.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;

        public HoverButton[] selectedChip;

        /// <summary>
        /// True only while bets may be placed; the bet, double, rebet, random and clear request
        /// methods do nothing while it is false. The countdown sets it false at five seconds left
        /// and UpdateResetResponse sets it back to true.
        /// </summary>
        bool playstatus = false;
        /// <summary>
        /// Loop condition of StartCountdown; clearing it ends the countdown after the current
        /// one-second wait.
        /// </summary>
        bool gameStarted = false;

        [HideInInspector]
        public GameObject spinWheelCtrl;
        [HideInInspector]
        public SpinWheelnew spinScriptCS;

        [HideInInspector]
        public GameObject spinWheelCtrl2;
        [HideInInspector]
        public SpinWheelnew spinScriptCS2;

        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;

        public Animator blinkAnimator;
        public Animator frameSparkle;
        public Animator highSparkle;
        public InfoPanel infoPanel;
        public GameObject winDialogPrefab;
        public GameObject windialog2X;
        public Image leftTxt;

        public Text currentDate;
        public Text currentTime;
        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle;
        public Toggle printT;
        public Text drawTimeText;
        public GameObject balAnimPanel;

        #region getter_seter
        /// <summary>
        /// Backed by GameController, so every screen reads the same value. Writing it does not
        /// refresh the label, which is why callers follow a write with UpdateBalance.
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
        /// Chips staked on the board this round and already taken off balance; the clear paths
        /// either refund them or zero them after a ticket is sent.
        /// </summary>
        public int inPlay { get; set; }
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }
        public Text gameVersion;

        public Toggle autoClaimTog
        {
            get
            {
                return autoClaimToggle;
            }
        }

        #endregion

        /// <summary>
        /// Returns null when the Result text is unassigned or destroyed, because a Unity object
        /// tests false in either case.
        /// </summary>
        public Transform GetResult()
        {
            Transform resultTransform = null;
            if (this.Result)
            {
                resultTransform = this.Result.transform;
            }
            return resultTransform;
        }

        public void Claim()
        {
            // A blank ticket id is ignored; Init adds a second click listener that empties the
            // field after this one has read it.
            string ticketId = this.ticketIDF.text;
            if (!string.IsNullOrEmpty(ticketId))
            {
                UIManager.Instance.ClaimTicket(ticketId);
            }
        }

        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }

        public void PrintToggle()
        {
            // Flips the print flag, sets the toggle to match and saves it. When flag and toggle
            // were in step, the click has already set isOn to the new value, so the assignment
            // changes nothing and onValueChanged does not call this method again.
            if (UIManager.Instance.printTicket)
            {
                this.printT.isOn = false;
                UIManager.Instance.printTicket = false;
            }
            else
            {
                this.printT.isOn = true;
                UIManager.Instance.printTicket = true;
            }
            Debug.Log(UIManager.Instance.printTicket);
            UIManager.Instance.SavePrintToggleData();
        }

        public void UpdateDrawTime(string v)
        {
            this.drawTimeText.text = v;
        }

        /// <summary>
        /// Slot name lists are appended here once per component; GenRandomBet and ValidateRandBet
        /// copy from them, and a second call would append duplicates since nothing clears them
        /// first.
        /// </summary>
        void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
            this.gameVersion.gameObject.SetActive(false);
            this.EnableWinLabel(false);
            this.UpdateGameVersion();
        }

        private void UpdateGameVersion()
        {
            this.gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Refreshes the clock labels every frame; "hh" together with "tt" gives 12-hour time with
        /// the current culture's AM/PM marker.
        /// </summary>
        void Update()
        {
            this.currentDate.text = DateTime.Now.ToString("dd-MM-yyyy");
            this.currentTime.text = DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Prepares the screen for a session and must run before any bet or response method, since
        /// they read the dictionaries, panels and ring scripts assigned here. Each listed button's
        /// old listeners are removed before its new ones are added, the bet dictionaries start
        /// empty, the three boards are rebuilt, all play buttons start disabled and the first chip
        /// is selected.
        /// </summary>
        public void Init(String rName)
        {

            this.autoClaimToggle.isOn = UIManager.Instance.autoClaim;
            this.autoClaimToggle.onValueChanged.RemoveAllListeners();
            this.autoClaimToggle.onValueChanged.AddListener((bool changed) =>
            {
                this.AutoClaimToggle();
            });

            if (UIManager.Instance.printTicket) { this.printT.isOn = true; }
            else { this.printT.isOn = false; }
            this.printT.onValueChanged.RemoveAllListeners();
            this.printT.onValueChanged.AddListener((bool changed) =>
            {
                this.PrintToggle();
            });

            this.claimBtn.onClick.RemoveAllListeners();
            this.claimBtn.onClick.AddListener(() =>
            {
                this.Claim();
            });

            // UnityEvent runs listeners in the order they were added, so Claim reads the ticket id
            // before this second listener blanks the field.
            this.claimBtn.onClick.AddListener(() =>
            {
                this.ticketIDF.text = string.Empty;
            });

            // New dictionaries on each Init drop any stakes and rebet data left from an earlier
            // session.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            DisableStartAnimPanel();

            // Rebuilding the boards destroys the old seat objects, so no chip display from a
            // previous session survives.
            InitSingleBetContainer();
            InitDoubleBetContainer();
            InitTripleBetContainer();

            ResetHighlight();
            this.infoPanel.EnablePanel(false);

            this.clearBtn.onClick.RemoveAllListeners();
            this.clearBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                this.ClearBtnPressed();
            });

            this.rebetBtn.onClick.RemoveAllListeners();
            this.rebetBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                this.RepeatBtnPressed();
            });

            this.doubleUpBtn.onClick.RemoveAllListeners();
            this.doubleUpBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                this.DoubleBtnPressed();
            });

            this.infoBtn.onClick.RemoveAllListeners();
            this.infoBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                this.InfoBtnPressed();
            });
            this.betBtn.onClick.RemoveAllListeners();
            this.betBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                this.BetBtnPressed();
            });

            // INFO is switched on later by clrAction and HighlightWonNumber; the others wait for
            // bets to exist.
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.REMOVE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.BET, false);

            highlight.EnablePanel(false);

            infoAnimator = infoBtn.GetComponent<Animator>();
            InitSlotInfo();

            initRandomBetUI(secLeftRandom, sec2RandBetChips, 2);
            initRandomBetUI(secRightRandom, sec3RandBetChips, 3);

            // The first chip starts enlarged and selected and supplies curChip; Reset later
            // restores curChip from this same entry.
            selectedChip[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            selectedChip[0].selected = true;
            this.curChip = selectedChip[0].chips;

            frameSparkle.Play("IdleFrameSparkle");
            highSparkle.Play("HighSparkleIdle");

            // Each ring's SpinWheelnew script is cached here; the three are always driven
            // together, the outer ring by the hundreds digit, the mid ring by the tens and the
            // inner ring by the units.
            spinWheelCtrl = wheel.transform.Find("outerWheel").gameObject;
            spinScriptCS = (SpinWheelnew)spinWheelCtrl.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl2 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS2 = (SpinWheelnew)spinWheelCtrl2.GetComponent(typeof(SpinWheelnew));

            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

            // The dialog is instantiated under betSlotInfoLayer and hidden; OnDestroy destroys it
            // explicitly together with the info panels.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<WinDialog>().EnableDialog(false);
            this.winDialog.transform.SetParent(this.betSlotInfoLayer.transform);

            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
        }

        /// <summary>
        /// Creates seven hidden panels under betSlotInfoLayer: bet-slot info and total-play panels
        /// for each side, plus one win panel per board. SetParent keeps world scale by default, so
        /// localScale is reset to one after parenting.
        /// </summary>
        public void InitSlotInfo()
        {
            betSlotInfoUI = Instantiate(betSlotInfoPrefab);
            betSlotInfoUI.SetActive(false);
            this.betSlotInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.betSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            winSingleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winSingleBetSlotInfoUI.SetActive(false);
            this.winSingleBetSlotInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.winSingleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            winDoubleBetSlotInfoUI = Instantiate(betSlotInfoPrefab);
            winDoubleBetSlotInfoUI.SetActive(false);
            this.winDoubleBetSlotInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.winDoubleBetSlotInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            winTripleBetSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
            winTripleBetSlotInfoRUI.SetActive(false);
            this.winTripleBetSlotInfoRUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.winTripleBetSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            totalPlayInfoUI = Instantiate(totalPlayInfoPrefab);
            totalPlayInfoUI.SetActive(false);
            this.totalPlayInfoUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.totalPlayInfoUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            betSlotInfoRUI = Instantiate(betSlotInfoRPrefab);
            betSlotInfoRUI.SetActive(false);
            this.betSlotInfoRUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.betSlotInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

            totalPlayInfoRUI = Instantiate(totalPlayInfoRPrefab);
            totalPlayInfoRUI.SetActive(false);
            this.totalPlayInfoRUI.transform.SetParent(this.betSlotInfoLayer.transform);
            this.totalPlayInfoRUI.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        public void Quit()
        {
            UIManager.Instance.header.CloseTripleChance();
        }

        /// <summary>
        /// The chip count and button are copied into locals inside the loop so each lambda keeps
        /// its own pair. randButtons must not be longer than secRandBetChips, or the chip lookup
        /// goes out of range.
        /// </summary>
        void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                Button randButton = randButtons[i];
                randButtons[i].onClick.AddListener(() => RandBet(section, randomChip, randButton));
            }
        }

        /// <summary>
        /// Places a random bet through GenRandomBet and lights the pressed button when at least one
        /// seat received chips. FULL and PARTIAL reset that side's buttons to the disabled sprites
        /// and then light this one; PARTIAL and NONE also post the not-enough-points status.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            RandomBet randomBet = GenRandomBet(section, randomChip, OnError);

            var showWarning = false;
            var showRandomBetUI = false;

            switch (randomBet)
            {
                case RandomBet.FULL:
                    showRandomBetUI = true;
                    break;
                case RandomBet.PARTIAL:
                    showRandomBetUI = true;
                    showWarning = true;
                    break;
                case RandomBet.NONE:
                    showRandomBetUI = false;
                    break;
            }

            if (showRandomBetUI)
            {
                if (section == 2)
                {
                    OnClearLeftRandom();
                }
                else
                {
                    OnClearRightRandom();
                }

                // Pick count to sprite: 5→0, 10→1, 15→2, 20→3, 25→4, 50→5, 75→6, 100→7; any other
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
                }

            }

            if (!showRandomBetUI || showWarning)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
            }
        }

        /// <summary>
        /// Failure callback of the bet methods. MaxLimitReachedException shows the limit message in
        /// the status line and the alert; every other exception, including NotEnoughCoinsException,
        /// shows the not-enough-points message and the top-up alert.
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

        public void OnClearLeftRandom()
        {
            var index = 0;
            foreach (Button button in secLeftRandom)
            {
                button.GetComponent<Image>().sprite = randSpritesDisabled[index];
                index++;
            }
        }
        /// <summary>
        /// The right row's last button is the 100-pick one, so it takes disabled sprite 7 instead
        /// of 6, matching the enabled mapping in RandBet.
        /// </summary>
        public void OnClearRightRandom()
        {
            var index = 0;
            foreach (Button button in secRightRandom)
            {
                button.GetComponent<Image>().sprite = randSpritesDisabled[index];
                if (index == 6)
                {
                    button.GetComponent<Image>().sprite = randSpritesDisabled[7];
                }
                index++;
            }
        }

        /// <summary>
        /// Destroy takes effect only at the end of the frame, so old slots sit beside the ten new
        /// ones until then. Even digits get the red sprite and the redBtn flag, odd digits green;
        /// the names "0" to "9" are what GetSeatBySeatNo and the seat lookups search for.
        /// </summary>
        public void InitSingleBetContainer()
        {
            foreach (Transform item in singleBetContainer.transform)
            {
                Destroy(item.gameObject);
            }

            for (int i = 0; i < 10; i++)
            {
                GameObject slot = Instantiate(singleBetSlotPrefab);
                slot.transform.SetParent(singleBetContainer.transform);
                slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                if (i % 2 == 0)
                {
                    slot.GetComponent<UISetup>().redBtn = true;
                    slot.GetComponent<Image>().sprite = redImg;
                }
                else
                {
                    slot.GetComponent<Image>().sprite = greenImg;
                }
                slot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                slot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                slot.name = i.ToString();
            }
        }

        /// <summary>
        /// Builds 100 slots named "00" to "99" in a checkerboard. itemColos toggles at every
        /// multiple of ten, so in rows 0–9, 20–29 and so on even numbers are green and odd red,
        /// while rows 10–19, 30–39 and so on swap that: slot 00 is green and 01 red, slot 10 red
        /// and 11 green.
        /// </summary>
        public void InitDoubleBetContainer()
        {
            foreach (Transform item in doubleBetContainer.transform)
            {
                Destroy(item.gameObject);
            }

            string itemColos = string.Empty;
            for (int i = 0; i < 100; i++)
            {
                if (i % 10 == 0)
                {
                    itemColos = (itemColos == string.Empty) ? "red" : string.Empty;
                }

                GameObject slot = Instantiate(doubleBetSlotPrefab);
                slot.transform.SetParent(doubleBetContainer.transform);
                slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                if (itemColos == string.Empty)
                {
                    if (i % 2 == 0)
                    {
                        slot.GetComponent<UISetup>().redBtn = true;
                        slot.GetComponent<Image>().sprite = redImg;
                    }
                    else
                    {
                        slot.GetComponent<Image>().sprite = greenImg;
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        slot.GetComponent<Image>().sprite = greenImg;
                    }
                    else
                    {
                        slot.GetComponent<UISetup>().redBtn = true;
                        slot.GetComponent<Image>().sprite = redImg;
                    }
                }
                slot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                slot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                slot.name = i.ToString("D2");
            }
        }

        /// <summary>
        /// Fills ten tab panels found by name ("000Pan", "100Pan" … "900Pan") with 100 slots each,
        /// coloured with the same checkerboard as the double board. itemColos is declared inside
        /// the tab loop, so every tab starts with the same pattern. Tab 0 is spelled out as "000"
        /// because (0 * 100).ToString() would give "0".
        /// </summary>
        public void InitTripleBetContainer()
        {
            for (int j = 0; j < 10; j++)
            {
                var parentItemKeyname = (j == 0) ? "000" : (j * 100).ToString();
                var item = tripleBetContainer.transform.Find(parentItemKeyname + "Pan/InnerFrame").gameObject;

                var itemColos = string.Empty;
                foreach (Transform child in item.transform)
                {
                    Destroy(child.gameObject);
                }

                for (int i = 0; i < 100; i++)
                {
                    if (i % 10 == 0)
                    {
                        itemColos = (itemColos == string.Empty) ? "red" : string.Empty;
                    }
                    GameObject slot = Instantiate(tripleBetSlotPrefab);
                    slot.transform.SetParent(item.transform);
                    slot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                    if (itemColos == string.Empty)
                    {
                        if (i % 2 == 0)
                        {
                            slot.GetComponent<UISetup>().redBtn = true;
                            slot.GetComponent<Image>().sprite = redImg;
                        }
                        else
                        {
                            slot.GetComponent<Image>().sprite = greenImg;
                        }
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            slot.GetComponent<Image>().sprite = greenImg;
                        }
                        else
                        {
                            slot.GetComponent<UISetup>().redBtn = true;
                            slot.GetComponent<Image>().sprite = redImg;
                        }
                    }
                    slot.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                    slot.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                    slot.name = i.ToString("D3");
                }
            }
        }

        /// <summary>
        /// A three-character seat lives inside a triple tab, so its first digit picks the tab
        /// ("472" gives tab 4) and the seat is looked up under that tab's InnerFrame. Shorter names
        /// go through GameObject.Find, which searches the whole scene and returns only active
        /// objects.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            if (seatNo.Length == 3)
            {
                int rightTabIndex = Convert.ToInt32(seatNo.Substring(0, 1));

                var panelSwitcher = this.tripleBetContainer.transform.parent.GetComponent<tripleNumberPanelSwitch>();
                var panelTab = panelSwitcher.GetTabById(rightTabIndex);

                var seatBtn = panelTab.transform.Find("InnerFrame/" + seatNo).gameObject;
                return seatBtn;
            }

            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Refreshes the label and the shared header; it does not change the balance value itself.
        /// </summary>
        public void UpdateBalance(int bal)
        {
            this.balanceTxt.text = bal.ToString();
            UIManager.Instance.UpdatePlayerBalance(bal); //Update Balance UI
        }

        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int tripleBetWinChips { get; set; }
        public int totalBetWinChips { get; set; }
        public GameObject winDialog { get; set; }


        /// <summary>
        /// Called at the end of Highlight with the three-digit result. It stores the four win
        /// totals, marks the single and double winning seats at once, switches the right panel to
        /// the winning triple tab and marks that seat half a second later, then plays win effects
        /// and dialogs. For "472" the double seat is "72", the single seat "2" and the triple tab
        /// 4.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
        {
            // Win multiplier to show: 1 normally, powerSpinValue in power-spin mode; above 1 the
            // 2X dialog is filled instead of the per-board breakdown.
            int labelStatus = 1;

            if (powerSpinMode)
                labelStatus = powerSpinValue;

            singleBetWinChips = 0;
            doubleBetWinChips = 0;
            tripleBetWinChips = 0;
            totalBetWinChips = 0;

            var doubleVal = number.Substring(1, 2);
            var singleVal = number.Substring(2, 1);
            var dBtn = doubleBetContainer.transform.Find(doubleVal).gameObject;
            var sBtn = singleBetContainer.transform.Find(singleVal).gameObject;
            var gameController = GameController.Instance;

            singleBetWinChips = s;
            doubleBetWinChips = d;
            tripleBetWinChips = t;
            totalBetWinChips = totalWin;
            Vector3 pos = new Vector3(0.5f, 0.7f, 0f);
            // A won seat with a stake gets myNumberWonImg and a floating panel; a winning number
            // nobody staked gets wonImg. The stake shown comes from previousBet, because the
            // countdown empties seatBetDict at five seconds, before the spin.
            if (singleBetWinChips > 0)
            {
                var seat = sBtn.GetComponent<UISetup>().seat;
                int play = 0;
                if (previousBet.ContainsKey(seat))
                {
                    play = previousBet[seat];
                }
                sBtn.GetComponent<Image>().sprite = myNumberWonImg;
                // The panel appears only when GameController's betPriceMap has an entry for the
                // seat's digit count.
                if (gameController.betPriceMap.ContainsKey(seat.Length))
                {
                    this.winSingleBetSlotInfoUI.SetActive(true);
                    this.winSingleBetSlotInfoUI.transform.position = sBtn.transform.position + pos;
                    this.winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    this.winSingleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = play.ToString();
                    this.winSingleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = singleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(sBtn.transform, 1);
            }
            else
            {
                sBtn.GetComponent<Image>().sprite = wonImg;
            }
            if (doubleBetWinChips > 0)
            {
                var seat = dBtn.GetComponent<UISetup>().seat;
                int play = 0;
                if (previousBet.ContainsKey(seat))
                {
                    play = previousBet[seat];
                }
                dBtn.GetComponent<Image>().sprite = myNumberWonImg;
                if (gameController.betPriceMap.ContainsKey(seat.Length))
                {
                    this.winDoubleBetSlotInfoUI.SetActive(true);
                    this.winDoubleBetSlotInfoUI.transform.position = dBtn.transform.position + pos;
                    this.winDoubleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    this.winDoubleBetSlotInfoUI.transform.Find("PlayForTxt").GetComponent<Text>().text = play.ToString();
                    this.winDoubleBetSlotInfoUI.transform.Find("WinTxt").GetComponent<Text>().text = doubleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(dBtn.transform, 2);
            }
            else
            {
                dBtn.GetComponent<Image>().sprite = wonImg;
            }

            // The hundreds digit picks the triple tab; switching first makes that tab visible
            // before HighlightTripleSeat searches it.
            int rightTabIndex = Convert.ToInt32(number.Substring(0, 1));

            var panelSwitcher = this.tripleBetContainer.transform.parent.GetComponent<tripleNumberPanelSwitch>();

            panelSwitcher.Switch(rightTabIndex);
            var panelTab = panelSwitcher.GetTabById(rightTabIndex);

            StartCoroutine(HighlightTripleSeat(panelTab, number, (tripleBetWinChips > 0)));

            if (totalBetWinChips > 0)
            {
                UpdateStatusMsg(Constants.YOU_WIN);
                ShowStartAnimPanel();
                // Below 900 the ordinary win sound plays; at 900 or more Highlight throws coins
                // instead.
                if (totalBetWinChips < 900)
                {
                    AudioManager.Instance.PlayEffects(Effects.WIN);
                }
                ShowWinDialog();


                if (labelStatus > 1)
                {
                    var dialog = windialog2X.GetComponent<Windialog2X>();
                    dialog.SetWinData(totalBetWinChips.ToString(), labelStatus);
                }
                else
                {
                    var dialog = winDialog.GetComponent<WinDialog>();
                    dialog.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(), tripleBetWinChips.ToString());
                }
            }
            ButtonBlocker2.gameObject.SetActive(false);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }
        /// <summary>
        /// Shows the balance animation and hides it 1.25 seconds later. Invoke looks the method up
        /// by name, so renaming DisableStartAnimPanel would stop the hide from being found.
        /// </summary>
        void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel", 1.25f);
        }
        void DisableStartAnimPanel()
        {
            balAnimPanel.SetActive(false);
        }
        /// <summary>
        /// Waits half a second so the tab switch in HighlightWonNumber has shown, then marks the
        /// triple seat like the other boards; its panel is offset to the left (-0.5) rather than
        /// the right.
        /// </summary>
        IEnumerator HighlightTripleSeat(GameObject panelTab, string number, bool tripleBetWon)
        {
            yield return new WaitForSeconds(0.5f);
            GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
            var gameController = GameController.Instance;
            if (tripleBetWon)
            {
                var seat = seatObj.GetComponent<UISetup>().seat;
                var play = 0;
                if (previousBet.ContainsKey(seat))
                {
                    play = previousBet[seat];
                }
                seatObj.GetComponent<Image>().sprite = myNumberWonImg;
                if (gameController.betPriceMap.ContainsKey(seat.Length))
                {
                    this.winTripleBetSlotInfoRUI.SetActive(true);
                    this.winTripleBetSlotInfoRUI.transform.position = seatObj.transform.position + new Vector3(-0.5f, 0.7f, 0f);
                    this.winTripleBetSlotInfoRUI.transform.Find("NumberTxt").GetComponent<Text>().text = seat;
                    this.winTripleBetSlotInfoRUI.transform.Find("PlayForTxt").GetComponent<Text>().text = play.ToString();
                    this.winTripleBetSlotInfoRUI.transform.Find("WinTxt").GetComponent<Text>().text = tripleBetWinChips.ToString();
                }
                UIManager.Instance.PlayWinPS(seatObj.transform, 3);
            }
            else
            {
                seatObj.GetComponent<Image>().sprite = wonImg;
            }
        }
        /// <summary>
        /// Only the power-spin dialog is opened here, and CloseWinDialog is scheduled four seconds
        /// later.
        /// </summary>
        public void ShowWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(true);
                Invoke("CloseWinDialog", 4f);
            }
        }
        /// <summary>
        /// Chooses which dialog to hide from the current powerSpinValue.
        /// </summary>
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            else
                winDialog.GetComponent<WinDialog>().EnableDialog(false);
        }
        public void UpdateResult(string data)
        {
            this.Result.text = data;
        }

        /// <summary>
        /// Enabling swaps in the button's enabled sprite; disabling only turns off interaction and
        /// keeps the sprite that is showing. Types not listed here, such as REMOVE, do nothing.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                        clearBtn.GetComponent<Image>().sprite = clearBtnEnabled;
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                        doubleUpBtn.GetComponent<Image>().sprite = doubleUpBtnEnabled;
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    if (enable)
                        infoBtn.GetComponent<Image>().sprite = infoBtnEnabled;
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                        rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    if (enable)
                        betBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    betBtn.interactable = enable;
                    break;
            }
        }

        /// <summary>
        /// CrossFade with zero duration jumps straight to the pulsing or idle state.
        /// </summary>
        public void EnableInfoAnimation(bool enable)
        {
            if (enable)
            {
                infoAnimator.CrossFade("InfoBtnAnimation", 0);
            }
            else
            {
                infoAnimator.CrossFade("InfoIdleAnimation", 0);
            }
        }

        public void EnableWinLabel(bool enable)
        {
            this.winTxt.gameObject.SetActive(enable);
        }

        /// <summary>
        /// ShowSpinHistory writes triple results at index k, doubles at k+6 and singles at k+12.
        /// Only rows that have a badge image can show one; a bonus above 1 shows
        /// powerValSprite[bonus − 1], so bonus 3 uses sprite 2, while 0 or 1 hides the badge.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            gamePlayHis[index].text = data;
            if (index < hisBonusImg.Length)
            {
                if (bonus > 1)
                {
                    hisBonusImg[index].gameObject.SetActive(true);
                    hisBonusImg[index].sprite = wheel.powerValSprite[(bonus == 0) ? 0 : bonus - 1];
                }
                else
                {
                    hisBonusImg[index].gameObject.SetActive(false);
                }
            }
        }
        public void UpdatePlayForChips(int chips)
        {
            this.txtInPlay.text = chips.ToString();
        }

        public void UpdateWonChips(string chips)
        {
            this.winTxt.text = chips;
        }

        /// <summary>
        /// Refunds every in-play chip to balance and clears the board; nothing happens outside the
        /// betting window.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest(false);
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
        /// <summary>
        /// Sends the ticket first, then clears with betClr true: in-play drops to zero without a
        /// refund because those chips are now spent on the sent bets. Clearing first would empty
        /// seatBetDict and send an empty bet list.
        /// </summary>
        public void BetBtnPressed()
        {
            SendAllBetRequest();
            this.SendClearRequest(true);
        }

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
        /// Shows the message, plays the blink animation and schedules hideMsg three seconds later
        /// by name.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            this.txtMsg.text = msg;
            Invoke("hideMsg", 3f);
            this.Blink();
        }
        private void hideMsg()
        {
            this.txtMsg.text = string.Empty;
        }
        void OnDestroy()
        {
            Destroy(this.winDialog);
            Destroy(this.betSlotInfoUI);
            Destroy(this.winSingleBetSlotInfoUI);
            Destroy(this.winDoubleBetSlotInfoUI);
            Destroy(this.winTripleBetSlotInfoRUI);
            Destroy(this.totalPlayInfoUI);
            Destroy(this.betSlotInfoRUI);
            Destroy(this.totalPlayInfoRUI);
        }
        /// <summary>
        /// Inserts "TC" at the middle of the id: "12345" has half 2 and gives "12TC345", and "1234"
        /// gives "12TC34". Ids shorter than two characters get "TC" appended, so "7" becomes "7TC".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                var half = roomid.Length / 2;
                var firstHalf = roomid.Substring(0, half);
                var lastHalf = roomid.Substring(half, roomid.Length - half);
                roomid = firstHalf + "TC" + lastHalf;
            }
            else
            {
                roomid = roomid + "TC";
            }
            this.txtRoomID.text = roomid;
        }
        /// <summary>
        /// Shows seconds with two digits (7 becomes "07"). From 6 to 90 seconds the colour is
        /// yellow and at 5 or fewer it is red; above 90 the colour is left as it was. With hide
        /// true the label is untouched.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                txtTimer.text = sec.ToString("D2");

                if (sec <= 15 && sec > 5)
                {
                    txtTimer.color = new Color32(244, 208, 16, 255);
                }
                else if (sec <= 5)
                {
                    txtTimer.color = new Color32(255, 0, 0, 255);
                }
                else if (sec <= 90)
                {
                    txtTimer.color = new Color32(244, 208, 16, 255);
                }
            }
        }
        /// <summary>
        /// true opens betting: place-chips message and sound, yellow timer, both blockers removed.
        /// false closes it: no-more-play message, red timer, both blockers raised over the buttons.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            this.UpdateStatusMsg((flag) ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            if (!flag)
            {
                txtTimer.color = Color.red;
                ButtonBlocker.gameObject.SetActive(true);
                ButtonBlocker2.gameObject.SetActive(true);

            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                txtTimer.color = new Color32(244, 208, 16, 255);
                ButtonBlocker.gameObject.SetActive(false);
                ButtonBlocker2.gameObject.SetActive(false);
            }
        }

        public void Blink()
        {
            blinkAnimator.gameObject.SetActive(true);
            blinkAnimator.Play("blinkanim");
        }
        /// <summary>
        /// ButtonBlocker2 is tested before use while ButtonBlocker is not, so the first blocker
        /// must always be assigned.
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

        #region GameCentre Member

        /// <summary>
        /// Applies the server's state after joining. The remaining time is reduced by the whole
        /// seconds between request and response: gameTime 60 with a 2.7-second round trip becomes
        /// 58. The first history entry snaps the rings to its digits, five seconds or less disables
        /// betting, labels and limits are filled, and the countdown starts last, after gameTime and
        /// gameStarted are set.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, String roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
            this.gameTime = gameTime;
            GameController.Instance.responceTime = DateTime.Now;
            TimeSpan diff = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);

            if (gameTime > 0)
            {
                gameTime = gameTime - (int)diff.TotalSeconds;
                this.gameTime = gameTime;
            }

            Debug.Log(gameTime + " game Timer init");
            string luckyNumber = "";
            int index = 0;
            spinHistoryDict.Clear();
            // Every entry is stored by position, but only the first sets the rings, through temp
            // and startRotationImmediate with ring numbers 1 to 3.
            foreach (var spinHis in spinHistory)
            {
                spinHistoryDict.Add(index, spinHis);
                luckyNumber = spinHis.luckyNo;
                if (index == 0)
                {
                    var outerNum = Convert.ToInt32(luckyNumber.Substring(0, 1));
                    var midNum = Convert.ToInt32(luckyNumber.Substring(1, 1));
                    var innerNum = Convert.ToInt32(luckyNumber.Substring(2, 1));

                    spinScriptCS.temp = outerNum;
                    spinScriptCS2.temp = midNum;
                    spinScriptCS3.temp = innerNum;

                    spinScriptCS.startRotationImmediate(luckyNumber.Substring(0, 1), 1);
                    spinScriptCS2.startRotationImmediate(luckyNumber.Substring(1, 1), 2);
                    spinScriptCS3.startRotationImmediate(luckyNumber.Substring(2, 1), 3);
                }
                index++;
            }
            ShowSpinHistory();
            // At five seconds or less betting never opens; DisableUI(true) shows the no-more-play
            // message and raises the blockers.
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
            UpdateBalance(balance);
            UpdateRoomID(roomID);
            UpdateTimer(gameTime);
            UpdatePlayForChips(inplay);
            UpdateMsg(playstatus);
            this.UpdateDrawTime(nextSpin);
            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            // When power mode is off, the value passed to the wheel below becomes 1.
            if (powerSpinMode)
                this.powerSpinValue = powerSpinValue;
            else
                powerSpinValue = 1;
            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);
            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);

            this.balance = balance;
            UpdateBalance(balance);
            countdownTimerCo = StartCountdown();
            this.StartCoroutine(countdownTimerCo);
        }

        /// <summary>
        /// GameCentre requires this callback; this board takes no action on it.
        /// </summary>
        public void UpdateCurrentTimeResponse(int sec)
        {
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
        }

        /// <summary>
        /// Receives the result before the countdown ends. Power mode is derived from the value
        /// alone (above 1 means on). Any earlier waiting coroutine is stopped, so only the newest
        /// result spins the wheel once gameTime reaches zero.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1)
                this.powerSpinMode = true;
            else
                this.powerSpinMode = false;
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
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
        /// Starts a new round. Outgoing stakes become the rebet source, board and win panels are
        /// cleared, labels and timer take the new round's data, and the countdown restarts.
        /// StartCountdown() only builds an iterator without running its body, so its loop reads the
        /// gameStarted and gameTime values assigned further down.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }

            countdownTimerCo = StartCountdown();

            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            inPlay = 0;
            // When stakes remain from the last round they replace previousBet and REPEAT is
            // enabled.
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                previousBet.Clear();
                foreach (var bet in seatBetDict)
                {
                    previousBet.Add(bet.Key, bet.Value);
                }
            }
            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            frameSparkle.Play("IdleFrameSparkle");
            highSparkle.Play("HighSparkleIdle");
            clrAction();
            this.winSingleBetSlotInfoUI.SetActive(false);
            this.winDoubleBetSlotInfoUI.SetActive(false);
            this.winTripleBetSlotInfoRUI.SetActive(false);
            rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
            UpdateTxtColor(leftTxt, new Color32(255, 255, 255, 255));
            UpdateDrawTime(rData.nextSpin);
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);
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
        /// Ticket id "0" marks a failed save; any other id is shown in the status and, with
        /// printing on, the returned ticket data is printed. The server balance replaces the local
        /// one in both cases.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);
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
            this.balance = balance;
            UpdateBalance(balance);

        }

        /// <summary>
        /// Ids "0" and "1" both mean the claim was refused. On success the server balance is
        /// applied and, with printing on, every history record with that ticket id is printed. An
        /// open info panel reloads its history list either way.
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
                    foreach (var history in GameController.Instance.gameHistory)
                    {
                        if (history.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(history, PrintType.CLAIM);
                        }
                    }
                }
            }
            if (infoPanel.gameObject.activeSelf)
            {
                this.infoPanel.OnHistoryPressed();
            }
        }
        /// <summary>
        /// Re-enables both auto-claim toggles once the server has answered.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC)
        {
            Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
            this.autoClaimToggle.interactable = true;
            UIManager.Instance.autoClaimCheckBox.interactable = true;
            Debug.Log(autoC + " auto claim");
        }
        /// <summary>
        /// Claimed tickets are printed by reloading history from the server: LoadHistory with
        /// ALL_CLAIM ends in PrintAllTickets.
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
                this.infoPanel.OnHistoryPressed();
            }
        }
        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }
        /// <summary>
        /// Applies the server balance first. Id "0" means the cancel failed; otherwise the status,
        /// the history panel and the print job are updated. The last multi-bet entry with a
        /// matching id is removed; when none matches, Remove(null) finds nothing and the list is
        /// unchanged.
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
                    this.infoPanel.OnHistoryPressed();
                }

                if (UIManager.Instance.printTicket)
                {
                    foreach (var history in GameController.Instance.gameHistory)
                    {
                        if (history.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(history, PrintType.CANCEL);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");

            MultiBet mTicket = null;
            foreach (var multiBet in GameController.Instance.multiBetHistory)
            {
                if (multiBet.ticketID == tid)
                {
                    mTicket = multiBet;
                }
            }
            GameController.Instance.multiBetHistory.Remove(mTicket);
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
        /// Closes betting without a message by raising the blockers, sends the current stakes as a
        /// ticket, then zeroes inPlay without a refund.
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
        /// Subtracts under lock_ and clamps at zero, so gameTime never goes negative: 1 minus 3
        /// gives 0.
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
        /// Ticks once per second while gameTime is positive and gameStarted holds. From five
        /// seconds down betting is closed; exactly at five, all open stakes return to balance, the
        /// board is cleared and the no-more-play sound and message play. For gameTime 7 the ticks
        /// show 6, 5 (refund), 4 … 0, then gameStarted is cleared and the loop ends; the refund
        /// runs once because it tests for exactly 5.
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
                    if (gameTime == 5)
                    {
                        balance = balance + inPlay;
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
        /// Current countdown iterator, kept so UpdateResetResponse can stop it before starting
        /// another.
        /// </summary>
        IEnumerator countdownTimerCo;
        /// <summary>
        /// Clears the chip display on every UISetup in clearbtn, resets both random rows and totals
        /// the stakes those seats still hold in seatBetDict. Clear empties seatBetDict first, so
        /// from there the total is 0 and CLEAR and DOUBLE are switched off; INFO is always switched
        /// on.
        /// </summary>
        public void clrAction()
        {
            var points = 0;
            foreach (var seatBtn in clearbtn)
            {
                seatBtn.clear();
                if (seatBetDict.ContainsKey(seatBtn.seat))
                {
                    points += seatBetDict[seatBtn.seat];
                }
            }
            OnClearLeftRandom();
            OnClearRightRandom();

            if (points <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }
        /// <summary>
        /// Static, so the list is shared by every instance and outlives this component; clrAction
        /// walks it.
        /// </summary>
        public static List<UISetup> clearbtn = new List<UISetup>();

        /// <summary>
        /// Tweens the image colour over 0.3 seconds; a null image is skipped.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }
        /// <summary>
        /// Closes betting. With notification true the message and blockers come from
        /// UpdateMsg(false); otherwise only the blockers are raised. Either way the close-game
        /// button, info dialog and every play button are turned off and the left label fades to
        /// red.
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
            this.infoPanel.OnCloseInfoDialog();
            UpdateTxtColor(leftTxt, new Color32(255, 0, 0, 255));
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);
            EnableInfoAnimation(false);

        }
        /// <summary>
        /// Returns the triple panel to tab 0, drops all seat stakes without a refund and resets the
        /// seat displays; callers that refund adjust balance themselves, as SendClearRequest and
        /// the countdown do.
        /// </summary>
        public void Clear()
        {
            rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
            rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
            seatBetDict.Clear();
            clrAction();
        }
        IEnumerator waitForGame;
        /// <summary>
        /// Polls every frame until the countdown reaches zero, so the spin never starts inside the
        /// betting window. On a win the server balance is stored (the label follows when Res runs)
        /// and the amounts are passed on; otherwise zeros are.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0)
            {
                yield return null;
            }

            var win = 0; var singleW = 0; var doubleW = 0; var tripleW = 0;
            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                winTxt.text = "" + win;
            }
            else
            {
                winTxt.text = "";
            }
            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }
        /// <summary>
        /// Blanks the win label, then shows the amount after 11 seconds.
        /// </summary>
        IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = "" + win;
        }

        /// <summary>
        /// Picks chip distinct seats at random from one section and stakes curChip on each while
        /// the running cost fits balance plus the stakes already in that section, which
        /// SendRandomBetRequest refunds first. Example: curChip 10, balance 25, 10 already in the
        /// section, chip 5: costs 10, 20 and 30 fit under 35, while 40 and 50 do not, so three bets
        /// go in and PARTIAL is returned. chip must not exceed the section's seat count.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            int selectedChipsTotal = 0;
            ISFSArray betArray = new SFSArray();
            int prevRandBets = 0;

            try
            {
                // Throws NotEnoughCoinsException when not even one pick fits, which jumps to
                // onError and leaves the result NONE.
                ValidateRandBet(section, chip);
                List<String> slotList = null;
                List<String> finalSlots = new List<string>();

                int start = 0;
                int end = 0;
                if (section == 1)
                {
                    start = 0;
                    end = section1Slots.Count;
                    slotList = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    start = 0;
                    end = section2Slots.Count;
                    slotList = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 covers one hundred block only: tripleBetTabIndex 2 gives seats
                    // "200" to "299".
                    start = (tripleBetTabIndex * 100);
                    end = ((tripleBetTabIndex + 1) * 100);
                    slotList = new List<string>();
                    for (int i = start; i < end; i++)
                    {
                        slotList.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    start = 0;
                    end = section4Slots.Count;
                    slotList = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    start = 0;
                    end = section5Slots.Count;
                    slotList = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    start = 0;
                    end = section6Slots.Count;
                    slotList = new List<string>(section6Slots);
                }

                // Existing stakes in the section are summed and listed so SendRandomBetRequest can
                // refund and remove them before the new picks replace them.
                var removableSeats = new List<string>();
                foreach (var seat in slotList)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevRandBets = prevRandBets + seatBetDict[seat];
                        removableSeats.Add(seat);
                    }
                }


                // Removing each pick from slotList keeps the picks distinct; Random.Range with int
                // bounds never returns the upper bound.
                for (int i = 0; i < chip; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, slotList.Count);
                    string randomSlot = slotList[randomIndex];
                    finalSlots.Add(randomSlot);
                    slotList.Remove(randomSlot);
                }

                foreach (String slot in finalSlots)
                {
                    selectedChipsTotal = selectedChipsTotal + curChip;
                    if (selectedChipsTotal <= balance + prevRandBets)
                    {
                        ISFSObject dt = new SFSObject();
                        dt.PutText("seat", slot);
                        dt.PutInt("bet", curChip);
                        betArray.AddSFSObject(dt);
                    }
                }
                this.SendRandomBetRequest(section, betArray, this.tripleBetTabIndex, prevRandBets, removableSeats, selectedChipsTotal, prevRandBets);
            }
            catch (Exception e)
            {
                onError(e);
            }
            // FULL when every pick went into betArray. PARTIAL means some picks were dropped; NONE
            // means none fit, or a caught exception stopped the bet before any went in.
            if (betArray.Count == chip)
            {
                return RandomBet.FULL;
            }
            else if (betArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            else
            {
                return RandomBet.NONE;
            }
        }

        /// <summary>
        /// Shows the remaining stake after an undo; triple seats are found through their tab as in
        /// GetSeatBySeatNo, and other seats by scene-wide name.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {

            int length = seatNo.Length;
            if (length == 3)
            {
                int rightTabIndex = Convert.ToInt32(seatNo.Substring(0, 1));

                var panelSwitcher = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                var panelTab = panelSwitcher.GetTabById(rightTabIndex);

                UISetup seatBtn = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
                seatBtn.OnUndo(chip);
                return;
            }

            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                UISetup seatBtn = GameObject.Find(seatNo).GetComponent<UISetup>();
                seatBtn.OnUndo(chip);
            }
        }
        /// <summary>
        /// Writes the new total onto the seat's display and hides the win label. The lookup mirrors
        /// OnUndo: the hundreds digit picks the tab for three-character names, and other names go
        /// through GameObject.Find.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            this.EnableWinLabel(false);
            UISetup seatBtn = new UISetup();
            int length = seatNo.Length;
            if (length == 3)
            {
                int rightTabIndex = Convert.ToInt32(seatNo.Substring(0, 1));

                var panelSwitcher = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                var panelTab = panelSwitcher.GetTabById(rightTabIndex);

                UISetup tabSeatBtn = panelTab.transform.Find("InnerFrame/" + seatNo).GetComponent<UISetup>();
                tabSeatBtn.valueUpdates(chip);
                return;
            }

            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                seatBtn = GameObject.Find(seatNo).GetComponent<UISetup>();
                seatBtn.valueUpdates(chip);
            }
        }

        /// <summary>
        /// Stores history by list position only; the rows are redrawn by ShowSpinHistory at the end
        /// of Highlight.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();
            int index = 0;
            foreach (var spinHis in dt)
            {
                spinHistoryDict.Add(index, spinHis);
                index++;
            }
        }

        /// <summary>
        /// Writes each entry into three rows: "472" at index k shows "472" in row k, "72" in row
        /// k+6 and "2" in row k+12, each with the entry's bonus badge.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (var item in spinHistoryDict)
            {
                var luckyNo = item.Value.luckyNo;
                var bonusSpin = item.Value.bonusSpin;
                var doubleVal = luckyNo.Substring(1, 2);
                var singleVal = luckyNo.Substring(2, 1);
                UpdateGamePlayHistory(item.Key, luckyNo, bonusSpin);
                UpdateGamePlayHistory(item.Key + 6, doubleVal, bonusSpin);
                UpdateGamePlayHistory(item.Key + 12, singleVal, bonusSpin);
            }
        }

        /// <summary>
        /// Splits the lucky number into its three digits and spins each ring to its own digit,
        /// running the centre animation only when GameController reports a player bonus. The timers
        /// started here reveal the seats after 7.6 seconds through Highlight and the result text
        /// after 8 seconds through Res.
        /// </summary>
        public void StartWheelRotation(String luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.CancelTweens(); //canceling old tweens
            String digit = luckyNo.Substring(0, 1);
            int outerNum = int.Parse(digit);
            digit = luckyNo.Substring(1, 1);
            int midNum = int.Parse(digit);
            digit = luckyNo.Substring(2, 1);
            int innerNum = int.Parse(digit);

            GameController.Instance.wheelSpinSound.Play();
            this.Result.text = string.Empty;

            spinScriptCS.temp = outerNum;
            spinScriptCS2.temp = midNum;
            spinScriptCS3.temp = innerNum;

            ShowResultTxt(luckyNo, totalWon);

            spinScriptCS.startRotation(outerNum + "", 1);
            spinScriptCS2.startRotation(midNum + "", 2);
            spinScriptCS3.startRotation(innerNum + "", 3);
            if (GameController.Instance.playerBonus)
            {
                wheel.StartCenterWheelRotation("twoxthreexanim_g2");
            }
            else
            {
                wheel.StopCenterWheelRotation("wheelinneranimationidle");
            }

            StartCoroutine(Highlight(outerNum + "", midNum + "", innerNum + "", totalWon, single, doubleW, triple));
        }

        public void ResetHighlight()
        {
            highlight.GetComponent<Highlight>().Reset();
        }
        /// <summary>
        /// Reveals the ring digits one by one: outer after 5 seconds, mid after 6, inner after 7.6.
        /// It then marks the winning seats, throws coins for a total of 900 or more, shows the win
        /// label and redraws history. The TC2 game type also opens the highlight panel and plays a
        /// sound per ring.
        /// </summary>
        IEnumerator Highlight(String outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            if (UIManager.Instance.gameType == GameType.TC2)
            {
                highlight.EnablePanel(true);
                AudioManager.Instance.PlayEffects(Effects.WHEEL2);
            }
            highlight.outerHighlight.SetActive(true);
            highlight.outerHighlight.transform.GetChild(0).GetComponent<Text>().text = outer; // Updating the base at the result Animation
            yield return new WaitForSeconds(1f);
            highlight.midHighlight.SetActive(true);
            if (UIManager.Instance.gameType == GameType.TC2)
            {
                AudioManager.Instance.PlayEffects(Effects.WHEEL2);
            }
            highlight.midHighlight.transform.GetChild(0).GetComponent<Text>().text = mid;
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(1.6f);
            highlight.innerHighlight.SetActive(true);
            if (UIManager.Instance.gameType == GameType.TC2)
            {
                AudioManager.Instance.PlayEffects(Effects.WHEEL2);
            }
            highlight.innerHighlight.transform.GetChild(0).GetComponent<Text>().text = inner;
            highlight.frame.SetActive(true);

            GameController.Instance.wheelSpinSound.Stop();
            HighlightWonNumber(outer + mid + inner, totalWon, single, doubleW, triple);
            wheel.StopCenterWheelRotation("wheelinneranimationidle");
            if (totalBetWinChips >= 900)
            {
                wheel.ThrowCoins();
            }
            EnableWinLabel(true); // Enable label showing win value after the result Highlight

            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            frameSparkle.Play("FrameWin");
            highSparkle.Play("HighSparkle");
            ShowSpinHistory();
        }
        /// <summary>
        /// Hides the result text until Res scales it back in, and the win label until Highlight
        /// ends.
        /// </summary>
        private void ShowResultTxt(String number, int totalWin)
        {
            this.Result.gameObject.SetActive(false);
            this.Result.text = number;
            EnableWinLabel(false);

            StartCoroutine(Res(number, totalWin));
        }
        /// <summary>
        /// Waits 8 seconds of real time, so a changed timeScale does not delay it. It then calls
        /// ClearBtnPressed, which acts only while betting is open, scales the result from zero to
        /// full size in 0.3 seconds and refreshes the balance and in-play labels.
        /// </summary>
        IEnumerator Res(String number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);
            ClearBtnPressed();
            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() =>
            {
                this.Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), .3f);
            });

            UpdateBalance(balance); //Update Balance UI
            UpdatePlayForChips(inPlay); //Update 'In Play' value UI
        }

        /// <summary>
        /// Blanks the 18 history rows with bonus 1, which hides their badges.
        /// </summary>
        public void ClearHistory()
        {
            for (int i = 0; i < 18; i++)
            {
                UpdateGamePlayHistory(i, "", 1);
            }
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Wipes history, stakes and board, then restores the default chip.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Muting and clearing gameStarted ends the countdown after its current one-second wait.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }
        public void Reset()
        {
            // Guarded so an unassigned selectedChip array leaves curChip as it is.
            if (selectedChip != null)
                this.curChip = selectedChip[0].chips;
        }

        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve double seats: 00–03, 10–13 and 20–23.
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
        /// Sixteen double seats: the first four numbers of each row from 00 to 33.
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
        /// Appends 13 names for each leading digit 0 to 3 by string concatenation, so the second
        /// part is not padded: "0" plus 9 gives "09", while "0" plus 12 gives "012".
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
        /// Undoes lastBet chips from one seat: the chips return to balance, in-play drops, and the
        /// seat's stake (groupBetDict when Group is true, otherwise seatBetDict) is reduced and
        /// redrawn. Example: stake 30 and lastBet 10 leave 20. When lastBet is positive the seat
        /// must already be in that dictionary, or the indexer throws KeyNotFoundException.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, String seat, bool Group = false)
        {
            ISFSObject dt = new SFSObject();
            dt.PutText("seatno", seat);
            dt.PutInt("lastbet", lastBet);
            dt.PutUtfString("cmd", "clrsb");
            balance = balance + lastBet;
            inPlay = inPlay - lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if (lastBet > 0)
            {
                if (Group)
                {
                    int gChip = groupBetDict[seat];
                    Debug.Log(gChip + " netCHip" + seat + " " + groupBetDict[seat]);
                    gChip = gChip - lastBet;
                    groupBetDict[seat] = gChip;
                    OnUndo(seat, gChip);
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
        /// Each entry of betArray ({seat, bet}) is taken off seatBetDict and redrawn, the sum is
        /// refunded from in-play to balance, and CLEAR and DOUBLE turn off when seatBetDict has no
        /// entries.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            ISFSObject dt = new SFSObject();
            int netChip = 0;
            dt.PutSFSArray("undobets", betArray);
            dt.PutUtfString("cmd", "clrmb");
            int undoneChips = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject data in betArray)
                {
                    int bet = data.GetInt("bet");
                    string seat = data.GetText("seat");
                    undoneChips = undoneChips + bet;
                    netChip = seatBetDict[seat];
                    netChip = netChip - bet;
                    seatBetDict[seat] = netChip;
                    OnUndo(seat, netChip);
                }
            }
            balance = balance + undoneChips;
            inPlay = inPlay - undoneChips;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            GroupBtnScript.RefreshInfoUI();
            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
        }

        //Request functions
        public void SendClearRequest(bool betClr = false)
        {
            // betClr true means the chips were just sent as a ticket, so in-play is zeroed without
            // a refund; false hands every in-play chip back to balance. Either way Clear then
            // empties the board.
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
                    balance = balance + inPlay;
                    inPlay = 0;
                    UpdatePlayForChips(inPlay);
                    UpdateBalance(balance);
                }
                Clear();
            }
        }

        /// <summary>
        /// Doubles the stake on each seat whose cumulative cost fits the balance, charging only the
        /// added half. With stakes {"5": 10, "23": 20} and balance 25 the running total is 10, then
        /// 30, so only "5" doubles: it becomes 20 and balance falls by 10. Seats that would pass
        /// their length's limit keep their stake and the limit message is shown; the not-enough
        /// message appears when the total did not fit.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();
                    ISFSObject dt = new SFSObject();

                    dt.PutUtfString("cmd", "double");
                    int chipsRequired = 0;
                    List<string> seatsToDouble = new List<string>();
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        chipsRequired = chipsRequired + item.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsToDouble.Add(item.Key);
                        }
                    }

                    foreach (KeyValuePair<string, int> item in groupBetDict)
                    {
                        chipsRequired = chipsRequired + item.Value;
                        if (chipsRequired <= balance)
                        {
                            seatsToDouble.Add(item.Key);
                        }
                    }

                    var netChip = 0;
                    var anyLimitReached = false;
                    foreach (String seat in seatsToDouble)
                    {
                        var maxLimitReached = false;
                        int prevChip = 0;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            prevChip = seatBetDict[seat];
                        }
                        else
                        {
                            prevChip = groupBetDict[seat];
                        }
                        // The new stake is twice the old one, but only the old amount (`prevChip`)
                        // is charged, because it is the added part.
                        int chip = prevChip * 2;

                        //CHECKING FOR SINGLE LIMIT
                        switch (seat.Length)
                        {

                            case 1:
                                if (chip > singleBetLimit)
                                {
                                    maxLimitReached = true;
                                }
                                break;
                            case 2:
                                if (chip > doubleBetLimit)
                                {
                                    maxLimitReached = true;
                                }
                                break;
                            case 3:
                                if (chip > tripleBetLimit)
                                {
                                    maxLimitReached = true;
                                }
                                break;
                        }

                        // Keys of lengths other than one to three skip the limit check above.
                        // isGroupKey decides which dictionary receives the doubled value.
                        if (!maxLimitReached)
                        {
                            UpdateChipsOnSeat(seat, chip);
                            if (isGroupKey(seat))
                            {
                                groupBetDict[seat] = chip;
                            }
                            else
                            {
                                seatBetDict[seat] = chip;
                            }
                            netChip = netChip + prevChip;

                        }
                        else
                        {
                            anyLimitReached = maxLimitReached;
                        }

                    }

                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);
                    if (chipsRequired > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }

                    if (anyLimitReached)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }

                    balance = balance - netChip;
                    inPlay = inPlay + netChip;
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
        /// For GameJJ1 and Game16C only the seven listed letter pairs count as group keys; for RT1
        /// every key except the plain numbers "0" to "37" does. Any other game type returns false.
        /// </summary>
        private bool isGroupKey(String key)
        {
            bool check = false;
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.Game16C:
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                    {
                        check = true;
                    }
                    else
                    {
                        check = false;
                    }
                    break;
                case GameType.RT1:
                    if (key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" || key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" || key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || key == "34" || key == "35" || key == "36")
                    {
                        check = false;
                    }
                    else
                    {
                        check = true;
                    }
                    break;
            }
            return check;
        }
        /// <summary>
        /// Adds curChip to one seat after ValidateSingleBet passes; if it throws, nothing has
        /// changed yet and onError reports it. Example: 20 already on "47" and chip 10 give a stake
        /// of 30 and move 10 from balance to in-play.
        /// </summary>
        public void SendBetRequest(String seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int plChip = curChip;
                    ValidateSingleBet(plChip, seat);
                    inPlay = inPlay + plChip;
                    balance = balance - plChip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int preChip = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        preChip = seatBetDict[seat];
                    }
                    preChip = preChip + plChip;
                    seatBetDict[seat] = preChip;
                    UpdateChipsOnSeat(seat, preChip);

                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Same flow as SendBetRequest for a group bet: the stake is kept in groupBetDict under
        /// seat and drawn on the object named GroupName.
        /// </summary>
        public void SendGroupBetRequest(String seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    int plChip = curChip;
                    ValidateSingleBet(curChip, seat, true);
                    inPlay = inPlay + plChip;
                    balance = balance - plChip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int preChip = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        preChip = groupBetDict[seat];
                    }
                    preChip = preChip + plChip;
                    groupBetDict[seat] = preChip;
                    UpdateChipsOnSeat(GroupName, preChip);

                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Stakes curChip on a full row or column of ten seats after ValidateMultiBet has checked
        /// all of them. For section 2, row "3" gives 30–39 and column "3" gives 03, 13 … 93; in
        /// section 3 the tab adds a base, so tab 4 row "2" gives 420–429. Ten chips' worth moves to
        /// in-play at once.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int selectedPoints = 0;
                    ISFSArray betArray = new SFSArray();
                    int chip = curChip;
                    string seat = null;
                    ValidateMultiBet(section, row, tab, name);
                    for (int i = 0; i < 10; i++)
                    {
                        seat = null;
                        if (row)
                        {
                            if (section == 2)
                            {
                                seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int start = ((tab == 0) ? 0 : tab * 100);
                                seat = (start + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                            }
                        }
                        else
                        {
                            if (section == 2)
                            {
                                seat = (((i * 10) + Convert.ToInt32(name))).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int start = ((tab == 0) ? 0 : tab * 100);
                                seat = (start + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                            }
                        }

                        chip = curChip;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            chip = chip + seatBetDict[seat];
                        }
                        UpdateChipsOnSeat(seat, chip);
                        seatBetDict[seat] = chip;
                        selectedPoints = selectedPoints + curChip;
                    }


                    balance = balance - selectedPoints;
                    inPlay = inPlay + selectedPoints;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    GroupBtnScript.RefreshInfoUI();
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Sends every seatBetDict entry as {seat, bet} in one PRINTER_BET extension request with
        /// cmd "bet". When stakes exist it first copies them to previousBet, enables REPEAT and
        /// disables BET; an empty board still sends a request with an empty bets array.
        /// </summary>
        public void SendAllBetRequest()
        {
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousBet.Clear();
                foreach (var bet in seatBetDict)
                {
                    previousBet.Add(bet.Key, bet.Value);
                }
            }
            ISFSArray betArray = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);

            foreach (var entry in seatBetDict)
            {
                ISFSObject tData = new SFSObject();
                tData.PutText("seat", entry.Key);
                tData.PutInt("bet", entry.Value);
                betArray.AddSFSObject(tData);
            }

            ISFSObject dt = new SFSObject();
            dt.PutSFSArray("bets", betArray);
            dt.PutUtfString("cmd", "bet");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", dt);
        }

        /// <summary>
        /// Applies a random bet built by GenRandomBet. The section's earlier seats are removed and
        /// zeroed only when there are new picks, and their stakes prevRandBets move from in-play
        /// back to balance. Each pick within its length's limit is then recorded and charged; picks
        /// over the limit are skipped and the limit message shown.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                if (betArray.Count > 0)
                {
                    foreach (var seat in prevBetSeatList)
                    {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                }

                ISFSObject dt = new SFSObject();
                dt.PutSFSArray("bets", betArray);
                dt.PutInt("section", section);
                dt.PutInt("tab_index", tripleBetTabIndex);
                dt.PutUtfString("cmd", "randomBet");
                balance = balance + prevRandBets;
                inPlay = inPlay - prevRandBets;


                var totalReqChip = 0;
                var maxLimitReached = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject data in betArray)
                    {
                        var limitReached = false;
                        int bet = data.GetInt("bet");
                        string seat = data.GetText("seat");

                        switch (seat.Length)
                        {

                            case 1:
                                if (bet > singleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 2:
                                if (bet > doubleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                            case 3:
                                if (bet > tripleBetLimit)
                                {
                                    limitReached = true;
                                }
                                break;
                        }

                        if (!limitReached)
                        {
                            seatBetDict[seat] = bet;
                            UpdateChipsOnSeat(seat, bet);
                            totalReqChip = totalReqChip + bet;
                        }
                        else
                        {
                            maxLimitReached = limitReached;
                        }
                    }
                }
                balance = balance - totalReqChip;
                inPlay = inPlay + totalReqChip;

                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (maxLimitReached)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Replaces the current stakes with previousBet: current seats are zeroed on screen and
        /// refunded, then each previous seat is redrawn and charged. Example: 30 on the board, 50
        /// in previousBet and balance 40 give 70 after the refund and 20 after the rebet. REPEAT
        /// turns off afterwards.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();
                    int prevBet = 0;
                    int repeatBet = 0;
                    List<String> slots = new List<String>();
                    foreach (KeyValuePair<string, int> entry in seatBetDict)
                    {
                        prevBet = prevBet + entry.Value;
                        slots.Add(entry.Key);
                    }
                    foreach (String key in slots)
                    {
                        seatBetDict[key] = 0;
                        UpdateChipsOnSeat(key, 0);
                    }

                    balance = balance + prevBet;
                    inPlay = inPlay - prevBet;
                    seatBetDict.Clear();
                    foreach (KeyValuePair<string, int> entry in previousBet)
                    {
                        int val = entry.Value;
                        string key = entry.Key;

                        UpdateChipsOnSeat(key, val);
                        seatBetDict[key] = val;
                        repeatBet = repeatBet + val;
                    }



                    balance = balance - repeatBet;
                    inPlay = inPlay + repeatBet;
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
        /// Throws NotEnoughCoinsException when the new chip alone exceeds balance, then
        /// MaxLimitReachedException when the seat's total after adding it passes the limit for its
        /// name length. Example: singleBetLimit 100 with 95 on "7" rejects a chip of 10, since 105
        /// &gt; 100. Names of other lengths skip the limit check.
        /// </summary>
        public void ValidateSingleBet(int bet, String seat, bool groupB = false)
        {
            int chip = bet;
            if (chip > balance)
            {
                throw new NotEnoughCoinsException();
            }

            if (seatBetDict.ContainsKey(seat))
            {
                chip = chip + seatBetDict[seat];
            }

            switch (seat.Length)
            {

                case 1:
                    if (chip > singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 2:
                    if (chip > doubleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 3:
                    if (chip > tripleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
            }
        }

        /// <summary>
        /// Requires five chips' worth of balance, then checks each single seat "0" to "9" with one
        /// chip through ValidateSingleBet.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int chip = curChip * 5;
            if (chip > balance)
                throw new NotEnoughCoinsException();
            List<String> slots = new List<string>();



            slots.Clear();
            for (int i = 0; i < 10; i++)
            {

                String seat = null;

                if (name == "E")
                {
                    seat = i + "";
                    slots.Add(seat);
                }
                else
                {
                    seat = i + "";
                    slots.Add(seat);
                }
            }

            foreach (String slot in slots)
            {
                int seatChip = curChip;
                try
                {
                    ValidateSingleBet(seatChip, slot);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }

        }
        /// <summary>
        /// Performs SendBetArrayRequest's checks without changing anything: ten chips' worth must
        /// fit the balance, then each of the ten seats, built by the same formulas, must pass
        /// ValidateSingleBet. Only sections 2 and 3 produce seat names; any other section leaves
        /// seat null, and the dictionary lookup in ValidateSingleBet throws ArgumentNullException.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int chip = curChip * 10;
            String seat = null;
            if (chip > balance)
            {
                throw new NotEnoughCoinsException();
            }
            for (int i = 0; i < 10; i++)
            {
                int seatChip = curChip;
                seat = null;

                if (row)
                {
                    if (section == 2)
                    {
                        seat = (i + (Convert.ToInt32(name) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int start = ((tab == 0) ? 0 : tab * 100);
                        seat = (start + (i + (Convert.ToInt32(name) * 10))).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                    {
                        seat = (((i * 10) + Convert.ToInt32(name))).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int start = ((tab == 0) ? 0 : tab * 100);
                        seat = (start + ((i * 10) + Convert.ToInt32(name))).ToString("D3");
                    }
                }

                try
                {
                    ValidateSingleBet(seatChip, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }
        /// <summary>
        /// Repeats GenRandomBet's selection to count how many picks fit balance plus the section's
        /// existing stakes, and throws NotEnoughCoinsException when none do. Every pick costs
        /// curChip, so the count depends only on the number of picks, not on which seats were
        /// drawn.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<String> slotList = null;
            List<String> finalSlots = new List<string>();

            int start = 0;
            int end = 0;
            if (section == 1)
            {
                start = 0;
                end = section1Slots.Count;
                slotList = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                start = 0;
                end = section2Slots.Count;
                slotList = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                start = (tripleBetTabIndex * 100);
                end = ((tripleBetTabIndex + 1) * 100);
                slotList = new List<string>();
                for (int i = start; i < end; i++)
                {
                    slotList.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                start = 0;
                end = section4Slots.Count;
                slotList = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                start = 0;
                end = section5Slots.Count;
                slotList = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                start = 0;
                end = section6Slots.Count;
                slotList = new List<string>(section6Slots);
            }


            int prevRandBets = 0;
            foreach (var seat in slotList)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    prevRandBets = prevRandBets + seatBetDict[seat];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, slotList.Count);
                string randomSlot = slotList[randomIndex];
                finalSlots.Add(randomSlot);
                slotList.Remove(randomSlot);
            }

            int selectedChipsTotal = 0;
            int validRandBets = 0;
            foreach (String slot in finalSlots)
            {
                selectedChipsTotal = selectedChipsTotal + curChip;
                if (selectedChipsTotal <= balance + prevRandBets)
                {
                    validRandBets++;
                }
            }
            if (validRandBets <= 0)
                throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// Throws unless at least one seat's cumulative stake fits the balance, using the same
        /// running total as SendDoubleRequest; an empty board also throws.
        /// </summary>
        public void ValidateDoubleBet()
        {
            var totalSeats = new List<string>();
            int chipsRequired = 0;
            foreach (KeyValuePair<string, int> item in seatBetDict)
            {
                chipsRequired = chipsRequired + item.Value;
                if (chipsRequired <= balance)
                {
                    totalSeats.Add(item.Key);
                }
            }

            foreach (KeyValuePair<string, int> item in groupBetDict)
            {
                chipsRequired = chipsRequired + item.Value;
                if (chipsRequired <= balance)
                {
                    totalSeats.Add(item.Key);
                }
            }

            if (totalSeats.Count <= 0)
                throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// Rebet is allowed when the previous total fits balance plus the current total, because
        /// the current stakes are refunded first: balance 40, current 30 and previous 70 pass since
        /// 70 ≤ 70.
        /// </summary>
        public void ValidateRebet()
        {
            int curBet = 0;
            foreach (KeyValuePair<string, int> entry in seatBetDict)
            {
                curBet = curBet + entry.Value;
            }
            int prevBet = 0;
            foreach (KeyValuePair<string, int> entry in previousBet)
            {
                prevBet = prevBet + entry.Value;
            }

            foreach (KeyValuePair<string, int> entry in groupBetDict)
            {
                curBet = curBet + entry.Value;
            }
            foreach (KeyValuePair<string, int> entry in previousGroupBet)
            {
                prevBet = prevBet + entry.Value;
            }
            if (prevBet > balance + curBet)
            {
                throw new NotEnoughCoinsException();
            }

        }

        #endregion

        #region unity_inherit
        internal void EnableGame(bool v)
        {
            this.gameObject.SetActive(v);
        }

        /// <summary>
        /// Requests today's ticket history for this game (TC1, or TC2 when that game type is
        /// active) and hands the response to LoadData. fromDate and toDate are both the
        /// milliseconds from 1970-01-01 to today's local midnight, formatted without decimals; time
        /// is the current UTC time.
        /// </summary>
        public void LoadHistory(PrintType printType)
        {
            DateTime origin = new DateTime(1970, 1, 1);
            DateTime dateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            var timeSpan = dateTime - origin;
            var s = timeSpan.TotalMilliseconds.ToString("####");
            string formattedDateTimeForAPI = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            var gameName = "TC1";
            if (UIManager.Instance.gameType == GameType.TC2)
            {
                gameName = "TC2";
            }
            string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/drawservice/printerGameResultREST/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=" + gameName + "&gametype=2&fromDate=" + s + "&toDate=" + s + "&time=" + formattedDateTimeForAPI;
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }
        /// <summary>
        /// Returns the body only once the request is done; LoadData calls it after waiting for
        /// that.
        /// </summary>
        string jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }
        /// <summary>
        /// Waits for the request, parses the data array and rebuilds GameController's gameHistory
        /// from scratch, one GameHistory per row. winChips, startChips and endChips are read as
        /// double and truncated to int. If printing is on, the print type then decides which
        /// records are printed.
        /// </summary>
        IEnumerator LoadData(string url, PrintType printType)
        {
            string data = string.Empty;
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }

            data = jsonData(www);
            JsonData json = JsonMapper.ToObject(data);
            JsonData rows = json["data"];
            GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                var tId = (int)rows[i]["ticketId"];
                var pCs = (int)rows[i]["playedChips"];
                var wCs = (int)(double)rows[i]["winChips"];
                var claimed = (bool)rows[i]["claimed"];
                var gameId = (int)rows[i]["gameId"];
                var comm = (double)rows[i]["stokezPoints"];
                var LN = (String)rows[i]["luckyNo"];
                var PSV = (int)rows[i]["bonusSpinVal"];
                // Every row gets GameController's nextSpinHis as its draw time.
                var drawTime = GameController.Instance.nextSpinHis;
                var ticketTime = (String)rows[i]["ticketTime"];
                var canceled = (bool)rows[i]["cancelled"];
                var hasBonus = (bool)rows[i]["bonusSpin"];
                var sPoint = (int)(double)rows[i]["startChips"];
                var ePoint = (int)(double)rows[i]["endChips"];
                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> groupBets = new List<GroupBets>();
                string gId = gameId.ToString();
                // Same "TC" insertion as UpdateRoomID but without the short-id case: id 12345
                // becomes "12TC345" and id 7 becomes "TC7".
                var half = gId.Length / 2;
                var firstHalf = gId.Substring(0, half);
                var lastHalf = gId.Substring(half, gId.Length - half);
                gId = firstHalf + "TC" + lastHalf;
                {
                    for (int j1 = 0; j1 < rows[i]["bets"].Count; j1++)
                    {
                        var seatNo = (String)rows[i]["bets"][j1]["seatNo"];
                        var chips = (int)rows[i]["bets"][j1]["chips"];
                        Debug.Log(rows[i]["bets"][j1]);
                        var prize = (double)rows[i]["bets"][j1]["prize"];
                        Bets b = new Bets(seatNo, chips, prize);
                        // Bets are sorted into single, double and triple lists by seat-name
                        // length; names of any other length are not kept.
                        if (seatNo.Length == 1)
                        {
                            singleBets.Add(b);
                        }
                        else if (seatNo.Length == 2)
                        {
                            doubleBets.Add(b);
                        }
                        else if (seatNo.Length == 3)
                        {
                            tripleBets.Add(b);
                        }
                    }
                }

                // string.CompareTo orders equal-length digit strings the same as their numbers, so
                // "07" comes before "42".
                singleBets.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                doubleBets.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                tripleBets.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                {
                    for (int j1 = 0; j1 < rows[i]["groupBets"].Count; j1++)
                    {
                        string group = (String)rows[i]["groupBets"][j1]["group"];
                        string seatNo = (String)rows[i]["groupBets"][j1]["seatNo"];
                        var chip = (int)rows[i]["groupBets"][j1]["chips"];
                        var prize = (double)rows[i]["groupBets"][j1]["prize"];
                        GroupBets g = new GroupBets(group, seatNo, chip, prize);
                        groupBets.Add(g);
                    }
                }
                GameHistory gh = new GameHistory(gId, pCs, wCs, claimed, tId, singleBets, doubleBets, tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets, hasBonus);
                GameController.Instance.gameHistory.Add(gh);
            }

            // BETSAVED prints the record matching GameController.ticketID, AUTO_CLAIM prints every
            // record of the current spin, and ALL_CLAIM prints records in the order of
            // allClaimTickets; other types print nothing.
            if (UIManager.Instance.printTicket)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach (var history in GameController.Instance.gameHistory)
                    {
                        if (history.ticketId.ToString() == GameController.Instance.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(history, printType);
                        }
                    }
                }
                else if (printType == PrintType.AUTO_CLAIM)
                {
                    PrintTickets(printType);
                }
                else if (printType == PrintType.ALL_CLAIM) //print all
                {
                    PrintAllTickets(printType);
                }
            }
        }

        /// <summary>
        /// index counts matches only, so the printed tickets are numbered 0, 1, 2 … regardless of
        /// their place in gameHistory.
        /// </summary>
        private void PrintTickets(PrintType printType)
        {
            int index = 0;
            foreach (var history in GameController.Instance.gameHistory)
            {
                if (history.gameId == GameController.Instance.spinID)
                {
                    UIManager.Instance.printJob.CreateData(history, printType, index);
                    index++;
                }
            }
        }

        /// <summary>
        /// Passes each ticket's position in allClaimTickets as the index, so a ticket missing from
        /// gameHistory leaves a gap in the numbering.
        /// </summary>
        private void PrintAllTickets(PrintType printType)
        {
            for (int i = 0; i < GameController.Instance.allClaimTickets.Count; i++)
            {
                foreach (var history in GameController.Instance.gameHistory)
                {
                    if (history.ticketId == GameController.Instance.allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(history, printType, i);
                    }
                }
            }


        }

        #endregion

    }
}
