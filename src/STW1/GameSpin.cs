/*
 * Runs one wheel-spin betting table in Unity. It builds the single-digit bet grid and keeps the
 * player's bets in local dictionaries. As the player bets, doubles, repeats, clears or places
 * random and odd/even bets, it moves chips between the shared balance and the in-play total.
 * GameCentre callbacks supply round time, balance, spin history and ticket results. A
 * once-a-second countdown closes betting at five seconds left, and a stop-betting callback sends
 * seatBetDict in one "bet" request. After a lucky number arrives, a coroutine waits for the timer
 * to reach zero, then timed coroutines stage the spin, highlight and win display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using GameUtils;
using LitJson;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace STW1
{
    /// <summary>
    /// Implements GameCentre, so the shared network and UI layer can push responses in through the
    /// Update...Response methods. The balance property forwards to GameController.Instance.balance,
    /// so this class has no private balance of its own. All per-round bet state lives in
    /// seatBetDict, groupBetDict and inPlay.
    /// </summary>
    public class GameSpin : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Cloned ten times by InitSingleBetContainer. Child 0 carries the coloured Image, and
        /// child 0 of that carries the number Text, so the prefab must keep that hierarchy.
        /// </summary>
        public GameObject singleBetSlotPrefab;
        /// <summary>
        /// Parent that Init moves the win dialog under, so the dialog draws inside this layer.
        /// </summary>
        public GameObject betSlotInfoLayer;
        /// <summary>
        /// Holds the generated digit slots. HighlightWonNumber finds a slot here by its digit name,
        /// so the slots must keep the names "0" to "9".
        /// </summary>
        public GameObject singleBetContainer;

        /// <summary>
        /// Handlers are attached in Init. Clear, rebet and double start non-interactable, and all
        /// six are later switched through EnablePlayButton.
        /// </summary>
        public Button clearBtn, rebetBtn, infoBtn, doubleUpBtn, oddsBtn, evensBtn;
        /// <summary>
        /// Each sprite is put on its button only when EnablePlayButton enables it. Disabling a
        /// button leaves whatever sprite it already shows.
        /// </summary>
        public Sprite clearBtnEnabled, rebetBtnEnabled, doubleUpBtnEnabled, oddsBtnEnabled, evensBtnEnabled;
        public WheelSTW wheel;

        public Text winTxt;
        public HighlightSTW highlight;
        public Text txtInPlay, txtTimer, txtMsg, txtRoomID;
        public InstructionPanel instructionPanel;
        /// <summary>
        /// Input-blocking overlays raised while betting is closed, by UpdateMsg and EnableBlocker.
        /// EnableBlocker checks ButtonBlocker2 for existence before touching it.
        /// </summary>
        public Image ButtonBlocker, ButtonBlocker2;

        /// <summary>
        /// Shows the lucky number. ShowResultTxt hides it at spin start, and Res scales it back in
        /// eight seconds later.
        /// </summary>
        public Text Result;

        /// <summary>
        /// Slot colours for the digit grid. The colour follows whichever of the colour tables below
        /// lists the digit.
        /// </summary>
        public Sprite redSprite;
        public Sprite whiteSprite;
        public Sprite yellowSprite;
        public Sprite blackSprite;
        /// <summary>
        /// Matching colours for the history tiles, picked by UpdateGamePlayHistory.
        /// </summary>
        public Sprite redHisSprite;
        public Sprite whiteHisSprite;
        public Sprite yellowHisSprite;
        public Sprite blackHisSprite;

        /// <summary>
        /// History tiles indexed by position in spinHistoryDict. Child 0 holds the digit text and
        /// child 1 the bonus badge. ClearHistory writes indices 0 to 9.
        /// </summary>
        public GameObject[] gamePlayHis;

        /// <summary>
        /// Filled in Init from each selectedChip's Image, so it has one sprite per chip button in
        /// the same order.
        /// </summary>
        public Sprite[] chipSprite { get; set; }

        /// <summary>
        /// Chip buttons. Init selects index 0, and both Init and Reset take curChip from its chips
        /// value, so the array must not be empty.
        /// </summary>
        public BetChipSTW[] selectedChip;
        public GameObject chipHighLight;

        public Sprite randSpritesDisabled;
        /// <summary>
        /// Random-bet buttons. initRandomBetUI pairs button i with sec2RandBetChips[i], so this
        /// array can hold at most four buttons before that lookup runs past its end.
        /// </summary>
        public Button[] secLeftRandom;

        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;

        /// <summary>
        /// Digit-to-colour tables shared by the grid and the history tiles. "0" is only in
        /// blackButtons. InitSingleBetContainer never reads blackButtons and paints slot 0 black
        /// directly.
        /// </summary>
        public string[] redButtons = { "2", "4", "5" };
        public string[] whiteButtons = { "1", "3", "9" };
        public string[] yellowButtons = { "6", "7", "8" };
        public string[] blackButtons = { "0" };
        public InfoPanel infoPanel;
        public GameObject winDialogPrefab;
        public Text balanceTxt;
        public Image loadingBar;
        public Text currentDateT;
        public Text gameVersion;
        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle, printT;
        public Text drawTimeText;
        public GameObject balAnimPanel;

        /// <summary>
        /// playstatus gates every bet-changing Send method: while it is false they return without
        /// touching balance or seats. gameStarted keeps StartCountdown looping and is cleared by
        /// StopGame or by the timer reaching zero.
        /// </summary>
        private bool playstatus, gameStarted;
        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();
        private string rules;
        /// <summary>
        /// Number of distinct slots each random-bet button picks, paired by index with
        /// secLeftRandom: 2, 4, 6 or 8 digits.
        /// </summary>
        private int[] sec2RandBetChips = new int[] { 2, 4, 6, 8 };
        /// <summary>
        /// Per-seat caps taken from UpdateInitResponse. For this table's game types, validation and
        /// doubling choose a cap by seat string length: 1, 2 or 3 characters.
        /// </summary>
        public int singleBetLimit, doubleBetLimit, tripleBetLimit;
        /// <summary>
        /// Points at the assigned winDialogPrefab object itself, not at a clone, so OnDestroy
        /// destroys that scene object.
        /// </summary>
        public GameObject winDialog { get; set; }
        /// <summary>
        /// Handles kept so a running countdown or result wait can be stopped before a replacement
        /// starts.
        /// </summary>
        private IEnumerator countdownTimerCo;
        private IEnumerator waitForGame;

        /// <summary>
        /// Latest spin history keyed by list position, 0 for the first entry. The keys double as
        /// gamePlayHis tile indices.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        /// <summary>
        /// Bet spaces for random bets, one list per section, filled once in Start by the InitSec
        /// methods.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Bet buttons walked by clrAction. The list is static, so every GameSpin instance shares
        /// it for as long as the app domain lives.
        /// </summary>
        public static List<ButtonSTW> clearbtnSTW = new List<ButtonSTW>();

        /// <summary>
        /// Unity's bool conversion of a UnityEngine.Object is false when it is unassigned or
        /// destroyed, so null is returned in both cases.
        /// </summary>
        public Transform GetResult()
        {
            var trans = (Transform)null;
            if (Result)
            {
                trans = Result.transform;
            }
            return trans;
        }

        /// <summary>
        /// Set from the single-bet win in HighlightWonNumber. It feeds the win dialog text and the
        /// 900-chip coin effect in Highlight.
        /// </summary>
        public int singleBetWinChips { get; set; }

        public Toggle autoClaimTog { get { return autoClaimToggle; } }

        /// <summary>
        /// An empty or null ticket field sends nothing. The claim button's second listener empties
        /// the field right after this runs.
        /// </summary>
        public void Claim()
        {
            var tID = ticketIDF.text;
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
        /// Flips UIManager's print flag and forces the toggle to match it, so the stored flag, not
        /// the toggle's own value, decides the new state. The new flag is then saved.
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

        private void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// Builds the six bet-space tables before any random bet can read them, then hides the
        /// version label and instruction panel. Start runs once per instance, so the tables never
        /// receive duplicate entries.
        /// </summary>
        private void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();

            gameVersion.gameObject.SetActive(false);
            UpdateGameVersion();

            instructionPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Refreshes the clock label every frame as day-month-year followed by a 12-hour time with
        /// AM/PM.
        /// </summary>
        private void Update()
        {
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Prepares the table for play. It syncs the toggles with UIManager, wires claim and the
        /// action buttons, and creates empty bet dictionaries. It also rebuilds the digit grid,
        /// selects the first chip and locates the wheel script. The dictionaries must exist before
        /// any Send or Validate method runs, or their lookups fail on null.
        /// </summary>
        public void Init(string rName)
        {
            autoClaimToggle.isOn = UIManager.Instance.autoClaim;
            // Old listeners on the auto-claim toggle and the claim button are removed first. The
            // print toggle and the action buttons below only have listeners added.
            autoClaimToggle.onValueChanged.RemoveAllListeners();
            autoClaimToggle.onValueChanged.AddListener((changed) => { AutoClaimToggle(); });

            // The toggle is set to the saved flag before PrintToggle is attached, so this
            // assignment cannot call it.
            if (UIManager.Instance.printTicket)
            {
                printT.isOn = true;
            }
            else
            {
                printT.isOn = false;
            }
            printT.onValueChanged.AddListener((changed) => { PrintToggle(); });

            claimBtn.onClick.RemoveAllListeners();
            // The two listeners run in the order added: Claim reads the field first, then the
            // second listener empties it.
            claimBtn.onClick.AddListener(() =>
            {
                Claim();
            });
            claimBtn.onClick.AddListener(() =>
            {
                ticketIDF.text = string.Empty;
            });

            // New dictionaries on every Init, so any bets and the remembered previous round are
            // dropped.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();

            DisableStartAnimPanel();
            InitSingleBetContainer();
            infoPanel.EnablePanel(false);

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
            oddsBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                OddsPressed();
            });
            evensBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                EvensPressed();
            });

            // Nothing is on the table yet, so there is nothing to clear, repeat or double.
            clearBtn.interactable = false;
            rebetBtn.interactable = false;
            doubleUpBtn.interactable = false;

            ResetHighlight();
            highlight.EnablePanel(false);
            selectedChip[0].selected = true;

            // Section 1 is the single-digit bet space, so these buttons place bets on 2, 4, 6 or 8
            // distinct digits.
            initRandomBetUI(secLeftRandom, sec2RandBetChips, 1);

            chipSprite = new Sprite[selectedChip.Length];
            for (int i = 0; i < selectedChip.Length; i++)
                chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;

            curChip = selectedChip[0].chips;

            // The inner wheel must be a direct child named innerWheel. If it is missing, Find
            // returns null and reading gameObject throws.
            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

            // The assigned dialog object is reused, not cloned. It is hidden and re-parented under
            // the info layer.
            winDialog = winDialogPrefab;
            winDialog.GetComponent<WindialogSTW>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
        }

        public void ResetHighlight()
        {
            highlight.Reset();
        }

        /// <summary>
        /// The bar fills as the countdown runs down over a 60-second round. UpdateTimer passes the
        /// seconds remaining, so 15 left gives (60 - 15) / 60 = 0.75 and 60 left gives 0.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            var togo = 60f - time;
            loadingBar.fillAmount = (togo / 60f);
        }

        /// <summary>
        /// Only redraws the label and informs UIManager. The balance property is not changed here.
        /// </summary>
        public void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// randomChip and randButton are copied into locals inside the loop. Each lambda then
        /// captures its own pair instead of the shared loop counter.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {
            for (var i = 0; i < randButtons.Length; ++i)
            {
                var randomChip = secRandBetChips[i];
                var randButton = randButtons[i];

                randButtons[i].onClick.AddListener(() =>
                {
                    RandBet(section, randomChip, randButton);
                });
            }
        }

        /// <summary>
        /// Turns GenRandomBet's result into a warning. NONE means no bet fitted, and PARTIAL means
        /// fewer slots than requested fitted the budget; both show the not-enough-points alert.
        /// FULL shows nothing. When ValidateRandBet throws, reqChips and budget both stay 0, so the
        /// result is FULL and only OnError's alert appears.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            Debug.Log("section: " + section + ", chip: " + randomChip);
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            var betStatus = GenRandomBet(section, randomChip, OnError);
            var reqChipsGreaterThanBalance = false;
            var betArrayNotEmpty = false;
            switch (betStatus)
            {
                case RandomBet.FULL:
                    betArrayNotEmpty = true;
                    break;
                case RandomBet.PARTIAL:
                    betArrayNotEmpty = true;
                    reqChipsGreaterThanBalance = true;
                    break;
                case RandomBet.NONE:
                    betArrayNotEmpty = false;
                    break;
            }
            //Not enough flag set after creating random bet array partially or fully
            if (!betArrayNotEmpty || reqChipsGreaterThanBalance)
            {
                Debug.Log("show warning " + betStatus);
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        public void Quit()
        {
        }

        /// <summary>
        /// MaxLimitReachedException gets the limit message. Every other exception, such as
        /// NotEnoughCoinsException or a failed lookup, gets the not-enough-points message and
        /// alert.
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
        /// Puts randSpritesDisabled back on every random-bet button. clrAction calls this whenever
        /// bets are cleared.
        /// </summary>
        public void OnClearLeftRandom()
        {
            var count = 0;
            foreach (var btn in secLeftRandom)
            {
                btn.GetComponent<Image>().sprite = randSpritesDisabled;
                count++;
            }
        }

        /// <summary>
        /// Rebuilds the digit grid as slots 1 to 9 in order, followed by 0. Destroy is deferred to
        /// the end of the frame, so the old children still exist while the new ones are added.
        /// </summary>
        public void InitSingleBetContainer()
        {
            foreach (Transform child in singleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }

            string s = string.Empty;
            for (int i = 1; i < 10; i++)
            {
                if (i % 2 == 0)
                    s = s == string.Empty ? "red" : string.Empty;

                GameObject go = Instantiate(singleBetSlotPrefab);
                GridLayoutGroup gridLayOutGroup = singleBetContainer.GetComponent<GridLayoutGroup>();

                go.transform.SetParent(singleBetContainer.transform);
                go.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // A slot's colour is set by whichever list contains its digit, checked red, then
                // yellow, then white. A digit in several lists ends up white, and one in none
                // keeps the prefab's sprite.
                foreach (string button in redButtons)
                {
                    if (button == i.ToString())
                    {
                        go.transform.GetChild(0).GetComponent<Image>().sprite = redSprite;
                    }
                }
                foreach (string button in yellowButtons)
                {
                    if (button == i.ToString())
                    {
                        go.transform.GetChild(0).GetComponent<Image>().sprite = yellowSprite;
                    }
                }
                foreach (string button in whiteButtons)
                {
                    if (button == i.ToString())
                    {
                        go.transform.GetChild(0).GetComponent<Image>().sprite = whiteSprite;
                    }
                }

                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = i.ToString(); ;
                // The slot is named after its digit so HighlightWonNumber and GetSeatBySeatNo can
                // find it by name.
                go.name = i.ToString();
            }

            // Slot 0 is added last with the black sprite, which places it after 9 in the grid
            // layout.
            GameObject singlego = Instantiate(singleBetSlotPrefab);
            GridLayoutGroup singlegridLayOutGroup = singleBetContainer.GetComponent<GridLayoutGroup>();
            singlego.transform.SetParent(singleBetContainer.transform);
            singlego.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1.0f, 1.0f);
            singlego.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = 0.ToString();
            singlego.transform.GetChild(0).GetComponent<Image>().sprite = blackSprite;
            singlego.name = 0.ToString();
        }

        /// <summary>
        /// Searches the whole scene by name, so the first active object called, for example, "5" is
        /// returned, whichever container it sits in.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// number comes from Highlight as three copies of the lucky digit, e.g. 7 becomes "777".
        /// Substring(2, 1) therefore yields the digit, and its slot is looked up by that name. A
        /// string shorter than three characters makes Substring throw.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin,int singleWin,int doubleWin,int tripleWin)
        {
            singleBetWinChips = 0;

            var outerWheelNumber = number;
            var midWheelNumber = number.Substring(1, 2);
            var innerWheelNumber = number.Substring(2, 1);

            // Find returns null when no slot has that name, and reading gameObject then throws.
            var singleT = singleBetContainer.transform.Find(innerWheelNumber).gameObject;

            var gameController = Galnevio.GameController.Instance;

            singleBetWinChips = singleWin;

            // Win effects run only for a positive total win. The win dialog itself also needs a
            // multiplier above 1, which winHighLight checks.
            if (totalWin > 0)
            {
                ShowStartAnimPanel();
                UpdateStatusMsg(Constants.YOU_WIN);
                StartCoroutine(winHighLight(1, singleBetWinChips));
            }

            // Whether or not anything was won, the second blocker is lifted and the close and info
            // buttons come back.
            ButtonBlocker2.gameObject.SetActive(false);

            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Plays the balance animation, then hides the panel after 1.25 seconds. Invoke looks up
        /// DisableStartAnimPanel by name, so renaming it breaks the call.
        /// </summary>
        private void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel", 1.25f);
        }

        private void DisableStartAnimPanel()
        {
            balAnimPanel.SetActive(false);
        }

        /// <summary>
        /// Plays the win sound three seconds after the highlight starts. The dialog opens only when
        /// powerSpinValue is above 1.
        /// </summary>
        IEnumerator winHighLight(int seat, int bet)
        {
            yield return new WaitForSeconds(3f);
            AudioManager.Instance.PlayEffects(Effects.WIN);
            if (powerSpinValue > 1)
            {
                ShowWinDialog();
            }
        }

        /// <summary>
        /// Sets the dialog inactive, fills it with singleBetWinChips and the multiplier, and
        /// re-enables it through WindialogSTW. It then plays the open animation and schedules
        /// CloseWinDialog by name 5.5 seconds later.
        /// </summary>
        public void ShowWinDialog()
        {
            winDialog.SetActive(false);
            var winDialog1 = winDialog.GetComponent<WindialogSTW>();
            winDialog1.SetWinData(singleBetWinChips.ToString(), powerSpinValue);
            winDialog1.EnableDialog(true);
            winDialog.GetComponent<Animator>().Play("WindialogOpen");

            Invoke("CloseWinDialog", 5.5f);
        }

        private IEnumerator test(GameObject panelTab, string number, bool tripleBetWon)
        {
            yield return new WaitForSeconds(0.5f);
            var outerBetSeat = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
            var gameController = Galnevio.GameController.Instance;

        }

        /// <summary>
        /// Also called by UpdateResetResponse, so a dialog still open from the previous round is
        /// closed when the next round begins.
        /// </summary>
        public void CloseWinDialog()
        {
            winDialog.GetComponent<Animator>().Play("WindialogClose");
        }

        /// <summary>
        /// The enabled sprite is applied only when enabling. ButtonType values without a case here,
        /// such as REMOVE, change nothing.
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
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                        rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.ODDS:
                    if (enable)
                        oddsBtn.GetComponent<Image>().sprite = oddsBtnEnabled;
                    oddsBtn.interactable = enable;
                    break;
                case ButtonType.EVENS:
                    if (enable)
                        evensBtn.GetComponent<Image>().sprite = evensBtnEnabled;
                    evensBtn.interactable = enable;
                    break;
            }
        }

        public void EnableWinLabel(bool enable)
        {
            winTxt.gameObject.SetActive(enable);
        }

        /// <summary>
        /// Updates one history tile. It writes the text, colours the tile by whichever table holds
        /// the string, and shows the bonus badge only when bonus is above 1. An empty string
        /// matches no table, so a cleared tile keeps its last colour. index must be within
        /// gamePlayHis.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                int number = 0;
                int.TryParse(data, out number);
                foreach (var button in redButtons)
                {
                    if (button == data)
                    {
                        gamePlayHis[index].GetComponent<Image>().sprite = redHisSprite;
                    }
                }
                foreach (var button in blackButtons)
                {
                    if (button == data)
                    {
                        gamePlayHis[index].GetComponent<Image>().sprite = blackHisSprite;
                    }
                }
                foreach (var button in yellowButtons)
                {
                    if (button == data)
                    {
                        gamePlayHis[index].GetComponent<Image>().sprite = yellowHisSprite;
                    }
                }
                foreach (var button in whiteButtons)
                {
                    if (button == data)
                    {
                        gamePlayHis[index].GetComponent<Image>().sprite = whiteHisSprite;
                    }
                }
                var gameController = Galnevio.GameController.Instance;
                // The badge sprite index is bonus - 1, so bonus 2 uses powerValSprite[1]. The
                // wheel's sprite array needs at least bonus entries.
                if (bonus > 1)
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.GetComponent<WheelSTW>().powerValSprite[bonus == 0 ? 0 : bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Only rewrites the text of the tile at index; no sprite is changed.
        /// </summary>
        public void UpdatePowerImage(int index, string data)
        {
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                int number = 0;
                int.TryParse(data, out number);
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
        /// SendClearRequest refunds only while betting is open. Repeat is offered whenever a
        /// previous round's bets are remembered.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest();
            if (previousBet.Count > 0)
                EnablePlayButton(ButtonType.REPEAT, true);
        }

        /// <summary>
        /// Repeat is disabled before the request, so it can be used once until a clear or reset
        /// enables it again.
        /// </summary>
        public void RepeatBtnPressed()
        {
            EnablePlayButton(ButtonType.REPEAT, false);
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
        /// Any name other than "E" selects the odd digits, so this bets curChip on 1, 3, 5, 7 and
        /// 9.
        /// </summary>
        public void OddsPressed()
        {
             SendBetArrayRequest(1, true, 1, "O", OnError);
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        /// <summary>
        /// "E" selects the even digits 0, 2, 4, 6 and 8.
        /// </summary>
        public void EvensPressed()
        {
            SendBetArrayRequest(1, true, 1, "E", OnError);
            EnablePlayButton(ButtonType.REPEAT, false);
        }

        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
        }

        public void UpdateResult(string data)
        {
            Result.text = data;
        }

        public void CancelTweens()
        {
            wheel.GetComponent<WheelSTW>().CancelTweens();
        }

        /// <summary>
        /// The wheel methods take the value before the mode, so these wrappers swap the argument
        /// order when forwarding.
        /// </summary>
        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ShowPowerModeAfterSpin(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ShowPowerModeOnReset(powerSpinValue, powerSpinMode);
        }

        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ShowPowerModeBeforeSpin(powerSpinValue, powerSpinMode);
        }

        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
        {
            wheel.GetComponent<WheelSTW>().ScalePowerModeOnSpin(powerSpinValue, powerSpinMode);
        }

        /// <summary>
        /// Shows the instructions for three seconds. hideInstruction is called by name through
        /// Invoke, so renaming it stops the panel from hiding.
        /// </summary>
        public void ShowInstructionpanel()
        {
            instructionPanel.gameObject.SetActive(true);
            Invoke("hideInstruction", 3f);
        }
        private void hideInstruction()
        {
            instructionPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// The dialog is the assigned object itself, so it is destroyed along with this component.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(winDialog);
        }

        /// <summary>
        /// Inserts "SW" at the middle of the id, with the extra character of an odd length going
        /// after it. Example: "12345" has half 2 and becomes "12SW345". A one-character or empty id
        /// just gets "SW" appended. LoadData formats game ids the same way.
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if(roomid.Length >= 2)
            {
                int length = roomid.Length/2;
                string start = roomid.Substring(0,length);
                string end = roomid.Substring(length, roomid.Length-length);
                roomid = start + "SW" + end;
            }
            else
            {
                roomid = roomid + "SW";
            }
            
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Shows the seconds remaining as at least two digits, e.g. 7 as "07" and 125 as "125", and
        /// updates the bar. hide true skips both.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                var iMinute = Mathf.Floor(sec / 60).ToString("00");
                var iSeconds = Mathf.Floor(sec % 60).ToString("00");
                txtTimer.text = sec.ToString("D2");
                UpdateTimerBar(sec);
            }
        }

        /// <summary>
        /// true opens betting: message, place-bets sound and both blockers lowered. false shows the
        /// no-more-play message and raises both blockers.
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
        /// Reads and writes go straight to GameController.Instance.balance. Every += and -= on
        /// balance in this class therefore changes the shared value immediately.
        /// </summary>
        public int balance
        {
            get { return Galnevio.GameController.Instance.balance; }
            set
            {
                Galnevio.GameController.Instance.balance = value;
            }
        }

        /// <summary>
        /// Seconds left in the round. Init and reset responses set it, and the countdown lowers it
        /// only through UpdateGameTimer.
        /// </summary>
        public int gameTime { get; set; }
        /// <summary>
        /// Chip value used by every single, odd/even, random, double and repeat bet path.
        /// </summary>
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Chooses which hundred of section3Slots a section-3 random bet uses: 2 gives "200" to
        /// "299". Values outside 0 to 9 index past the thousand entries.
        /// </summary>
        public int tripleBetTabIndex { get; set; }

        /// <summary>
        /// Seat string to chips on that seat this round. It is the source for SendAllBetRequest,
        /// double, repeat and clear.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// Group key to chips, kept apart from seat bets. It is included in doubling and in the
        /// repeat budget.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Copy of seatBetDict taken by SendAllBetRequest. SendRebetRequest replays it.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// Chips taken from balance during this round. Bet paths move equal and opposite amounts
        /// between this and balance.
        /// </summary>
        public int inPlay { get; set; }
        public bool powerSpinMode { get; set; }
        /// <summary>
        /// Win multiplier. Values above 1 turn on power mode, the win dialog and the history badge.
        /// </summary>
        public int powerSpinValue { get; set; }

        #region GameCentreFunctions
        /// <summary>
        /// Applies the init response. gameTime is reduced by the whole seconds between
        /// GameController's request and response timestamps, e.g. 40 with a 2.6-second gap becomes
        /// 38 because the cast truncates. History is loaded and the wheel snaps to the first
        /// entry's lucky number. Betting is closed when 5 or fewer seconds remain, and a countdown
        /// starts.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            Galnevio.GameController.Instance.responceTime = DateTime.Now;
            TimeSpan span = Galnevio.GameController.Instance.responceTime.Subtract(Galnevio.GameController.Instance.requesTime);

            // Only a positive time is adjusted, so a round reported at 0 stays 0.
            if (gameTime > 0)
            {
                gameTime = gameTime - (int)span.TotalSeconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");

            string luckyNumber = string.Empty;
            var i = 0;
            // Both game types do the same. The first history entry's lucky number sets the wheel
            // instantly with no spin, and Convert.ToInt32 throws on a non-numeric value.
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameS2W:
                    spinHistoryDict.Clear();
                    i = 0;
                    foreach (var pair in spinHistory)
                    {
                        spinHistoryDict.Add(i, pair);
                        if (i == 0)
                        {
                            luckyNumber = pair.luckyNo;
                            int value = Convert.ToInt32(luckyNumber);
                            spinScriptCS3.temp = value;
                            spinScriptCS3.startRotationImmediate(luckyNumber, 3);
                        }
                        i++;
                    }
                    ShowSpinHistory();
                    break;
                case GameType.GameS2W2:
                    spinHistoryDict.Clear();
                    i = 0;
                    foreach (var pair in spinHistory)
                    {
                        spinHistoryDict.Add(i, pair);
                        if (i == 0)
                        {
                            luckyNumber = pair.luckyNo;
                            var value = Convert.ToInt32(luckyNumber);
                            spinScriptCS3.temp = value;
                            spinScriptCS3.startRotationImmediate(luckyNumber, 3);
                        }
                        i++;
                    }
                    ShowSpinHistory();
                    break;
            }


            // At 5 seconds or less it is too late to bet, so the UI is disabled with the
            // no-more-play message.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI(true);
            }
            else
            {
                playstatus = true;
            }
            UpdateBalance(balance);
            UpdateRoomID(roomID);
            UpdateTimer(gameTime, false);
            UpdatePlayForChips(inplay);
            UpdateMsg(playstatus);
            UpdateDrawTime(nextSpin);

            this.rules = rules;

            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;

            this.powerSpinMode = powerSpinMode;
            // Without power mode the multiplier is forced to 1, which keeps winHighLight from
            // opening the win dialog.
            if (powerSpinMode)
                this.powerSpinValue = powerSpinValue;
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
            // The countdown keeps ticking while gameTime is positive and gameStarted is true. If
            // the response says the game has not started, it ends at once.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateCurrentTimeResponse(int sec) { }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet) { }

        /// <summary>
        /// Stores the multiplier, with power mode meaning a value above 1, and replaces the history
        /// data. It then restarts the result wait so only the newest lucky number gets spun. Tiles
        /// are not redrawn here; Highlight calls ShowSpinHistory once the wheel stops, so the new
        /// result appears only then.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1)
            {
                powerSpinMode = true;
            }
            else
                powerSpinMode = false;

            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
                StopCoroutine(waitForGame);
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
        /// Starts the next round. It re-enables odd, even and, if previous bets exist, repeat, then
        /// opens betting and clears the bet visuals and seatBetDict. It applies the new id, time
        /// and draw time, closes the win dialog and restarts the countdown. inPlay is zeroed first,
        /// so the SendClearRequest near the end adds nothing to balance and only clears the table.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            if (countdownTimerCo != null)
                StopCoroutine(countdownTimerCo);
            countdownTimerCo = StartCountdown();

            UpdateBalance(balance);

            UIManager.Instance.header.EnableCloseGameBtn(true);

            UpdateMsg(playstatus);
            inPlay = 0;
            EnablePlayButton(ButtonType.EVENS, true);
            EnablePlayButton(ButtonType.ODDS, true);
            if (previousBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
            else
            {
                EnablePlayButton(ButtonType.REPEAT, false);
            }
            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            clrAction();
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime, false);
            UpdateDrawTime(rData.nextSpin);
            // Lets GameController handle lag again for the new round.
            Galnevio.GameController.Instance.lagProcessed = false;
            highlight.StopHighlightAnim();
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            SendClearRequest();

            // The coroutine created at the top has not run yet. It is started only here, after
            // every field above is set.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {

        }

        /// <summary>
        /// A ticket id of "0" means the server did not save the ticket. Otherwise the id is shown
        /// and, with printing on, a BETSAVED print is made from ticketData. The response balance
        /// then replaces the local one.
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
                //If print mode is on then create new prints
                if (UIManager.Instance.printTicket)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED, 0);
                }
            }
            var createdTime = DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");

            this.balance = balance;
            UpdateBalance(balance);
        }

        /// <summary>
        /// Ids "0" and "1" both mean the claim was refused, and the balance stays as it was. On
        /// success the matching entry in gameHistory is printed, so the ticket must already be in
        /// the loaded history. An open info panel refreshes its history in either case.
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
                //If print mode is on then create new print
                if (UIManager.Instance.printTicket)
                {
                    foreach (var t in Galnevio.GameController.Instance.gameHistory)
                    {
                        if (t.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(t, PrintType.CLAIM, 0);
                        }
                    }
                }
            }
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        /// <summary>
        /// Re-enables both auto-claim controls once the server has answered.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC)
        {
            Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
            autoClaimToggle.interactable = true;
            UIManager.Instance.autoClaimCheckBox.interactable = true;
            Debug.Log(autoC + " auto claim");
        }

        /// <summary>
        /// With printing on, history is reloaded from the ticket service. LoadData prints the
        /// claimed tickets once the reply arrives.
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
        /// The response balance is applied whatever the outcome. Ticket id "0" means the cancel
        /// failed. Afterwards the multi-bet history entry with this ticket id is removed; if
        /// several match, the last one found is the one removed.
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
                    foreach (var t in Galnevio.GameController.Instance.gameHistory)
                    {
                        if (t.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(t, PrintType.CANCEL, 0);
                        }
                    }
                }
            }

            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            MultiBet multibet = null;
            foreach (var item in Galnevio.GameController.Instance.multiBetHistory)
            {
                if (item.ticketID == tid)
                {
                    multibet = item;
                }
            }
            Galnevio.GameController.Instance.multiBetHistory.Remove(multibet);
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
        /// The server has closed betting. Blockers go up without changing the message, and all seat
        /// bets go out in one request. inPlay is then zeroed with no change to balance.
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
        #endregion

        #region Transfer Points
        public void UpdateTransferPointResponse(int tPoint)
        {
        }
        public void UpdateAdjustPointResponse(int aPoint)
        {
        }
        #endregion

        #region GameLogic
        /// <summary>
        /// Ticks once per second: subtract one, then redraw the timer. From 5 seconds down, betting
        /// is closed. The loop ends when time reaches 0 or gameStarted is cleared, as StopGame
        /// does.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime, false);
                if (gameTime <= 5)
                {
                    playstatus = false;
                    // The exact match to 5 means this runs once per round. It returns the chips in
                    // play to balance, empties every seat bet and plays the no-more-bets cue. A
                    // round that begins below 5 never runs it.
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
        /// Clamps at 0, so StartCountdown and WaitForGameOver see 0 rather than a negative time.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                    gameTime = 0;
            }
        }

        /// <summary>
        /// Resets every registered bet button and the random buttons. The total is summed from
        /// seatBetDict after each button clears. Clear empties seatBetDict before calling this, so
        /// from Clear the total is 0 and clear and double are switched off.
        /// </summary>
        public void clrAction()
        {
            var totalInPlay = 0;
            foreach (var button in clearbtnSTW)
            {
                button.clear();
                if (seatBetDict.ContainsKey(button.seat))
                    totalInPlay += seatBetDict[button.seat];
            }

            OnClearLeftRandom();

            if (totalInPlay <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image colour over 0.3 seconds; a null image is ignored.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
        }
        #endregion

        #region Custome Functions
        /// <summary>
        /// Closes betting, closes the info dialog, and disables the close button and all six action
        /// buttons. notification true goes through UpdateMsg, which sets the message and raises
        /// both blockers. false only raises the blockers and leaves the message as it was.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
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
            EnablePlayButton(ButtonType.ODDS, false);
            EnablePlayButton(ButtonType.EVENS, false);
        }

        /// <summary>
        /// Empties the seat bets and then resets the table visuals; balance and inPlay are left
        /// unchanged.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Polls every frame until the countdown reaches 0, so the result is never shown while time
        /// remains. It depends on StartCountdown running, since nothing else lowers gameTime. On a
        /// win, the response balance replaces the shared one before the spin. The balance label
        /// shows it only when Res redraws it, about 8 seconds into the spin.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
            while (gameTime > 0)
                yield return null;
            var win = 0;
            var singleW = 0;
            var doubleW = 0;
            var tripleW = 0;
            if (hasWin)
            {
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                StartCoroutine(updateWin(win));
            }
            else
            {
                winTxt.text = string.Empty;
            }
            ResetHighlight();
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        /// <summary>
        /// Blanks the win label, then shows the amount 11 seconds later, just after Highlight's
        /// 10-second lead has revealed the win label.
        /// </summary>
        IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }

        /// <summary>
        /// Validates the request and draws chip distinct slots at random from the section. It
        /// builds one curChip bet per slot while the running total fits balance plus chips already
        /// on that section, which are refunded. Example: curChip 10, chip 4, balance 25, nothing
        /// previous gives totals 10, 20, 30, 40, so two bets are built. 40 exceeds the budget of
        /// 25, so the result is PARTIAL.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            var reqChips = 0;
            var betArray = new SFSArray();
            var prevBet = 0;
            var budget = 0;
            try
            {
                ValidateRandBet(section, chip);

                List<string> fullBetSpaceList = null;
                var randBetSpaceList = new List<string>();
                var tIndStart = 0;
                var tIndEnd = 0;

                if (section == 1)
                {
                    tIndStart = 0;
                    tIndEnd = section1Slots.Count;
                    fullBetSpaceList = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    tIndStart = 0;
                    tIndEnd = section2Slots.Count;
                    fullBetSpaceList = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 uses one hundred of the thousand three-digit slots: tab 1 covers
                    // "100" to "199".
                    tIndStart = tripleBetTabIndex * 100;
                    tIndEnd = (tripleBetTabIndex + 1) * 100;
                    fullBetSpaceList = new List<string>();
                    for (var i = tIndStart; i < tIndEnd; i++)
                    {
                        fullBetSpaceList.Add(section3Slots[i].ToString());
                    }
                }
                else if (section == 4)
                {
                    tIndStart = 0;
                    tIndEnd = section4Slots.Count;
                    fullBetSpaceList = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    tIndStart = 0;
                    tIndEnd = section5Slots.Count;
                    fullBetSpaceList = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    tIndStart = 0;
                    tIndEnd = section6Slots.Count;
                    fullBetSpaceList = new List<string>(section6Slots);
                }

                //Get previous bet total
                var prevBetSeatList = new List<string>();
                // Chips already on this section are summed and those seats remembered, so
                // SendRandomBetRequest can refund and clear them before placing the new bets.
                foreach (var bet in fullBetSpaceList)
                {
                    if (seatBetDict.ContainsKey(bet))
                    {
                        prevBet += seatBetDict[bet];
                        prevBetSeatList.Add(bet);
                    }

                }

                // Each drawn slot is removed from the candidates, so no slot is picked twice.
                for (var i = 0; i < chip; i++)
                {
                    var rand = UnityEngine.Random.Range(0, fullBetSpaceList.Count);
                    var curVal = fullBetSpaceList[rand];
                    randBetSpaceList.Add(curVal);
                    fullBetSpaceList.Remove(curVal);
                }
                foreach (var slot in randBetSpaceList)
                {
                    reqChips += this.curChip;
                    // The running total grows for every drawn slot, but a bet is added only while
                    // it still fits balance plus the refunded previous chips.
                    if (reqChips <= balance + prevBet)
                    {
                        var betObj = new SFSObject();
                        betObj.PutText("seat", slot);
                        betObj.PutInt("bet", this.curChip);
                        betArray.AddSFSObject(betObj);
                    }
                }

                // Set only once the request has been built. After an exception budget stays 0,
                // which the return logic below relies on.
                budget = balance + prevBet;
                // The previous total is passed twice; the receiver refunds it from its
                // prevRandBets argument.
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBet, prevBetSeatList, reqChips, prevBet);
            }
            catch (Exception e)
            {
                onError(e);
            }
            // All requested bets fit gives FULL, some fit gives PARTIAL, none gives NONE.
            if (reqChips <= budget)
            {
                return RandomBet.FULL;
            }
            else if (betArray.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            return RandomBet.NONE;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Finds the seat under a BetContainer object and hands the new seat total to its
        /// ButtonSTW. If no such object exists, Find returns null and GetComponent throws.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>())
            {
                ButtonSTW btnSTW = GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>();
                btnSTW.OnUndo(chip);
            }

        }

        /// <summary>
        /// Hides the win label and redraws the seat's chip total through ButtonSTW. The seat must
        /// exist as BetContainer/&lt;seat&gt;.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            if (GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>())
            {
                ButtonSTW btnSTW = GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>();
                btnSTW.valueUpdates(chip,false);
            }

        }

        /// <summary>
        /// Only replaces the stored entries, keyed by list position. The tiles are redrawn later by
        /// ShowSpinHistory.
        /// </summary>
        void UpdateSpinHistory(List<SpinHistory> spinHistory)
        {
            spinHistoryDict.Clear();
            SFSArray array = new SFSArray();
            var i = 0;
            foreach (var pair in spinHistory)
            {
                spinHistoryDict.Add(i, pair);
                i++;
            }

        }

        /// <summary>
        /// Tile index equals list position, so the history list may hold no more entries than
        /// gamePlayHis has tiles.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (var pair in spinHistoryDict)
            {
                var data = pair.Value.luckyNo;
                var bonusSpin = pair.Value.bonusSpin;
                UpdateGamePlayHistory(pair.Key, data, bonusSpin);
            }
        }

        /// <summary>
        /// Parses the lucky number into three equal values. Highlight joins their strings, so 7
        /// becomes "777". The inner wheel spins to it, and the centre plays "2xAnim" when
        /// GameController flags a player bonus, otherwise "Idle". A non-numeric lucky number makes
        /// int.Parse throw.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon,int single,int doubleW,int triple)
        {
            wheel.GetComponent<WheelSTW>().CancelTweens();

            string luck = luckyNo;
            int outer = int.Parse(luck);
            int mid = int.Parse(luck);
            int inner = int.Parse(luck);

            Galnevio.GameController.Instance.wheelSpinSound.Play();
            Result.text = " ";
            spinScriptCS3.temp = inner;
            ShowResultTxt(luck, totalWon);
            spinScriptCS3.startRotation(inner.ToString(), 3);

            if (Galnevio.GameController.Instance.playerBonus)
            {
                wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("Idle");
            }
            StartCoroutine(Highlight(outer.ToString(), mid.ToString(), inner.ToString(), totalWon,single,doubleW,triple));
        }

        /// <summary>
        /// Timeline from spin start: at 6 seconds the power mode scales; at 10 the spin sound
        /// stops, the winner is highlighted and history tiles refresh; at 16 the highlight is
        /// removed.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon,int single,int doubleW,int triple)
        {
            yield return new WaitForSeconds(5f);
            yield return new WaitForSeconds(1f);
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(4f);
            highlight.GetComponent<HighlightSTW>().frame.SetActive(true);
            highlight.GetComponent<HighlightSTW>().PlayHighlightAnim();
            highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(true);
            Galnevio.GameController.Instance.wheelSpinSound.Stop();
            HighlightWonNumber(outer + mid + inner, totalWon,single,doubleW,triple);
            // Coins are thrown only when the single-bet win is 900 or more.
            if (singleBetWinChips >= 900)
            {
                wheel.GetComponent<WheelSTW>().ThrowCoins();
            }

            EnableWinLabel(true);

            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);

            ShowSpinHistory();
            AudioManager.Instance.PlayEffects(Effects.AFTER_SPIN_STW);

            yield return new WaitForSeconds(6f);
            highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(false);
            highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
        }

        /// <summary>
        /// Hides the result text and power image while the wheel turns. The text is set now, but
        /// Res shows it 8 seconds later.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            Result.gameObject.SetActive(false);
            wheel.GetComponent<WheelSTW>().powerSpinImg.gameObject.SetActive(false);
            Result.text = number;
            StartCoroutine(Res(number, totalWin));
        }

        /// <summary>
        /// Waits 8 seconds of real time, unaffected by timeScale, then clears the table through
        /// ClearBtnPressed. That refunds only while betting is open. Repeat is then disabled even
        /// if ClearBtnPressed just enabled it. Finally the result text pops in, and balance and
        /// in-play are redrawn.
        /// </summary>
        private IEnumerator Res(string number, int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);
            ClearBtnPressed();
            EnablePlayButton(ButtonType.REPEAT, false);
            Galnevio.GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            // A zero-length scale tween snaps the text to scale 0, so it is invisible when
            // activated, then grows to full size over 0.3 seconds.
            LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
            });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// Blanks tiles 0 to 9 with no bonus badge. gamePlayHis needs at least ten tiles, or the
        /// indexing throws.
        /// </summary>
        public void ClearHistory()
        {
            for (int i = 0; i < 10; i++)
                UpdateGamePlayHistory(i, string.Empty, 1);
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Wipes history and bets and reselects the first chip. balance and inPlay are not touched.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }

        /// <summary>
        /// Mutes audio and clears gameStarted, which ends StartCountdown at its next tick.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Selects the first chip value again; an empty selectedChip array makes the index throw.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
                curChip = selectedChip[0].chips;
        }

        #endregion

        #region multi_ImplementationCode
        /// <summary>
        /// "0" to "9", matching the digit slot names.
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (var i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// "00" to "99", zero-padded so they match two-character seat names.
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (var i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// "000" to "999". GenRandomBet uses one hundred of these, chosen by tab index.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (var i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Twelve slots with tens 0 to 2 and units 0 to 3: "00" to "03", "10" to "13", "20" to
        /// "23".
        /// </summary>
        private void InitSec4BetSlots()
        {
            for (var i = 0; i < 4; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (var i = 10; i < 14; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
            for (var i = 20; i < 24; i++)
            {
                section4Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Sixteen slots with tens 0 to 3 and units 0 to 3: "00" to "33" in four runs.
        /// </summary>
        private void InitSec5BetSlots()
        {
            for (var i = 0; i < 4; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (var i = 10; i < 14; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (var i = 20; i < 24; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
            for (var i = 30; i < 34; i++)
            {
                section5Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Fifty-two slots built by plain concatenation with no padding: "00" to "09", then "010",
        /// "011", "012". Lengths therefore mix two and three characters, and seat-length limits
        /// treat the two groups differently.
        /// </summary>
        private void InitSec6BetSlots()
        {
            for (var i = 0; i < 13; i++)
            {
                section6Slots.Add("0" + i);
            }
            for (var i = 0; i < 13; i++)
            {
                section6Slots.Add("1" + i);
            }
            for (var i = 0; i < 13; i++)
            {
                section6Slots.Add("2" + i);
            }
            for (var i = 0; i < 13; i++)
            {
                section6Slots.Add("3" + i);
            }
        }

        /// <summary>
        /// Takes lastBet back off one seat. The chips return to balance, leave inPlay and are
        /// subtracted from the seat's total, e.g. 30 with lastBet 10 leaves 20. Balance moves even
        /// when lastBet is 0 or less; only the seat update is skipped. The seat must already be in
        /// the chosen dictionary, or the indexer throws.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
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
                    int chip = groupBetDict[seat];
                    Debug.Log(chip + " netCHip" + seat + " " + groupBetDict[seat]);
                    chip -= lastBet;
                    groupBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
                else
                {
                    int chip = seatBetDict[seat];
                    chip -= lastBet;
                    seatBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
            }
        }

        /// <summary>
        /// Subtracts each seat and bet pair in betArray from seatBetDict, then returns the sum to
        /// balance. Seat keys stay even at 0, so the buttons below switch off only when the
        /// dictionary has no keys at all. A null or empty array moves nothing.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject dt = new SFSObject();
            int chip = 0;
            dt.PutSFSArray("undobets", betArray);
            dt.PutUtfString("cmd", "clrmb");
            var revertChips = 0;
            if (betArray != null && betArray.Count > 0)
            {
                foreach (SFSObject obj in betArray)
                {
                    var bet = obj.GetInt("bet");
                    var seat = obj.GetText("seat");
                    revertChips += bet;
                    chip = seatBetDict[seat];
                    chip -= bet;
                    seatBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
            }
            balance += revertChips;
            inPlay -= revertChips;

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (seatBetDict.Count <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
                EnablePlayButton(ButtonType.REMOVE, false);
            }
            Debug.Log(seatBetDict.Count + " seatbet");
        }

        /// <summary>
        /// While betting is open, every chip in play goes back to balance and the seat bets and
        /// visuals are cleared. While betting is closed it does nothing. groupBetDict is not
        /// emptied here.
        /// </summary>
        public void SendClearRequest()
        {
            if (playstatus)
            {
                ISFSObject dt = new SFSObject();
                dt.PutUtfString("cmd", "clear");
                balance += inPlay;
                inPlay = 0;

                UpdatePlayForChips(inPlay);
                UpdateBalance(balance);
                Clear();

            }
        }

        /// <summary>
        /// Doubles each bet whose running total, seats first and then groups in dictionary order,
        /// still fits the balance. Example: balance 50 with A = 20 and B = 40 gives running totals
        /// 20 and 60, so only A doubles, to 40, costing 20. Balance ends at 30 with the not-enough
        /// message. A seat over its cap is skipped and the limit message shown.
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

                    var totalReqChips = 0;
                    List<string> validSeats = new List<string>();
                    foreach (var pair in seatBetDict)
                    {
                        totalReqChips += pair.Value;
                        if (totalReqChips <= balance)
                        {
                            validSeats.Add(pair.Key);
                        }
                    }
                    foreach (var pair in groupBetDict)
                    {
                        totalReqChips += pair.Value;
                        if (totalReqChips <= balance)
                        {
                            validSeats.Add(pair.Key);
                        }
                    }

                    var chipsPut = 0;
                    var maxLimit = false;
                    foreach (var seat in validSeats)
                    {
                        var limitReached = false;
                        var curChips = 0;
                        if (seatBetDict.ContainsKey(seat))
                            curChips = seatBetDict[seat];
                        else
                            curChips = groupBetDict[seat];
                        // Doubling costs curChips more, not doubleChips: a seat at 20 becomes 40
                        // and 20 leaves the balance.
                        var doubleChips = curChips * 2;

                        // JJ1 and 16C throw past 10000, and RT1 skips past 5000. Other game types,
                        // including this one, pick the single, double or triple cap by seat
                        // length.
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.GameJJ1:
                                if (doubleChips > 10000)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case GameType.Game16C:
                                if (doubleChips > 10000)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case GameType.RT1:
                                if (doubleChips > 5000)
                                {
                                    limitReached = true;
                                }
                                break;

                            default:
                                switch (seat.Length)
                                {
                                    case 1:
                                        if (doubleChips > singleBetLimit)
                                        {
                                            limitReached = true;
                                        }
                                        break;
                                    case 2:
                                        if (doubleChips > doubleBetLimit)
                                        {
                                            limitReached = true;
                                        }
                                        break;
                                    case 3:
                                        if (doubleChips > tripleBetLimit)
                                        {
                                            limitReached = true;
                                        }
                                        break;
                                }
                                break;
                        }

                        if (!limitReached)
                        {
                            UpdateChipsOnSeat(seat, doubleChips);
                            // The doubled amount goes back into whichever dictionary the key
                            // belongs to, judged by the game type's group-key rules.
                            if (isGroupKey(seat))
                            {
                                groupBetDict[seat] = doubleChips;
                            }
                            else
                            {
                                seatBetDict[seat] = doubleChips;
                            }
                            chipsPut += curChips;
                        }
                        else
                        {
                            maxLimit = limitReached;
                        }
                    }
                    Debug.Log("chipsRequired: " + totalReqChips + ", balance: " + balance);
                    if (totalReqChips > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (maxLimit)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    balance -= chipsPut;
                    inPlay += chipsPut;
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
        /// For JJ1 and 16C only the seven A-prefixed keys are group keys. For RT1, any key outside
        /// "0" to "37" is. For every other game type, including this table's, nothing is a group
        /// key.
        /// </summary>
        private bool isGroupKey(string key)
        {
            var isKey = false;
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.Game16C:
                    if (key == "AK" ||
                        key == "AQ" ||
                        key == "AJ" ||
                        key == "AH" ||
                        key == "AD" ||
                        key == "AC" ||
                        key == "AS")
                    {
                        isKey = true;
                    }
                    else
                    {
                        isKey = false;
                    }
                    break;
                case GameType.RT1:
                    if (key == "0" ||
                        key == "37" ||
                        key == "1" ||
                        key == "2" ||
                        key == "3" ||
                        key == "4" ||
                        key == "5" ||
                        key == "6" ||
                        key == "7" ||
                        key == "8" ||
                        key == "9" ||
                        key == "10" ||
                        key == "11" ||
                        key == "12" ||
                        key == "13" ||
                        key == "14" ||
                        key == "15" ||
                        key == "16" ||
                        key == "17" ||
                        key == "18" ||
                        key == "19" ||
                        key == "20" ||
                        key == "21" ||
                        key == "22" ||
                        key == "23" ||
                        key == "24" ||
                        key == "25" ||
                        key == "26" ||
                        key == "27" ||
                        key == "28" ||
                        key == "29" ||
                        key == "30" ||
                        key == "31" ||
                        key == "32" ||
                        key == "33" ||
                        key == "34" ||
                        key == "35" ||
                        key == "36")
                    {
                        isKey = false;
                    }
                    else
                    {
                        isKey = true;
                    }
                    break;
            }
            return isKey;
        }


        /// <summary>
        /// Validates, then moves one curChip from balance into play and adds it to the seat, e.g.
        /// curChip 5 on seat "3" holding 10 makes 15. Nothing changes if validation throws.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    var chip = this.curChip;
                    ValidateSingleBet(chip, seat);
                    inPlay += chip;
                    balance -= chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    var seatOldBalance = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        seatOldBalance = seatBetDict[seat];
                    }
                    seatOldBalance += chip;

                    seatBetDict[seat] = seatOldBalance;
                    UpdateChipsOnSeat(seat, seatOldBalance);

                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Works like SendBetRequest, but stores the total in groupBetDict under seat and redraws
        /// the button named GroupName. The click sound plays even while betting is closed.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    var chip = this.curChip;
                    // groupB true makes the cap check include the seat's group total as well as
                    // any seat total.
                    ValidateSingleBet(curChip, seat, true);
                    inPlay += chip;
                    balance -= chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    var seatOldBalance = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        seatOldBalance = groupBetDict[seat];
                    }
                    seatOldBalance += chip;
                    groupBetDict[seat] = seatOldBalance;
                    UpdateChipsOnSeat(GroupName, seatOldBalance);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Puts curChip on each of five digits: "E" takes 0, 2, 4, 6, 8 and any other name 1, 3, 5,
        /// 7, 9. section, row and tab are only passed on to validation. The cost is 5 * curChip,
        /// e.g. curChip 10 moves 50 from balance into play.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    var total = 0;
                    ISFSArray betArray = new SFSArray();
                    int chip = curChip;
                    string seat = null;
                    // All five seats are validated before any change, so a balance or cap failure
                    // leaves every seat untouched.
                    ValidateOEBet(section, row, tab, name);
                    for (int cell = 0; cell < 10; cell++)
                    {
                        seat = null;
                        if (name == "E")
                        {
                            if (cell % 2 == 0)
                            {
                                seat = cell.ToString();
                                chip = curChip;
                                if (seatBetDict.ContainsKey(seat))
                                {
                                    chip += seatBetDict[seat];
                                }
                                UpdateChipsOnSeat(seat, chip);
                                seatBetDict[seat] = chip;

                                total += this.curChip;
                            }
                        }
                        else
                        {
                            if (cell % 2 != 0)
                            {
                                seat = cell.ToString();
                                chip = curChip;
                                if (seatBetDict.ContainsKey(seat))
                                {
                                    chip += seatBetDict[seat];
                                }
                                UpdateChipsOnSeat(seat, chip);
                                seatBetDict[seat] = chip;

                                total += this.curChip;
                            }
                        }
                    }
                    balance -= total;
                    inPlay += total;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
        /// <summary>
        /// Sends every seat bet as one "bet" request and copies them into previousBet for Repeat.
        /// With no seat bets, an empty array is still sent and previousBet keeps the older round.
        /// Group bets are not included.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray dt = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (var pair in seatBetDict)
                {
                    SFSObject obj = new SFSObject();
                    obj.PutText("seat", pair.Key.ToString());
                    obj.PutInt("bet", pair.Value);
                    dt.AddSFSObject(obj);
                    previousBet.Add(pair.Key, pair.Value);
                }
            }
            SFSObject sfs = new SFSObject();
            sfs.PutSFSArray("bets", dt);
            sfs.PutUtfString("cmd", "bet");
            Galnevio.SFSConnect.Instance.SendExtensionRequest("bet", sfs);
        }

        /// <summary>
        /// Applies a random bet locally. Earlier bets on the section's slots are removed and their
        /// total, prevRandBets, is refunded. Then each new bet within its cap is written and
        /// charged. Example: 30 previous and two new bets of 10 give balance +30 then -20, a net
        /// gain of 10.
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

                SFSObject dt = new SFSObject();
                dt.PutSFSArray("bets", betArray);
                dt.PutInt("section", section);
                dt.PutInt("tab_index", tripleBetTabIndex);
                dt.PutUtfString("cmd", "randomBet");
                balance += prevRandBets;
                inPlay -= prevRandBets;

                int balUsed = 0;
                var isMaxLimit = false;
                if (betArray != null && betArray.Count > 0)
                {
                    foreach (SFSObject obj in betArray)
                    {
                        bool maxLimit = false;

                        var bet = obj.GetInt("bet");
                        var seat = obj.GetText("seat");

                        // Caps are chosen by seat length here whatever the game type.
                        // Three-character section-6 slots such as "010" use tripleBetLimit.
                        switch (seat.Length)
                        {
                            case 1:
                                if (bet > singleBetLimit)
                                {
                                    maxLimit = true;
                                }
                                break;
                            case 2:
                                if (bet > doubleBetLimit)
                                {
                                    maxLimit = true;
                                }
                                break;
                            case 3:
                                if (bet > tripleBetLimit)
                                {
                                    maxLimit = true;
                                }
                                break;
                        }

                        if (!maxLimit)
                        {
                            seatBetDict[seat] = bet;
                            UpdateChipsOnSeat(seat, bet);
                            balUsed += bet;
                        }
                        else
                        {
                            isMaxLimit = maxLimit;
                        }
                    }
                }
                balance -= balUsed;
                inPlay += balUsed;

                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (isMaxLimit)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Replaces this round's seat bets with last round's. Current totals are refunded and
        /// zeroed, then previousBet is copied in and charged. Example: balance 100, current 30,
        /// previous 50 gives 100 + 30 - 50 = 80. Group bets are left as they are.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();
                    var balUsed = 0;
                    var prevBets = 0;
                    List<string> prevSeats = new List<string>();
                    List<string> keys = new List<string>();
                    ValidateRebet();
                    foreach (var pair in seatBetDict)
                    {
                        balUsed += pair.Value;
                        prevSeats.Add(pair.Key);
                    }
                    foreach (var seat in prevSeats)
                    {
                        seatBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }
                    balance += balUsed;
                    inPlay -= balUsed;
                    seatBetDict.Clear();
                    foreach (var pair in previousBet)
                    {
                        var amount = pair.Value;
                        var key = pair.Key;
                        UpdateChipsOnSeat(key, amount);
                        seatBetDict[key] = amount;
                        prevBets += amount;
                    }

                    balance -= prevBets;
                    inPlay += prevBets;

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
        /// Throws NotEnoughCoinsException when the chip alone exceeds balance. Throws
        /// MaxLimitReachedException when the seat's resulting total passes its cap. For this
        /// table's game types the cap follows seat length: a one-digit seat holding 90 with a 20
        /// chip gives 110, which throws if singleBetLimit is 100. Seats of other lengths have no
        /// cap.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            var req = bet;
            if (req > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (seatBetDict.ContainsKey(seat))
            {
                req += seatBetDict[seat];
            }
            if (groupB && groupBetDict.ContainsKey(seat))
            {
                req += groupBetDict[seat];
            }

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                    if (req > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case GameType.Game16C:
                case GameType.Game52C:
                    if (req > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case GameType.RT1:
                    if (req > 5000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                default:
                    switch (seat.Length)
                    {
                        case 1:
                            if (req > singleBetLimit)
                            {
                                throw new MaxLimitReachedException();
                            }
                            break;
                        case 2:
                            if (req > doubleBetLimit)
                            {
                                throw new MaxLimitReachedException();
                            }
                            break;
                        case 3:
                            if (req > tripleBetLimit)
                            {
                                throw new MaxLimitReachedException();
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// First checks that five chips fit the balance, e.g. curChip 20 needs 100. Then it runs
        /// ValidateSingleBet on each of the five digits and rethrows the first failure.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            var req = this.curChip * 5;
            if (req > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> seatList = new List<string>();
            seatList.Clear();
            for (int cell = 0; cell < 10; cell++)
            {
                var seat = null as string;
                if (name == "E")
                {
                    if (cell % 2 == 0)
                    {
                        seat = cell.ToString();
                        seatList.Add(seat);
                    }
                }
                else
                {
                    if (cell % 2 != 0)
                    {
                        seat = cell.ToString();
                        seatList.Add(seat);
                    }
                }
            }
            foreach (var seat in seatList)
            {
                var chip = this.curChip;
                try
                {
                    ValidateSingleBet(chip, seat);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Validates ten bets along a row or column of the two- or three-digit grid; name must
        /// parse as an integer. In section 2, row 3 gives "30" to "39" and column 3 gives "03",
        /// "13" up to "93". Section 3 adds tab * 100, so tab 2, row 3 gives "230" to "239". Other
        /// sections leave seat null, and the dictionary lookup then throws.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            var req = this.curChip * 10;
            var seat = null as string;
            switch (UIManager.Instance.gameType)
            {
                default:
                    if (req > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }
                    for (int cell = 0; cell < 10; cell++)
                    {
                        var chip = this.curChip;
                        seat = null;
                        if (row)
                        {
                            if (section == 2)
                            {
                                seat = ((cell + Convert.ToInt32(name) * 10)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                var tabStart = tab == 0 ? 0 : tab * 100;
                                seat = (tabStart + ((cell + Convert.ToInt32(name) * 10))).ToString("D3");
                            }
                        }
                        else
                        {
                            if (section == 2)
                            {
                                seat = (cell * 10 + Convert.ToInt32(name)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                var tabStart = tab == 0 ? 0 : tab * 100;
                                seat = (tabStart + (cell * 10 + Convert.ToInt32(name))).ToString("D3");
                            }
                        }
                        try
                        {
                            ValidateSingleBet(chip, seat);
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e.ToString());
                            throw e;
                        }
                    }
                    break;
                case GameType.GameJJ1:
                    if (row)
                    {
                        for (int cell = 0; cell < 3; cell++)
                        {
                            req = this.curChip * 3;
                            if (req > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            // JJ1 and 16C build seats from cell and tab instead: a row gives "0t",
                            // "1t", "2t" and a column "t0" to "t3".
                            seat = cell + "" + tab;
                            try
                            {
                                ValidateSingleBet(this.curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    else
                    {
                        for (int cell = 0; cell < 4; cell++)
                        {
                            req = this.curChip * 4;
                            if (req > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + "" + cell;
                            try
                            {
                                ValidateSingleBet(this.curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    break;

                case GameType.Game16C:
                    if (row)
                    {
                        for (int cell = 0; cell < 3; cell++)
                        {
                            req = this.curChip * 3;
                            if (req > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = cell + "" + tab;
                            try
                            {
                                ValidateSingleBet(this.curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    else
                    {
                        for (int cell = 0; cell < 4; cell++)
                        {
                            req = this.curChip * 4;
                            if (req > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + "" + cell;
                            try
                            {
                                ValidateSingleBet(this.curChip, seat);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                                throw e;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Repeats GenRandomBet's section and draw logic, but the slots drawn do not affect the
        /// outcome. It throws NotEnoughCoinsException only when a single curChip exceeds balance
        /// plus the chips already on the section.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> fullBetSpaceList = null;
            var randBetSpaceList = new List<string>();
            var tIndStart = 0;
            var tIndEnd = 0;

            if (section == 1)
            {
                tIndStart = 0;
                tIndEnd = section1Slots.Count;
                fullBetSpaceList = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                tIndStart = 0;
                tIndEnd = section2Slots.Count;
                fullBetSpaceList = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                tIndStart = tripleBetTabIndex * 100;
                tIndEnd = (tripleBetTabIndex + 1) * 100;
                fullBetSpaceList = new List<string>();
                for (var i = tIndStart; i < tIndEnd; i++)
                {
                    fullBetSpaceList.Add(section3Slots[i].ToString());
                }
            }
            else if (section == 4)
            {
                tIndStart = 0;
                tIndEnd = section4Slots.Count;
                fullBetSpaceList = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                tIndStart = 0;
                tIndEnd = section5Slots.Count;
                fullBetSpaceList = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                tIndStart = 0;
                tIndEnd = section6Slots.Count;
                fullBetSpaceList = new List<string>(section6Slots);
            }

            //Get previous bet total
            var prevBet = 0;
            foreach (var bet in fullBetSpaceList)
            {
                if (seatBetDict.ContainsKey(bet))
                {
                    prevBet += seatBetDict[bet];
                }

            }

            for (var i = 0; i < randBetChip; i++)
            {
                var rand = UnityEngine.Random.Range(0, fullBetSpaceList.Count);
                var curVal = fullBetSpaceList[rand];
                randBetSpaceList.Add(curVal);
                fullBetSpaceList.Remove(curVal);
            }

            int reqChips = 0, possibleBets = 0;
            SFSArray returnArray = new SFSArray();
            foreach (var slot in randBetSpaceList)
            {
                reqChips += this.curChip;
                if (reqChips <= balance + prevBet)
                {
                    possibleBets++;
                }
            }
            if (possibleBets <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws when no bet's running total fits the balance. With non-negative amounts it passes
        /// exactly when the first entry in dictionary order fits. An empty table always throws.
        /// </summary>
        public void ValidateDoubleBet()
        {
            var totalReqChips = 0;
            List<string> validSeats = new List<string>();
            foreach (var pair in seatBetDict)
            {
                totalReqChips += pair.Value;
                if (totalReqChips <= balance)
                {
                    validSeats.Add(pair.Key);
                }
            }
            foreach (var pair in groupBetDict)
            {
                totalReqChips += pair.Value;
                if (totalReqChips <= balance)
                {
                    validSeats.Add(pair.Key);
                }
            }
            if (validSeats.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// Throws when last round's seat and group total exceeds balance plus everything bet now,
        /// since the current bets would be refunded first. Example: balance 20, current 30,
        /// previous 60 gives 60 &gt; 50, so it throws.
        /// </summary>
        public void ValidateRebet()
        {
            var totalBet = 0;
            foreach (var pair in seatBetDict)
            {
                totalBet += pair.Value;
            }
            var prevBet = 0;
            foreach (var pair in previousBet)
            {
                prevBet += pair.Value;
            }

            foreach (var pair in groupBetDict)
            {
                totalBet += pair.Value;
            }
            foreach (var pair in previousGroupBet)
            {
                prevBet += pair.Value;
            }
            if (prevBet > balance + totalBet)
            {
                throw new NotEnoughCoinsException();
            }
        }
        #endregion

        #region History
        /// <summary>
        /// Asks the ticket service for today's tickets for this user. fromDate and toDate are both
        /// local midnight in milliseconds since 1970, counted as if midnight were UTC. time is the
        /// current UTC time with milliseconds. LoadData handles the reply.
        /// </summary>
        public void LoadHistory(PrintType printType)
        {
            var epoch = new DateTime(1970, 1, 1);
            var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan span = today - epoch;
            string date = span.TotalMilliseconds.ToString("####");
            string time = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/ticketservice/printerGameResultREST/printerGameResultREST/index?username=" + Galnevio.GameController.Instance.userName + "&game=STW1&gametype=2&fromDate=" + date + "&toDate=" + date + "&time=" + time;
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }

        /// <summary>
        /// Returns the body once the request is done, otherwise the text "not loaded". LoadData
        /// only calls it after isDone.
        /// </summary>
        private string jsonData(WWW www)
        {
            if (www.isDone)
            {
                return www.text;
            }
            return "not loaded";
        }

        /// <summary>
        /// Waits for the download, parses the JSON and rebuilds the shared gameHistory from the
        /// "data" array. Each ticket becomes one GameHistory, with bets split by seat length and
        /// sorted, and group bets kept separate. Game ids get "SW" in the middle, as in
        /// UpdateRoomID. When loading is done, printType decides which tickets are printed.
        /// </summary>
        private IEnumerator LoadData(string url, PrintType printType)
        {
            var data = string.Empty;
            var www = new WWW(url);
            while (!www.isDone)
                yield return null;
            data = jsonData(www);
            JsonData response = JsonMapper.ToObject(data);
            JsonData tickets = response["data"];
            var gameController = Galnevio.GameController.Instance;
            // History is cleared before parsing. A cast that throws part-way leaves it holding
            // only the tickets read so far.
            gameController.gameHistory.Clear();
            for (int i = 0; i < tickets.Count; i++)
            {
                var ticket = tickets[i];
                int tId = (int)ticket["ticketId"];
                int pCs = (int)ticket["playedChips"];
                // Amounts that may arrive as decimals are read as double and truncated, so 12.9
                // becomes 12.
                int wCs = (int)(double)ticket["winChips"];
                bool claimed = (bool)ticket["claimed"];
                int gameId = (int)ticket["gameId"];
                double comm = (double)ticket["stokezPoints"];
                string luckyNo = (string)ticket["luckyNo"];
                int powerSpinVal = (int)ticket["bonusSpinVal"];
                // The draw time comes from GameController, not from the ticket, so every entry
                // gets the same value.
                string drawTime = gameController.nextSpinHis;
                string ticketTime = (string)ticket["ticketTime"];
                bool canceled = (bool)ticket["cancelled"];
                bool hasBonus = (bool)ticket["bonusSpin"];
                int sPoint = (int)(double)ticket["startChips"];
                int ePoint = (int)(double)ticket["endChips"];

                var singleBets = new List<Bets>();
                var doubleBets = new List<Bets>();
                var tripleBets = new List<Bets>();
                var groupBets = new List<GroupBets>();

                string gameID = gameId.ToString();
                // The id is split at half its length, so 123456 becomes "123SW456" and 12345
                // becomes "12SW345".
                int length = gameID.Length / 2;
                string start = gameID.Substring(0, length);
                string end = gameID.Substring(length, gameID.Length - length);
                gameID = start + "SW" + end;

                for (int j = 0; j < ticket["bets"].Count; j++)
                {
                    var betData = ticket["bets"][j];
                    string seatNo = (string)betData["seatNo"];
                    int chips = (int)betData["chips"];
                    Debug.Log(betData);
                    double prize = (double)betData["prize"];
                    var bet = new Bets(seatNo, chips, prize);
                    // Seats of any other length are not kept.
                    if (seatNo.Length == 1)
                        singleBets.Add(bet);
                    else if (seatNo.Length == 2)
                        doubleBets.Add(bet);
                    else if (seatNo.Length == 3)
                        tripleBets.Add(bet);
                }

                // Strings of equal length sort in numeric order, e.g. "03" before "12".
                singleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                doubleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                tripleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                for (int j = 0; j < ticket["groupBets"].Count; j++)
                {
                    var groupData = ticket["groupBets"][j];
                    string group = (string)groupData["group"];
                    string seatNo = (string)groupData["seatNo"];
                    int chips = (int)groupData["chips"];
                    double prize = (double)groupData["prize"];
                    groupBets.Add(new GroupBets(group, seatNo, chips, prize));
                }

                var history = new GameHistory(gameID, pCs, wCs, claimed, tId, singleBets, doubleBets, tripleBets, luckyNo, powerSpinVal, drawTime, ticketTime, canceled, comm, groupBets, hasBonus);
                gameController.gameHistory.Add(history);
            }

            // With printing on, BETSAVED prints the ticket matching GameController's ticketID,
            // AUTO_CLAIM prints the current spin's tickets and ALL_CLAIM prints the claimed list.
            if (UIManager.Instance.printTicket)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach (var t in gameController.gameHistory)
                    {
                        if (t.ticketId.ToString() == gameController.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(t, printType, 0);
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
        /// Prints every loaded ticket whose game id equals the current spin id, numbered 0, 1, 2 in
        /// the order found.
        /// </summary>
        private void PrintTickets(PrintType printType)
        {
            var index = 0;
            foreach (var t in Galnevio.GameController.Instance.gameHistory)
            {
                if (t.gameId == Galnevio.GameController.Instance.spinID)
                {
                    UIManager.Instance.printJob.CreateData(t, printType, index);
                    index++;
                }
            }
        }

        /// <summary>
        /// Prints in the order of allClaimTickets, passing that list's position as the index. A
        /// ticket absent from history leaves a gap in the numbering.
        /// </summary>
        private void PrintAllTickets(PrintType printType)
        {
            for (int i = 0; i < Galnevio.GameController.Instance.allClaimTickets.Count; i++)
            {
                foreach (var t in Galnevio.GameController.Instance.gameHistory)
                {
                    if (t.ticketId == Galnevio.GameController.Instance.allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(t, printType, i);
                    }
                }
            }
        }
        #endregion
    }
}
