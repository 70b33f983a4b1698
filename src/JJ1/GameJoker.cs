/*
 * Runs a card-wheel betting table in Unity. It wires the action buttons, chip selector and print
 * and claim toggles, keeps the player's stakes per seat and per group, and shows the timer,
 * balance, result cards and spin history. Init must run before any play, because it creates the
 * stake dictionaries that the bet, clear and rebet methods in the other partial files read and
 * write. Start fills section1Slots to section6Slots once, and these give the random-bet code its
 * candidate seats. Round results arrive through HighlightWonNumber and UpdateGamePlayHistory,
 * which pick sprites by digit and start the win panel and dialog timers.
 */
using Galnevio;
using GameUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Lock object for the gameTime decrement in UpdateGameTimer.
        /// </summary>
        readonly object lock_ = new object();
        /// <summary>
        /// Spin results keyed by their position in the server list, so key 0 is the first entry;
        /// ShowSpinHistory writes the entry with key k into history row k.
        /// </summary>
        Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        /// <summary>
        /// Seat counts for the random-bet buttons: initRandomBetUI gives button i the value at
        /// index i, so the third button asks GenRandomBet for 8 distinct seats.
        /// </summary>
        int[] sec2RandBetChips = new int[] { 4, 6, 8, 10 };

        public GameObject betSlotInfoLayer;

        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button betBtn;

        /// <summary>
        /// EnablePlayButton puts this sprite on a button when enabling it; disabling only turns
        /// interaction off and keeps whatever sprite is showing.
        /// </summary>
        public Sprite BtnEnabled;

        public WheelJJ wheel;
        public HighLightJJ highlight;

        Animator infoAnimator;

        public Text txtInPlay, winTxt, winNameTxt, txtTimer, txtMsg, txtRoomID;

        /// <summary>
        /// EnableBlocker and HighlightWonNumber test ButtonBlocker2 before using it, so those two
        /// tolerate it being unassigned.
        /// </summary>
        public Image ButtonBlocker, ButtonBlocker2;
        public Transform Result;
        public GameObject scoreCadAnim;

        /// <summary>
        /// History rows: UpdateGamePlayHistory uses the two children of child 0 for the card value
        /// and suit images, and child 1 with its first child for the bonus badge.
        /// </summary>
        public Transform[] gamePlayHis;

        /// <summary>
        /// Indexed by result digits: for a result such as "23", digit 2 selects CardValueI[2] and
        /// digit 3 selects CardSuiteI[3].
        /// </summary>
        public Sprite[] CardSuiteI, CardValueI;

        public Sprite normalSprite, betSprite, winSprite;

        public Image playWinWI;

        public Text Balance;

        public InstructionPanelJJ instructionPanel;

        public Transform chipHighlight;
        /// <summary>
        /// selectedChip[0] is the default chip: Init selects it and Reset restores curChip from it.
        /// </summary>
        public BetChipJJ[] selectedChip;
        public Button[] secLeftRandom;
        public Sprite randSpritesDisabled;

        /// <summary>
        /// Set true in Start and cleared by the first UpdateResetResponse.
        /// </summary>
        public bool FirstGame;

        /// <summary>
        /// Seat names per betting section, filled once in Start; GenRandomBet and ValidateRandBet
        /// copy a list before removing drawn seats, so these lists stay complete.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        public GameObject chipVPrefab;

        public Transform rowButtonPanel;

        public Transform columnButtonPanel;

        public Transform betButtonContainer;

        public GameObject winDialogPrefab;
        public GameObject winDialog
        {
            get;
            set;
        }

        /// <summary>
        /// HighlightWonNumber zeroes singleBetWinChips and totalBetWinChips, then sets the total
        /// from the round's win, which ShowWinDialog puts in the 2X dialog.
        /// </summary>
        public int singleBetWinChips
        {
            get;
            set;
        }
        public int doubleBetWinChips
        {
            get;
            set;
        }
        public int totalBetWinChips
        {
            get;
            set;
        }

        public GameObject windialog2X;

        /// <summary>
        /// Found by child name in Init: the outer wheel spinner takes the first result digit and
        /// the mid wheel spinner the second.
        /// </summary>
        [HideInInspector]
        public GameObject spinWheelCtrl0;
        [HideInInspector]
        public SpinWheelnew spinScriptCS0;
        [HideInInspector]
        public GameObject spinWheelCtrl1;
        [HideInInspector]
        public SpinWheelnew spinScriptCS1;

        public InfoPanel infoPanel;

        /// <summary>
        /// Returns null when Result is unassigned, since a missing Unity object tests false.
        /// </summary>
        public Transform GetResult()
        {
            Transform result = null;

            if (Result)
            {
                result = Result.transform;
            }

            return result;
        }

        public GameObject betChipPrefab;
        public Text currentDateT;
        public InputField ticketIDF;

        public Button claimBtn;
        public Toggle autoClaimToggle, printT;

        public Toggle autoClaimTog
        {
            get { return autoClaimToggle; }
        }

        /// <summary>
        /// Sends the typed ticket ID to UIManager for claiming; an empty field sends nothing.
        /// </summary>
        public void Claim()
        {
            string ticketText = ticketIDF.text;
            if (ticketText != string.Empty && ticketText != null)
            {
                UIManager.Instance.ClaimTicket(ticketText);
            }
        }
        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }

        /// <summary>
        /// Flips the shared print flag, mirrors the new value into the toggle, then asks UIManager
        /// to save it.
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

        public Text drawTimeText;
        public void UpdateDrawTime(string v)
        {
            drawTimeText.text = v;
        }

        public Text gameVersion;

        public Image timerImage;

        public GameObject balAnimPanel;

        /// <summary>
        /// Builds the seat lists before anything else uses them, hides the version label and marks
        /// the session's first game.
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

        void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        void Update()
        {
            // Rewritten every frame: the day-month-year date followed by a 12-hour clock with an
            // AM/PM marker, as in 03:07:09 PM.
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Prepares the table for a room. Every listener is removed before it is added, so calling
        /// Init again does not stack handlers. The four stake dictionaries are replaced with empty
        /// ones, and a value chip is instantiated under each child of the row, column and seat
        /// panels. The bet and clear methods index these dictionaries, so they depend on Init
        /// having run.
        /// </summary>
        public void Init(string rName)
        {

            autoClaimToggle.isOn = UIManager.Instance.autoClaim;
            autoClaimToggle.onValueChanged.RemoveAllListeners();
            autoClaimToggle.onValueChanged.AddListener(delegate (bool changed)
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
            printT.onValueChanged.AddListener(delegate (bool changed)
            {
                PrintToggle();
            });

            claimBtn.onClick.RemoveAllListeners();
            // Claim is added before the field reset, and UnityEvent listeners run in the order
            // they were added, so Claim reads the ticket text before the second listener empties
            // it.
            claimBtn.onClick.AddListener(delegate ()
            {
                Claim();
            });
            claimBtn.onClick.AddListener(delegate ()
            {
                ticketIDF.text = string.Empty;
            });

            // New dictionaries drop the stakes and rebet snapshot of any earlier room.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();

            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            infoPanel.EnablePanel(false);

            clearBtn.onClick.RemoveAllListeners();
            clearBtn.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayMusic(Music.UNDO);
                ClearBtnPressed();
            });

            rebetBtn.onClick.RemoveAllListeners();
            rebetBtn.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                RepeatBtnPressed();
            });

            doubleUpBtn.onClick.RemoveAllListeners();
            doubleUpBtn.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                DoubleBtnPressed();
            });

            infoBtn.onClick.RemoveAllListeners();
            infoBtn.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                InfoBtnPressed();
            });

            betBtn.onClick.RemoveAllListeners();
            betBtn.onClick.AddListener(delegate ()
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                BetBtnPressed();
            });

            // Clear, Double, Repeat and Bet start disabled; clrAction and the reset and bet-saved
            // handlers turn Repeat back on when a previous stake exists.
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.BET, false);

            ResetHighlight();

            highlight.EnablePanel(false);

            infoAnimator = infoBtn.GetComponent<Animator>();

            // The first chip is the default stake: it is marked selected, the highlight moves onto
            // it and curChip takes its value.
            selectedChip[0].selected = true;
            chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
            curChip = selectedChip[0].chips;
            // All random-bet buttons draw from section 4, whose list holds 12 seats, so the
            // largest button value of 10 still fits.
            initRandomBetUI(secLeftRandom, sec2RandBetChips, 4);

            // Both child names must exist under the wheel; otherwise Find returns null and the
            // chained call throws.
            spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
            spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
            spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
            spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));

            // One value chip per row group button, placed at the button's centre with a
            // transparent image and the label Play; for JJ2 and JJ3 the label is blanked and the
            // chip hidden.
            for (int c = 0; c < rowButtonPanel.childCount; c++)
            {

                GameObject g = Instantiate(chipVPrefab, rowButtonPanel.GetChild(c));
                g.transform.localPosition = new Vector3(0, 0);
                rowButtonPanel.GetChild(c).GetComponent<GroupButtonJJ>().valueChipG = g;
                // Only the alpha of 0 matters here: it makes the chip's own image transparent
                // while its text stays visible.
                g.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                g.transform.GetChild(0).GetComponent<Text>().text = "Play";
                g.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                switch (UIManager.Instance.gameType)
                {
                    case GameType.GameJJ2:
                    case GameType.GameJJ3:
                        g.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                        g.SetActive(false);
                        break;
                }
            }

            // Column group chips get the same treatment as rows, but sit offset by 17.5 and -7.5
            // from the button centre.
            for (int c = 0; c < columnButtonPanel.childCount; c++)
            {
                GameObject g = Instantiate(chipVPrefab, columnButtonPanel.GetChild(c));
                columnButtonPanel.GetChild(c).GetComponent<GroupButtonJJ>().valueChipG = g;
                g.transform.localPosition = new Vector3(17.5f, -7.5f, 0);
                g.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                g.transform.GetChild(0).GetComponent<Text>().text = "Play";
                g.transform.GetChild(0).GetComponent<Text>().color = Color.white;

                switch (UIManager.Instance.gameType)
                {
                    case GameType.GameJJ2:
                    case GameType.GameJJ3:
                        g.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                        g.SetActive(false);
                        break;
                }
            }

            // Seat buttons get a chip whose offset depends on the game type; for JJ3 it is hidden,
            // and RT1, Game52C, Game16C and unlisted types keep the prefab's position.
            for (int d = 0; d < betButtonContainer.childCount; d++)
            {
                GameObject g = Instantiate(chipVPrefab, betButtonContainer.GetChild(d));
                switch (UIManager.Instance.gameType)
                {
                    case GameType.RT1:
                        break;
                    case GameType.GameJJ2:
                        g.transform.localPosition = new Vector3(1.26f, -20);
                        break;
                    case GameType.GameJJ3:
                        g.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                        g.SetActive(false);
                        break;
                    case GameType.GameJJ1:
                        g.transform.localPosition = new Vector3(0, -20);
                        break;
                    case GameType.Game52C:
                        break;
                    case GameType.Game16C:
                        break;
                }
                betButtonContainer.GetChild(d).GetComponent<ButtonJJ>().valueChipG = g;
                g.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                g.transform.GetChild(0).GetComponent<Text>().text = "Play";
            }

            // SetParent keeps the world transform by default, so the scale is reset to 1
            // afterwards to undo any scaling inherited from the new parent.
            winDialog = Instantiate(winDialogPrefab);
            winDialog.GetComponent<WinDialogJJ>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1, 1, 1);

            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);

            scoreCadAnim.SetActive(false);
        }

        public void ResetHighlight()
        {
            highlight.Reset();
        }

        /// <summary>
        /// Shows the result card: a two-digit string such as "23" selects CardValueI[2] and
        /// CardSuiteI[3]; an empty string hides both images, which StartWheelRotation uses while
        /// the wheels spin.
        /// </summary>
        public void UpdateResult(string number)
        {
            if (number != string.Empty)
            {
                Result.GetChild(0).GetComponent<Image>().enabled = true;
                Result.GetChild(1).GetComponent<Image>().enabled = true;
                int v = int.Parse(number.Substring(0, 1));
                int s = int.Parse(number.Substring(1, 1));

                Result.GetChild(0).GetComponent<Image>().sprite = CardValueI[v];
                Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[s];
            }
            else
            {
                Result.GetChild(0).GetComponent<Image>().enabled = false;
                Result.GetChild(1).GetComponent<Image>().enabled = false;
            }
        }
        /// <summary>
        /// Copies the chip count into a local inside the loop so each listener captures its own
        /// value; capturing the for-loop index directly would give every listener its final value.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (int index = 0; index < randButtons.Length; index++)
            {
                int randomChip = secRandBetChips[index];
                randButtons[index].onClick.RemoveAllListeners();
                randButtons[index].onClick.AddListener(delegate ()
                {
                    RandBet(section, randomChip);
                });
            }
        }

        /// <summary>
        /// Both group helpers search the whole scene with FindObjectsOfType on every call, so they
        /// reach group buttons whether or not they are in the static grpButtons list.
        /// </summary>
        public void ClearGroupButtonValue()
        {
            GroupButtonJJ[] grpButtons = FindObjectsOfType<GroupButtonJJ>();
            foreach (GroupButtonJJ grp in grpButtons)
            {
                grp.clearV();
            }
        }
        public void UpdateTotalBalanceGroup()
        {
            GroupButtonJJ[] grpButtons = FindObjectsOfType<GroupButtonJJ>();
            foreach (GroupButtonJJ grp in grpButtons)
            {
                grp.UpdateTotalAmount();
            }
        }
        /// <summary>
        /// Only refreshes the label and UIManager's copy; callers set the balance property
        /// themselves before calling this.
        /// </summary>
        public void UpdateBalance(int data)
        {
            Balance.text = data + string.Empty;
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// Plays the button sound and asks GenRandomBet to place curChip on randomChip seats of the
        /// section; validation failures inside GenRandomBet are already reported through OnError.
        /// </summary>
        public void RandBet(int section, int randomChip)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            RandomBet randomBetResult = GenRandomBet(section, randomChip, OnError);
            bool showWarning = false;
            bool showTopUpWarning = false;
            switch (randomBetResult)
            {
                case RandomBet.FULL:
                    showWarning = true;
                    break;
                case RandomBet.PARTIAL:
                    showWarning = true;
                    showTopUpWarning = true;
                    break;
                case RandomBet.NONE:
                    showWarning = false;
                    break;
            }

            if (!showWarning || showTopUpWarning)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// MaxLimitReachedException shows the limit message; every other exception,
        /// NotEnoughCoinsException included, shows the not-enough-points status and alert.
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
        /// Puts the disabled sprite on all left random-bet buttons; interactable and listeners are
        /// left as they are.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int c = 0;
            foreach (Button randButton in secLeftRandom)
            {
                randButton.GetComponent<Image>().sprite = randSpritesDisabled;
                c++;
            }
        }

        /// <summary>
        /// Seat names double as GameObject names; Find returns null when no active object has that
        /// name.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Shows the round outcome after the wheel stops. For JJ1 and JJ3, the seat button named by
        /// the first two result characters, such as "25", plays its win animation and must exist. A
        /// positive totalWin starts the balance animation, the win status and sound, and four
        /// seconds later the win dialog. The method then re-enables the close-game and info buttons
        /// that DisableUI turned off.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int s, int d, int t)
        {
            singleBetWinChips = 0;
            totalBetWinChips = 0;

            string c1 = number.Substring(0, 1);
            string c2 = number.Substring(1, 1);

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ3:
                case GameType.GameJJ1:
                    GameObject b = GameObject.Find(c1 + c2);
                    b.GetComponent<ButtonJJ>().PlayAnimation();
                    break;
            }

            totalBetWinChips = totalWin;

            if (totalBetWinChips > 0)
            {
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);
                SwitchSpritePlayWin(true);
                AudioManager.Instance.PlayEffects(Effects.WIN_JJ);
                StartCoroutine(winHighLight(totalWin, number));
            }

            if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(false);
            }

            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            // Invoke calls by method name, so renaming DisableStartAnimPanel would silently stop
            // the panel from hiding after 1.25 seconds.
            Invoke("DisableStartAnimPanel", 1.25f);
        }

        void DisableStartAnimPanel()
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
            // Only a power spin value above 1 shows the 2X dialog with the stored win;
            // CloseWinDialog hides it seven seconds later.
            if (powerSpinValue > 1)
            {
                Windialog2X dialog2x = windialog2X.GetComponent<Windialog2X>();
                dialog2x.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                dialog2x.EnableDialog(true);
                Invoke("CloseWinDialog", 7f);
            }
        }

        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
        }

        /// <summary>
        /// Reads and writes GameController's balance, so this class and GameController share one
        /// value.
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

        public int gameTime
        {
            get;
            set;
        }

        /// <summary>
        /// Chip value of the selected stake; the placement methods add curChip per seat.
        /// </summary>
        [HideInInspector]
        public int curChip
        {
            get;
            set;
        }

        /// <summary>
        /// Selects which block of 100 three-digit seats section 3 random bets use: tab 2 covers
        /// "200" to "299".
        /// </summary>
        public int tripleBetTabIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Stakes for this round keyed by seat name, for example "23" mapped to 50; Clear and the
        /// countdown empty it.
        /// </summary>
        public Dictionary<string, int> seatBetDict
        {
            get;
            set;
        }

        /// <summary>
        /// Stakes placed through group buttons, keyed by the seat passed to SendGroupBetRequest;
        /// SendAllBetRequest expands each key into that group's connected seats.
        /// </summary>
        public Dictionary<string, int> groupBetDict
        {
            get;
            set;
        }

        /// <summary>
        /// Snapshots of the last sent or reset board; SendRebetRequest replays them and
        /// ValidateRebet checks their total.
        /// </summary>
        public Dictionary<string, int> previousBet
        {
            get;
            set;
        }

        public Dictionary<string, int> previousGroupBet
        {
            get;
            set;
        }

        /// <summary>
        /// Chips on the board this round; placements subtract from balance and add here, and clears
        /// move them back.
        /// </summary>
        public int inPlay
        {
            get;
            set;
        }

        public bool powerSpinMode
        {
            get;
            set;
        }

        /// <summary>
        /// Values above 1 set powerSpinMode in UpdateLuckyResponse and make ShowWinDialog show the
        /// 2X dialog; UpdateInitResponse stores 1 when the mode is off.
        /// </summary>
        public int powerSpinValue
        {
            get;
            set;
        }

        string rules;

        /// <summary>
        /// Per-seat limits by seat length of 1, 2 or 3 characters, used by SendRandomBetRequest and
        /// by ValidateSingleBet for game types without a fixed limit.
        /// </summary>
        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;

        /// <summary>
        /// Gate for the placement and clear requests: true while bets are open, false from five
        /// seconds left until a reset or init reopens betting.
        /// </summary>
        bool playstatus = false;
        bool gameStarted;

        /// <summary>
        /// Handles to the running coroutines, so they can be stopped before a new one starts.
        /// </summary>
        IEnumerator countdownTimerCo;
        IEnumerator waitForGame;

        /// <summary>
        /// Enabling also swaps in BtnEnabled, except for Info, whose sprite this method does not
        /// touch.
        /// </summary>
        public void EnablePlayButton(ButtonType bttonType, bool enable)
        {
            switch (bttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                    {
                        clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                    {
                        doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                    {
                        rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    if (enable)
                    {
                        betBtn.GetComponent<Image>().sprite = BtnEnabled;
                    }
                    betBtn.interactable = enable;
                    break;
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Turns remaining seconds into a fill amount over a 90-second round: with 30 seconds left
        /// the bar is (90 - 30) / 90, about 0.67 full, so it fills as time runs out.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            float time_ = 90.0f - time;
            timerImage.fillAmount = time_ / 90f;
        }

        public void EnableScoreAnim()
        {
        }

        /// <summary>
        /// Draws one history row from a two-character result; other lengths change nothing. A bonus
        /// of 0 or 1 hides the badge, and a larger bonus shows powerValSprite[bonus - 1], so bonus
        /// 3 shows index 2.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            if (data.Length == 2)
            {
                int v = int.Parse(data.Substring(0, 1));
                int s = int.Parse(data.Substring(1, 1));
                // An empty gamePlayHis array skips the row update; otherwise index must be below
                // its length.
                if (gamePlayHis.Length > 0)
                {
                    gamePlayHis[index].GetChild(0).GetChild(0).GetComponent<Image>().sprite = CardValueI[v];
                    gamePlayHis[index].GetChild(0).GetChild(1).GetComponent<Image>().sprite = CardSuiteI[s];
                    if (bonus != 1 && bonus != 0)
                    {
                        gamePlayHis[index].GetChild(1).GetChild(0).gameObject.SetActive(true);
                        gamePlayHis[index].GetChild(1).gameObject.SetActive(true);
                        gamePlayHis[index].GetChild(1).GetChild(0).GetComponent<Image>().sprite = wheel.GetComponent<WheelJJ>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                    }
                    else
                    {
                        gamePlayHis[index].GetChild(1).GetChild(0).gameObject.SetActive(false);
                        gamePlayHis[index].GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
        }

        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips + "";
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }

        /// <summary>
        /// Empties both stake dictionaries before clrAction, so clrAction finds no stake and
        /// disables Clear and Double.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            clrAction();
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

        public void BetBtnPressed()
        {
            // The ticket is sent first; then, while betting is open, the board is cleared with
            // betClr true, which zeroes inPlay without returning it to the balance because those
            // chips went into the ticket.
            SendAllBetRequest();
            SendClearRequest(true);
        }

        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        public void ClearHistory()
        {
            for (int i = 0; i < 10; i++)
            {
                UpdateGamePlayHistory(i, string.Empty, 1);
            }
            spinHistoryDict.Clear();
        }

        public void ClearGame()
        {
            // Clears history, then stakes, then the selected chip.
            ClearHistory();
            Clear();
            Reset();
        }

        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            // Clearing gameStarted ends the StartCountdown loop at its next check.
            gameStarted = false;
        }

        public void CancelTweens()
        {
            wheel.CancelTweens();
        }

        /// <summary>
        /// These wrappers pass their arguments to the wheel in reversed order, value first and mode
        /// second.
        /// </summary>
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

        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }

        /// <summary>
        /// Shows the instruction panel and hides it three seconds later through Invoke by name.
        /// </summary>
        public void ShowInstructionpanel()
        {
            instructionPanel.EnablePanel(true);
            Invoke("hideInstruction", 3f);
        }

        void hideInstruction()
        {
            instructionPanel.EnablePanel(false);
        }

        /// <summary>
        /// Inserts "JJ" at the midpoint: "12345" splits at 2 into "12JJ345", "1234" becomes
        /// "12JJ34", and a one-character ID such as "7" becomes "7JJ".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int mid = roomid.Length / 2;
                string top = roomid.Substring(0, mid);
                string bot = roomid.Substring(mid, roomid.Length - mid);

                roomid = top + "JJ" + bot;
            }
            else
            {
                roomid = roomid + "JJ";
            }

            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Formats the seconds with two digits, so 7 shows as "07"; hide skips all updates. Five
        /// seconds or fewer turn the digits red and everything else green.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                txtTimer.text = sec.ToString("D2");
                UpdateTimerBar(sec);

                if (sec <= 15 && sec > 5)
                {
                    txtTimer.color = Color.green;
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

        /// <summary>
        /// True opens betting with the place-chips message and sound and removes both blockers;
        /// false shows no-more-play and puts both blockers over the buttons.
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
        /// ButtonBlocker is required, while ButtonBlocker2 is touched only when assigned.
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
        /// Restores the default chip when the chip array exists.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }

        /// <summary>
        /// Section 1 seats are the single digits "0" to "9".
        /// </summary>
        void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i + "");
            }
        }

        /// <summary>
        /// Section 2 has 100 two-digit seats, "00" to "99".
        /// </summary>
        void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Section 3 has 1000 three-digit seats; random bets take the 100-seat slice starting at
        /// tripleBetTabIndex * 100.
        /// </summary>
        void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }

        }

        /// <summary>
        /// Section 4 holds 12 seats: "00"-"03", "10"-"13" and "20"-"23".
        /// </summary>
        void InitSec4BetSlots()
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
        /// Section 5 adds "30"-"33" to the section 4 pattern, 16 seats in all.
        /// </summary>
        void InitSec5BetSlots()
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
        /// Section 6 holds 52 entries made by prefixing 0 to 3 to the numbers 0 to 12, so prefix 2
        /// gives "20" to "29" followed by "210", "211" and "212".
        /// </summary>
        void InitSec6BetSlots()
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
    }
}
