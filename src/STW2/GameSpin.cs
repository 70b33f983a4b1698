/*
 * Runs one Unity screen of a wheel-spin betting game. Pending bets are held locally in seatBetDict
 * and groupBetDict, and chips move between balance (stored on GameController) and inPlay as the
 * player places, doubles, repeats, randomizes or clears bets. Each change is checked first by a
 * Validate* method that throws NotEnoughCoinsException or MaxLimitReachedException, and the caller
 * passes that exception to OnError. Server results arrive through the Update*Response methods: the
 * init response sets the timer, history and power-spin state and starts StartCountdown; the
 * lucky-number response waits for the countdown to reach zero, then spins the wheel, highlights
 * the result and shows the win; the reset response opens the next round. Init must run before any
 * bet method, because it creates the bet dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galnevio;
using GameUtils;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

namespace STW2
{
    public class GameSpin : MonoBehaviour, GameUtils.GameCentre
    {
        public GameObject singleBetSlotPrefab;
        public GameObject betSlotInfoLayer;
        public GameObject singleBetContainer;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Button oddsBtn;
        public Button evensBtn;
        public Button muteBtn;
        public Button betBtn;
        public Sprite muteOn;
        public Sprite muteOff;
        public Sprite clearBtnEnabled;
        public Sprite rebetBtnEnabled;
        public Sprite doubleUpBtnEnabled;
        public Sprite oddsBtnEnabled;
        public Sprite evensBtnEnabled;
        public GameObject wheel;
        public Text winTxt;
        public GameObject highlight;
        public Text txtInPlay, txtTimer, txtMsg, txtRoomID;
        public InstructionPanel instructionPanel;
        public Image ButtonBlocker, ButtonBlocker2;
        public Text Result;
        public GameObject[] gamePlayHis;
        public Color[] scoreCardColors;
        public BetChipSTW[] selectedChip;
        public GameObject chipHighLight;
        public Sprite randSpritesDisabled;
        public Button[] secLeftRandom;
        [HideInInspector]
        public GameObject spinWheelCtrl3;
        [HideInInspector]
        public SpinWheelnew spinScriptCS3;
        public InfoPanel infoPanel;
        public GameObject winDialogPrefab;
        public Text balanceTxt, usernameTxt;
        public Image loadingBar;
        public Text currentDateT, gameVersion;

        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle;
        public Toggle printT;
        public Text drawTimeText;
        /// <summary>
        /// Read-only alias that exposes the same auto-claim toggle to other classes.
        /// </summary>
        public Toggle autoClaimTog { get { return autoClaimToggle; } }
        /// <summary>
        /// Mute state. Mute writes the old value into every AudioSource's enabled flag and only
        /// then flips it, so the flag ends up opposite to the state the sources were just given.
        /// </summary>
        public bool muteB = false;

        public Sprite nSprite;

        #region GAME_STATES

        /// <summary>
        /// Gates every Send* bet method and SendClearRequest. It is set false in the last five
        /// seconds of a round and by DisableUI, and set true again by the init and reset responses.
        /// </summary>
        private bool playstatus;
        private bool gameStarted = false;
        private string rules;
        /// <summary>
        /// Per-seat caps used by the default game type and by random bets. A seat key's length
        /// picks the cap: 1 character uses single, 2 uses double and 3 uses triple. All three stay
        /// 0 until UpdateInitResponse sets them.
        /// </summary>
        public int singleBetLimit = 0;
        public int doubleBetLimit = 0;
        public int tripleBetLimit = 0;

        #endregion

        #region MODELS

        /// <summary>
        /// The balance lives on GameController, so every screen reads and writes the same value.
        /// Assigning it does not refresh the label; callers follow up with UpdateBalance.
        /// </summary>
        public int balance { get { return GameController.Instance.balance; } set { GameController.Instance.balance = value; } }
        public int gameTime { get; set; }
        [HideInInspector]
        public int curChip { get; set; }
        public Sprite[] chipSprite { get; set; }
        /// <summary>
        /// Seat counts for the random-bet buttons, by button index. RandBet passes the entry as the
        /// number of distinct seats GenRandomBet should pick, each one getting curChip.
        /// </summary>
        private int[] sec2RandBetChips = new int[] { 2, 4, 6, 8 };
        /// <summary>
        /// Chooses which block of 100 triple seats section 3 random bets draw from. For example,
        /// index 2 gives "200" to "299".
        /// </summary>
        public int tripleBetTabIndex { get; set; }

        /// <summary>
        /// Seat key to total chips placed on it this round. SendAllBetRequest sends this
        /// dictionary, and the countdown refund and Clear empty it.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        /// <summary>
        /// Group key to total chips. It is kept apart from seat bets, is not part of the bet
        /// payload, and is not emptied by Clear.
        /// </summary>
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Snapshot of seatBetDict taken when bets are sent, which the repeat button replays.
        /// previousGroupBet is only counted by ValidateRebet.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// Chips already taken from balance for the current round. A refund adds it back to
        /// balance; a sent bet sets it to zero without a refund.
        /// </summary>
        public int inPlay { get; set; }
        public int singleBetWinChips { get; set; }
        public bool powerSpinMode { get; set; }
        /// <summary>
        /// Power-spin multiplier. UpdateInitResponse forces it to 1 when power mode is off, and
        /// UpdateLuckyResponse treats any value above 1 as power mode.
        /// </summary>
        public int powerSpinValue { get; set; }
        public GameObject winDialog { get; set; }
        #endregion

        #region COROUTINES

        /// <summary>
        /// Handle to the running countdown, so the reset response can stop it before starting a new
        /// one.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Handle to the pending result reveal, so a new lucky-number response can cancel an
        /// earlier one that is still waiting.
        /// </summary>
        private IEnumerator waitForGame;

        #endregion
        /// <summary>
        /// Static seat buttons that clrAction clears. Being static, the list is shared by every
        /// GameSpin and outlives any one of them.
        /// </summary>
        public static List<ButtonSTW> clearbtnSTW = new List<ButtonSTW>();
        /// <summary>
        /// Guards the read-modify-write of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();
        /// <summary>
        /// Spin history keyed by position 0..n-1. Each key is used directly as an index into
        /// gamePlayHis.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        /// <summary>
        /// Candidate seat keys for random bets, one list per section. Start fills them, and
        /// GenRandomBet and ValidateRandBet copy them.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        /// <summary>
        /// Returns the result label's transform, or null when Result is unassigned, using Unity's
        /// object-to-bool check.
        /// </summary>
        public Transform GetResult()
        {
            
            Transform result = null;
            if(this.Result)
            {
                result = this.Result.transform;
            }
            
            return result;
        }

        #region BTN_ACTIONS_LISTENERS
        /// <summary>
        /// Sends the typed ticket ID only when the field is non-empty. A second claimBtn listener,
        /// added in Init, empties the field after this runs.
        /// </summary>
        public void Claim()
        {
            string betIDtxt = ticketIDF.text;
            if (betIDtxt != string.Empty && betIDtxt != null)
            {
                UIManager.Instance.ClaimTicket(betIDtxt);
            }
        }

        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }

        /// <summary>
        /// UIManager.printTicket is the value that counts. This flips it, makes the toggle match,
        /// and saves the choice.
        /// </summary>
        public void PrintToggle()
        {

            if(UIManager.Instance.printTicket)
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


        #endregion

        private void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        /// <summary>
        /// The slot lists must be filled before any random bet is generated. The version label gets
        /// its text while staying hidden.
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
            UpdateGameVersion();
        }

        void Update()
        {
            // Rebuilt every frame as day-month-year followed by 12-hour time with AM/PM.
            currentDateT.text = System.DateTime.Now.ToString("dd-MM-yyyy") + " " + System.DateTime.Now.ToString("hh:mm:ss tt");
        }

        /// <summary>
        /// Wires all listeners and resets round state. Only autoClaimToggle and claimBtn have their
        /// old listeners removed first.
        /// </summary>
        public void Init(string rName)
        {
            autoClaimToggle.isOn = UIManager.Instance.autoClaim;
            autoClaimToggle.onValueChanged.RemoveAllListeners();
            // Any change to the checkbox asks UIManager to flip auto-claim; the new bool value
            // itself is not passed on.
            autoClaimToggle.onValueChanged.AddListener((bool changed) =>
            {
                AutoClaimToggle();
            });
            if(UIManager.Instance.printTicket)
            {
                printT.isOn = true;
            }
            else
            {
                printT.isOn = false;
            }
            printT.onValueChanged.AddListener((bool changed) =>
            {
                PrintToggle();
            });
            claimBtn.onClick.RemoveAllListeners();
            claimBtn.onClick.AddListener(() =>
            {
                Claim();
            });
            // Runs after the Claim listener in order of registration, so the ticket ID is read
            // before the field is emptied.
            claimBtn.onClick.AddListener(() =>
            {
                ticketIDF.text = string.Empty;
            });
            // These dictionaries exist only after Init, so any bet method called earlier would hit
            // a null dictionary.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
            UpdateUserName(GameController.Instance.userName);

            InitSingleBetContainer();

            infoPanel.EnablePanel(false);


            clearBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                ClearBtnPressed();
            });

            rebetBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                RepeatBtnPressed();
            });

            doubleUpBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                DoubleBtnPressed();
            });

            infoBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffects(Effects.BUTTON_STW);
                InfoBtnPressed();
            });

            oddsBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                OddsPressed();
            });

            evensBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayEffects(Effects.BET_STW);
                EvensPressed();
            });

            muteBtn.onClick.AddListener(() =>
            {
                Mute();
            });

            betBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                BetBtnPressed();
            });

            // At round start only odds and evens are usable; clear, double, repeat and bet wait
            // until there is something to act on.
            EnablePlayButton(ButtonType.EVENS, true);
            EnablePlayButton(ButtonType.ODDS, true);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.BET, false);

            ResetHighlight();

            highlight.SetActive(false);

            // Marks the first chip as selected; curChip is then set to that chip's value below.
            selectedChip[0].selected = true;

            // Wires the left random-bet buttons to section 1, pairing button i with seat count
            // sec2RandBetChips[i].
            initRandomBetUI(secLeftRandom, sec2RandBetChips, 1);
            chipSprite = new Sprite[selectedChip.Length];

            for (int i = 0; i < selectedChip.Length; i++)
            {
                chipSprite[i] = selectedChip[i].GetComponent<Image>().sprite;
            }
            curChip = selectedChip[0].chips;

            // The wheel must have a direct child named innerWheel, or Find returns null and the
            // next line throws.
            spinWheelCtrl3 = wheel.transform.Find("innerWheel").gameObject;
            spinScriptCS3 = (SpinWheelnew)spinWheelCtrl3.GetComponent(typeof(SpinWheelnew));

            // winDialog refers to the scene object held in winDialogPrefab, not a copy, and
            // OnDestroy destroys that object.
            winDialog = winDialogPrefab;
            winDialog.SetActive(false);
        }

        public void ResetHighlight()
        {
            highlight.GetComponent<HighlightSTW>().Reset();
        }

        public void Mute()
        {
            // FindObjectsOfType only returns components on active objects, so audio sources
            // activated later keep their own enabled state.
            AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
            foreach (AudioSource a in audioSources)
            {
                a.enabled = muteB;
            }
            muteB = !muteB;

            // For example, the first press disables every source, sets muteB true, shows muteOn
            // and calls AudioManager.Mute(false).
            if (muteB)
            {
                muteBtn.GetComponent<Image>().sprite = muteOn;
            }
            else
            {
                muteBtn.GetComponent<Image>().sprite = muteOff;
            }
            AudioManager.Instance.Mute(!muteB);
                
        }
        /// <summary>
        /// Fill grows as the remaining time shrinks: 45 seconds left gives (60 - 45) / 60 = 0.25,
        /// and 0 seconds left gives a full bar.
        /// </summary>
        public void UpdateTimerBar(float time)
        {
            float dt = 60f - time;
            loadingBar.fillAmount = dt / 60;
        }

        private void UpdateUserName(string data)
        {
            usernameTxt.text = "Welcome, " + data;
        }

        /// <summary>
        /// Only shows the value and forwards it to UIManager; it does not assign the balance
        /// property.
        /// </summary>
        public void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        /// <summary>
        /// The chip and button are copied into locals inside the loop, so each lambda captures its
        /// own pair rather than the shared loop index. secRandBetChips needs at least as many
        /// entries as there are buttons.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips, int section)
        {

            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                Button randButton = randButtons[i];
                randButtons[i].onClick.AddListener(() => RandBet(section, randomChip, randButton));
            }
        }

        /// <summary>
        /// Only FULL passes silently; PARTIAL and NONE both show the not-enough-points alert. When
        /// GenRandomBet catches an exception, its totalBet and budget are both 0, so it returns
        /// FULL and only OnError's alert appears.
        /// </summary>
        public void RandBet(int section, int randomChip, Button button)
        {
            Debug.Log("section: " + section + ", chip: " + randomChip);
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RandomBet result = GenRandomBet(section, randomChip, (ex) =>
            {
                OnError(ex);
            });

            var genAll = false;
            var genPart = false;
            switch (result)
            {
                case RandomBet.FULL:
                    genAll = true;
                    break;
                case RandomBet.PARTIAL:
                    genAll = true;
                    genPart = true;
                    break;
                case RandomBet.NONE:
                    genAll = false;
                    break;
            }

            if (!genAll || genPart)
            {
                Debug.Log("show warning " + result);
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);

                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }
        public void Quit()
        {

        }

        /// <summary>
        /// MaxLimitReachedException gets the limit message. Every other exception, including
        /// NotEnoughCoinsException and any runtime error, gets the not-enough-points text.
        /// </summary>
        public void OnError(Exception e)
        {
            //Custom Actions for errors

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
        /// Resets every random-bet button to the disabled sprite after bets are cleared.
        /// </summary>
        public void OnClearLeftRandom()
        {
            var loopCount = 0;
            foreach (Button randBtn in secLeftRandom)
            {
                randBtn.GetComponent<Image>().sprite = randSpritesDisabled;
                loopCount++;
            }
        }

        /// <summary>
        /// Rebuilds the single-bet row as slots 1 to 9 followed by 0. Each slot is named by its
        /// digit, which HighlightWonNumber relies on when it finds the winning slot by name.
        /// </summary>
        public void InitSingleBetContainer()
        {
            foreach (Transform child in singleBetContainer.transform)
            {
                Destroy(child.gameObject);
            }
            string tempString = string.Empty;
            for (int i = 1; i < 10; i++)
            {
                if (i % 2 == 0)
                {
                    tempString = tempString == string.Empty ? "red" : string.Empty;
                }
                GameObject go = Instantiate(singleBetSlotPrefab);
                go.GetComponent<Animator>().enabled = false;
                go.GetComponent<Outline>().enabled = false;
                GridLayoutGroup grid = singleBetContainer.GetComponent<GridLayoutGroup>();
                go.transform.SetParent(singleBetContainer.transform);
                go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                go.transform.GetChild(0).GetComponent<Text>().text = i.ToString();
                go.transform.GetChild(0).GetComponent<Outline>().enabled = false;
                go.name = i.ToString();
            }
            // The zero slot is added last, so it sits after 9 in the grid's layout order.
            GameObject go0 = Instantiate(singleBetSlotPrefab);
            GridLayoutGroup grid0 = singleBetContainer.GetComponent<GridLayoutGroup>();
            go0.transform.SetParent(singleBetContainer.transform);
            go0.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go0.GetComponent<Animator>().enabled = false;
            go0.GetComponent<Outline>().enabled = false;
            go0.transform.GetChild(0).GetComponent<Text>().text = 0.ToString();
            go0.transform.GetChild(0).GetComponent<Outline>().enabled = false;
            go0.name = 0.ToString();

        }

        /// <summary>
        /// GameObject.Find searches the whole scene by name, returns the first active match, and
        /// returns null when none exists.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }

        /// <summary>
        /// Needs a number of at least three characters. Highlight passes the lucky number three
        /// times over, so "7" arrives as "777" and character 2 selects slot "7".
        /// Find(...).gameObject throws if no slot has that name.
        /// </summary>
        public void HighlightWonNumber(string number, int totalWin, int singleWin, int doubleWin, int tripleWin)
        {
            singleBetWinChips = 0;

            string outerWheelNumber = number;
            string midWheelNumber = number.Substring(1, 2);

            string innerWheelNumber = number.Substring(2, 1);
            GameObject seatSingle = singleBetContainer.transform.Find(innerWheelNumber).gameObject;
            GameController gc = GameController.Instance;

            // Only the single-bet win decides whether the win message and dialog appear; the
            // total, double and triple amounts are not used here.
            singleBetWinChips = singleWin;
            if (singleBetWinChips > 0)
            {
                UpdateStatusMsg(Constants.YOU_WIN);
                StartCoroutine(winHighLight(1, singleBetWinChips));

            }

            // Once the result is shown, the second blocker is lifted and the close and info
            // buttons come back.
            ButtonBlocker2.gameObject.SetActive(false);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Delays the win sound and dialog by 3 seconds after the highlight starts.
        /// </summary>
        IEnumerator winHighLight(int seat, int bet)
        {
            yield return new WaitForSeconds(3f);
            AudioManager.Instance.PlayEffects(Effects.WIN);
            ShowWinDialog();
        }
      

        /// <summary>
        /// The dialog is deactivated first so its animator and scale start fresh. It then grows
        /// from 0.1 to full size over 0.75 s. CloseWinDialog is scheduled by method name through
        /// Invoke, so renaming that method silently stops the auto-close.
        /// </summary>
        public void ShowWinDialog()
        {
            winDialog.SetActive(false);
            WindialogSTW windialogSTW = winDialog.GetComponent<WindialogSTW>();
            windialogSTW.SetWinData(singleBetWinChips.ToString(), powerSpinValue);
            windialogSTW.EnableDialog(true);
            winDialog.GetComponent<Animator>().Play("WindialogOpen");
            winDialog.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            winDialog.SetActive(true);
            LeanTween.scale(winDialog, new Vector3(1, 1, 1), 0.75f);
            Invoke("CloseWinDialog", 5.5f);
        }

        public void CloseWinDialog()
        {
            winDialog.GetComponent<Animator>().Play("WindialogClose");
        }

        IEnumerator test(GameObject panelTab, string number, bool tripleBetWon)
        {
            yield return new WaitForSeconds(0.5f);
            GameObject seatObj = panelTab.transform.Find("InnerFrame").Find(number).gameObject;
            GameController gameController = GameController.Instance;
        }

        /// <summary>
        /// Enabling swaps in the enabled sprite, while disabling only turns off interactable, so
        /// any disabled look comes from the Button's own transition. BET reuses the rebet sprite,
        /// and button types without a case change nothing.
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
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                    {
                        rebetBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
                    }
                    rebetBtn.interactable = enable;
                    break;
                case ButtonType.ODDS:
                    if (enable)
                    {
                        oddsBtn.GetComponent<Image>().sprite = oddsBtnEnabled;
                    }
                    oddsBtn.interactable = enable;
                    break;
                case ButtonType.EVENS:
                    if (enable)
                    {
                        evensBtn.GetComponent<Image>().sprite = evensBtnEnabled;
                    }
                    evensBtn.interactable = enable;
                    break;
                case ButtonType.BET:
                    if (enable)
                    {
                        betBtn.GetComponent<Image>().sprite = rebetBtnEnabled;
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
        /// The text is parsed to pick the card colour, and a failed parse (for example empty text
        /// from ClearHistory) gives 0, so the first colour is used. A bonus above 1 shows the badge
        /// sprite at bonus - 1, so bonus 3 uses sprite index 2; otherwise the badge is hidden and
        /// reset to nSprite.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data,int bonus)
        {
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                int number;
                int.TryParse(data, out number);
                gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[number];
                if (bonus > 1)
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.GetComponent<WheelSTW>().powerValSprite[(bonus == 0) ? 0 : bonus - 1];
                }
                else
                {
                    gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);
                    gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = nSprite;
                }

            }
        }

        /// <summary>
        /// Raises the label's bottom edge by 20 units to make room for a power image; nothing shown
        /// here resets that offset.
        /// </summary>
        public void UpdatePowerImage(int index, string data)
        {
            if (gamePlayHis.Length > 0)
            {
                gamePlayHis[index].transform.GetChild(0).GetComponent<RectTransform>().offsetMin = new Vector2(0f, 20f);
                gamePlayHis[index].transform.GetChild(0).GetComponent<Text>().text = data;
                int number;
                int.TryParse(data, out number);
                gamePlayHis[index].GetComponent<Image>().color = scoreCardColors[number];
            }
        }

        public void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        /// <summary>
        /// Inserts "SW" in the middle of the ID, with the extra character going to the second half:
        /// "12345" has lenDiv2 = 2, giving "12SW345". IDs shorter than two characters get the
        /// suffix only, so "7" becomes "7SW".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int lenDiv2 = roomid.Length / 2;
                string firstHalf = roomid.Substring(0, lenDiv2);
                string secondHalf = roomid.Substring(lenDiv2, roomid.Length - lenDiv2);
                roomid = firstHalf + "SW" + secondHalf;
            }
            else
            {
                roomid = roomid + "SW";

            }
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// Integer division runs before Floor, so 125 seconds shows "02:05". With hide set, neither
        /// the text nor the bar changes.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                string minutes = Mathf.Floor(sec / 60).ToString("00");
                string seconds = Mathf.Floor(sec % 60).ToString("00");
                txtTimer.text = minutes + ":" + seconds;

                UpdateTimerBar(sec);
            }

        }

        public void UpdateInPlayChips(int inp)
        {
            txtInPlay.text = System.Convert.ToString(inp);
        }

        /// <summary>
        /// True opens betting with the place-chips message and sound and lifts the blockers. False
        /// shows no-more-play and blocks input.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);

            if (flag == false)
            {
                EnableBlocker(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                EnableBlocker(false);
            }

        }

        /// <summary>
        /// ButtonBlocker is required, while ButtonBlocker2 is optional and skipped when unassigned.
        /// </summary>
        public void EnableBlocker(bool enabled)
        {
            if (enabled) {
                ButtonBlocker.gameObject.SetActive(true);
                if (ButtonBlocker2) {
                    ButtonBlocker2.gameObject.SetActive(true);
                }
            } else {
                if (ButtonBlocker2) {
                    ButtonBlocker2.gameObject.SetActive(false);
                }
                ButtonBlocker.gameObject.SetActive(false);
            }
        }

        public void UpdateWonChips(string chips)
        {
            winTxt.text = chips;
        }

        #region BTN_ACTIONS

        /// <summary>
        /// The refund only happens while playstatus is true, but repeat is re-enabled whenever a
        /// snapshot exists, even when play is closed.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest();
            if (previousBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
        }

        /// <summary>
        /// Repeat is disabled before the request, so each snapshot can be replayed with one press
        /// until something enables it again.
        /// </summary>
        public void RepeatBtnPressed()
        {
            EnablePlayButton(ButtonType.REPEAT, false);
            SendRebetRequest((ex) =>
            {
                OnError(ex);
            });
        }

        public void InfoBtnPressed()
        {
            infoPanel.OnInfoPressed();
        }

        public void DoubleBtnPressed()
        {
            SendDoubleRequest((ex) =>
            {
                OnError(ex);
            });
        }

        /// <summary>
        /// Places curChip on the odd single seats 1, 3, 5, 7 and 9. Only the name argument decides
        /// which seats; repeat is disabled whether or not the bet succeeds.
        /// </summary>
        public void OddsPressed()
        {
            SendBetArrayRequest(1, true, 1, "O", (ex) =>
            {
                OnError(ex);
            });

            EnablePlayButton(ButtonType.REPEAT, false);
        }

        /// <summary>
        /// Same as odds but on the even seats 0, 2, 4, 6 and 8.
        /// </summary>
        public void EvensPressed()
        {
            SendBetArrayRequest(1, true, 1, "E", (ex) =>
            {
                OnError(ex);
            });

            EnablePlayButton(ButtonType.REPEAT, false);
        }

        /// <summary>
        /// The order matters: bets are sent while seatBetDict still holds them. The clear then
        /// zeroes inPlay without a refund, so the sent chips stay deducted from balance, and
        /// finally empties the board.
        /// </summary>
        public void BetBtnPressed()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }
        #endregion

        /// <summary>
        /// An empty message is ignored. Any other message also opens the instruction panel for 3
        /// seconds.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            if (msg != string.Empty)
            {
                txtMsg.text = msg;
                ShowInstructionpanel();
            }
        }

        public void UpdateResult(string data)
        {
        }

        public void CancelTweens()
        {
            wheel.GetComponent<WheelSTW>().CancelTweens();
        }

        /// <summary>
        /// These wrappers forward to WheelSTW with the arguments swapped to value first, then mode.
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

        public void ShowInstructionpanel()
        {
            instructionPanel.gameObject.SetActive(true);
            Invoke("hideInstruction", 3f);
        }

        void hideInstruction()
        {
            instructionPanel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Destroys the win dialog scene object along with this component.
        /// </summary>
        void OnDestroy()
        {
            Destroy(winDialog);
        }

        #region SFS_RESPONSES

        /// <summary>
        /// The parameters gameTime and balance shadow the properties, so only the this.-qualified
        /// assignments change state.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            GameController.Instance.responceTime = System.DateTime.Now;
            // Corrects the remaining time for round-trip delay. With 40 s reported and the
            // response arriving 2.6 s after the request, (int)2.6 = 2 gives 38. The correction is
            // skipped when the round has no time left.
            TimeSpan diffTime = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                gameTime = gameTime - (int)diffTime.TotalSeconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");
            string prevResult = string.Empty;

            int i = 0;

            spinHistoryDict.Clear();
            i = 0;
            // Entry 0 sets the wheel's resting position immediately. Convert.ToInt32 throws if its
            // luckyNo is not numeric.
            foreach (SpinHistory model in spinHistory)
            {
                spinHistoryDict.Add(i, model);
                if (i == 0)
                {
                    prevResult = model.luckyNo;
                    int value = System.Convert.ToInt32(prevResult);
                    spinScriptCS3.temp = value;
                    spinScriptCS3.startRotationImmediate(prevResult, 3);
                }
                i++;
            }

            ShowSpinHistory();

            // Joining with five seconds or less left opens the round closed, matching the
            // countdown's no-more-bets point.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI();
            }
            else
            {
                playstatus = true;
            }

            // This first call shows the passed balance before it is stored; the later pair stores
            // it on GameController and shows it again.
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
            // When power mode is off, the value is forced to 1, so later code can treat 1 as "no
            // multiplier".
            if (powerSpinMode)
            {
                this.powerSpinValue = powerSpinValue;
            }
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
        /// Power mode is derived from the value alone (above 1 means on); the powerSpinM argument
        /// is not used.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount,
            TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1)
            {
                powerSpinMode = true;
            }
            else
            {
                powerSpinMode = false;
            }

            // The history dictionary is replaced now, but the cards are redrawn only when
            // Highlight calls ShowSpinHistory after the spin.
            UpdateSpinHistory(spinHistory);

            // A new result cancels a reveal that is still waiting, so at most one WaitForGameOver
            // runs.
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
        /// Starts the next round. The old countdown is stopped and a fresh enumerator created; then
        /// state, buttons, timer and draw time are reset, and the countdown starts only at the end,
        /// once gameTime holds the new round's value.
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
            // Called before playstatus is forced true, so the first call can briefly show
            // no-more-play; the second call leaves betting open.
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
            UpdateTimer(gameTime);
            UpdateDrawTime(rData.nextSpin);
            GameController.Instance.lagProcessed = false;
            highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            // By this point inPlay is 0 and playstatus is true, so this refunds nothing but still
            // clears the board.
            SendClearRequest();
            // The new enumerator has not started yet, so stopping it is a no-op before it is
            // started.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);

        }

        /// <summary>
        /// A ticket ID of "0" means the save failed; otherwise the ID is appended to the saved
        /// message and printed when printing is on. The server's balance replaces the local one in
        /// both cases.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
            }
            Debug.Log(ticketID + " bet saved");
            if (ticketID == "0")
                UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
            else
            {
                UpdateStatusMsg(Constants.TICKET_SAVED + ticketID);

                if (UIManager.Instance.printTicket)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED, 0);
                }
            }

            string createdTime = System.DateTime.Now.ToString("MM-dd-yyyy hh:mm tt");
            this.balance = balance;
            UpdateBalance(balance);
        }

        /// <summary>
        /// IDs "0" and "1" both mean the claim was rejected, and the balance is left unchanged. On
        /// success, every history entry with that ticket ID is printed when printing is on.
        /// </summary>
        public void UpdateClaimTicketResponse(string ticketID,int bal)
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
                    foreach (var game in GameController.Instance.gameHistory)
                    {
                        if (game.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(game, PrintType.CLAIM, 0);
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

        /// <summary>
        /// Makes both auto-claim controls usable again after the server answers.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC)
        {
            Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
            autoClaimToggle.interactable = true;
            UIManager.Instance.autoClaimCheckBox.interactable = true;
            Debug.Log(autoC + " auto claim");
        }

        /// <summary>
        /// Printing goes through LoadHistory, which downloads the history and then prints each
        /// ticket listed in allClaimTickets.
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

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }

        /// <summary>
        /// The server's balance is applied even when cancellation fails ("0"). Afterwards the
        /// matching multi-bet is dropped from history; with duplicate IDs the last match is
        /// removed, and with none, Remove(null) finds nothing and changes nothing.
        /// </summary>
        public void UpdateDeleteResponse(string tid,int balance)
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
                    foreach (var game in GameController.Instance.gameHistory)
                    {
                        if (game.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(game, PrintType.CANCEL,0);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            MultiBet multibet = null;
            foreach (MultiBet item in GameController.Instance.multiBetHistory)
            {
                if (item.ticketID == tid)
                {
                    multibet = item;
                }
            }
            GameController.Instance.multiBetHistory.Remove(multibet);
        }

        public void UpdateBetResponse( int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse()
        {

        }

        /// <summary>
        /// Blocks input without a status message, sends whatever is on the board, and zeroes inPlay
        /// without a refund, because those chips are now in the sent bet.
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
        #endregion

        /// <summary>
        /// Ticks once a second until time runs out or gameStarted turns false. At exactly 5 seconds
        /// left, every pending chip is refunded and the board is cleared. For example, from 8
        /// seconds the ticks reach 7, 6 and then 5, and the refund fires there. A countdown that
        /// starts at 5 or below never lands on 5, so no refund happens.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1.0f);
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
                        UpdateInPlayChips(inPlay);
                        UpdateBalance(balance);
                        Clear();
                        AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                        UpdateStatusMsg(Constants.NO_MORE_PLAY);
                    }
                }

                // Reaching zero ends the loop and marks the round over, which WaitForGameOver is
                // also polling for.
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Decrements under the lock and clamps at zero, so a large step never leaves a negative
        /// time.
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

        #region CLEAR
        /// <summary>
        /// Clears every registered seat button while summing their amounts from seatBetDict. When
        /// called through Clear, the dictionary is already empty, so the sum is 0 and clear and
        /// double are always disabled.
        /// </summary>
        public void clrAction()
        {
            int totalBet = 0;
            foreach (ButtonSTW button in clearbtnSTW)
            {
                button.clear();
                if (seatBetDict.ContainsKey(button.seat))
                {
                    totalBet += seatBetDict[button.seat];
                }
            }

            OnClearLeftRandom();

            if (totalBet <= 0)
            {
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
            }
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Tweens the image colour over 0.3 s and skips a null image.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        #endregion

        #region DisableUI
        /// <summary>
        /// With notification, UpdateMsg(false) shows no-more-play and blocks input; without it,
        /// only the blockers turn on. Either way the info dialog closes and every play button and
        /// the close-game button are disabled.
        /// </summary>
        void DisableUI(bool notification = true)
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
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.INFO, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            EnablePlayButton(ButtonType.ODDS, false);
            EnablePlayButton(ButtonType.EVENS, false);
            EnablePlayButton(ButtonType.BET, false);
        }
        #endregion

        /// <summary>
        /// Empties seat bets only; groupBetDict keeps its entries.
        /// </summary>
        public void Clear()
        {
            seatBetDict.Clear();
            clrAction();
        }

        /// <summary>
        /// Waits frame by frame until the countdown reaches zero, so the spin never starts while
        /// betting time remains. With a win, the server balance is stored immediately, but the win
        /// label fills in 11 s later.
        /// </summary>
        IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
        {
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
        /// Keeps the win label blank for 11 s, about when Highlight reveals the result at 10 s.
        /// </summary>
        IEnumerator updateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString();
        }

        /// <summary>
        /// Chooses `chip` distinct seats from the section and offers curChip on each. Chips already
        /// on that section's seats count toward the budget because they will be replaced. For
        /// example, balance 20, 10 already placed, curChip 10 and 4 seats give a budget of 30 and
        /// running totals 10, 20, 30, 40: three bets are kept and totalBet 40 exceeds the budget,
        /// so the result is PARTIAL.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, System.Action<System.Exception> onError)
        {
            int totalBet = 0;

            var betArray = new SFSArray();

            var toPrevRandBet = 0;
            int budget = 0;

            try
            {
                ValidateRandBet(section, chip);
                List<string> availableBetList = null;
                List<string> randomBetList = new List<string>();
                int minVal = 0;
                int maxVal = 0;

                if (section == 1)
                {
                    minVal = 0;
                    maxVal = section1Slots.Count;
                    availableBetList = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    minVal = 0;
                    maxVal = section2Slots.Count;
                    availableBetList = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    // Section 3 covers only the current tab's 100 seats: tab 2 takes indexes 200
                    // to 299 of section3Slots.
                    minVal = (tripleBetTabIndex) * 100;
                    maxVal = (tripleBetTabIndex + 1) * 100;
                    availableBetList = new List<string>();
                    for (int i = minVal; i < maxVal; i++)
                    {
                        availableBetList.Add((section3Slots[i]).ToString());
                    }
                }
                else if (section == 4)
                {
                    minVal = 0;
                    maxVal = section4Slots.Count;
                    availableBetList = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    minVal = 0;
                    maxVal = section5Slots.Count;
                    availableBetList = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    minVal = 0;
                    maxVal = section6Slots.Count;
                    availableBetList = new List<string>(section6Slots);
                }

                List<string> prevRandBetSeats = new List<string>();

                //Calc prev randBet to subract later
                foreach (string seat in availableBetList)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        toPrevRandBet += seatBetDict[seat];
                        prevRandBetSeats.Add(seat);
                    }
                }

                // Each pick is removed from the pool so no seat repeats. Asking for more seats
                // than the pool holds makes Random.Range(0, 0) return 0 on an empty list, and the
                // indexer throws, which reaches onError.
                for (int i = 0; i < chip; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, availableBetList.Count);
                    string slot = availableBetList[randomIndex];
                    randomBetList.Add(slot);
                    availableBetList.Remove(slot);
                }

                foreach (string slot in randomBetList)
                {
                    // totalBet counts every pick, including those over budget, so the return check
                    // below can tell FULL from PARTIAL.
                    totalBet += curChip;

                    if (totalBet <= (balance + toPrevRandBet)) // generate as much bet as can
                    {
                        ISFSObject betObj = new SFSObject();
                        betObj.PutText("seat", slot);
                        betObj.PutInt("bet", curChip);

                        betArray.AddSFSObject(betObj);
                    }
                }

                budget = balance + toPrevRandBet;
                SendRandomBetRequest(section, betArray, tripleBetTabIndex, toPrevRandBet, prevRandBetSeats, totalBet, toPrevRandBet);
            }
            catch (System.Exception e)
            {
                // A section outside 1 to 6 leaves the list null, and that error also arrives here.
                onError.Invoke(e);
            }

            if (totalBet <= budget)
            {
                return RandomBet.FULL; //generate all bets
            }
            else if (betArray.Count > 0)
            {
                return RandomBet.PARTIAL; // generate fract of bet
            }
            else
            {
                return RandomBet.NONE; // gen no bet
            }
        }

        /// <summary>
        /// Expects a ButtonSTW at BetContainer/seatNo and sets its display to the given amount.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>())
            {
                ButtonSTW seat = GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>();
                seat.OnUndo(chip);
            }
        }

        /// <summary>
        /// Changing any seat hides the last win label. The seat object must exist under
        /// BetContainer, or GetComponent is called on null.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            ButtonSTW seat = GameObject.Find("BetContainer/" + seatNo).GetComponent<ButtonSTW>();

            if (seat)
            {
                seat.valueUpdates(chip, false);

            }
        }

        /// <summary>
        /// Only replaces the dictionary; the cards are redrawn later by ShowSpinHistory.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> spinHistory)
        {
            spinHistoryDict.Clear();
            SFSArray array = new SFSArray();
            int i = 0;
            foreach (var item in spinHistory)
            {
                spinHistoryDict.Add(i, item);
                i++;
            }
        }

        /// <summary>
        /// Each dictionary key doubles as a card index, so there can be no more entries than
        /// gamePlayHis slots.
        /// </summary>
        public void ShowSpinHistory()
        {
            string num = string.Empty;
            foreach (var item in spinHistoryDict)
            {
                num = item.Value.luckyNo;
                int bSpin = item.Value.bonusSpin;
                UpdateGamePlayHistory(item.Key, num, bSpin);
            }
        }

        /// <summary>
        /// All three wheel values parse the same string, and leading zeros are lost, so "07" spins
        /// to 7 and is highlighted as "777". int.Parse throws on non-numeric input.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            wheel.GetComponent<WheelSTW>().CancelTweens();

            string num = luckyNo;
            int outer = int.Parse(num);
            int mid = int.Parse(num);
            int inner = int.Parse(num);

            GameController.Instance.wheelSpinSound.Play();
            Result.text = " ";
            spinScriptCS3.temp = inner;
            ShowResultTxt(num,totalWon);
            spinScriptCS3.startRotation(inner.ToString(), 3);
            if (GameController.Instance.playerBonus)
            {
                wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("2xAnim");
            }
            else
            {
                wheel.GetComponent<WheelSTW>().StartCenterWheelRotation("Idle");
            }
            StartCoroutine(Highlight(outer.ToString(), mid.ToString(),inner.ToString(), totalWon, single, doubleW,triple));

        }

        /// <summary>
        /// Timeline from spin start: the power-mode scale at 6 s, the highlight and win check at 10
        /// s, and the highlight hidden at 16 s. Coins are thrown only when the single-bet win is at
        /// least 900.
        /// </summary>
        IEnumerator Highlight(string outer,string mid,string inner,int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            //some delay after spinning
            yield return new WaitForSeconds(1f);

            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(4f);
            highlight.GetComponent<HighlightSTW>().frame.SetActive(true);
            highlight.GetComponent<HighlightSTW>().PlayHighlightAnim();
            highlight.GetComponent<HighlightSTW>().HighLightBG.SetActive(true);
            GameController.Instance.wheelSpinSound.Stop();

            HighlightWonNumber(outer+ mid+inner, totalWon, single, doubleW, triple);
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
        /// Hides the result and the power image during the spin; Res shows the number again after 8
        /// s.
        /// </summary>
        void ShowResultTxt(string number,int totalWin)
        {
            
            Result.gameObject.SetActive(false);
            wheel.GetComponent<WheelSTW>().powerSpinImg.gameObject.SetActive(false);
            Result.text = number;
            StartCoroutine(Res(number, totalWin));
        }

        IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3f);
            UpdateResult(number);
        }

        /// <summary>
        /// Uses real time, so it ignores Time.timeScale. Any chips still in play are refunded
        /// through ClearBtnPressed if the round is open. Earlier tweens on the label are cancelled
        /// before it pops from zero to full size over 0.3 s.
        /// </summary>
        IEnumerator Res(string number,int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);
            ClearBtnPressed();
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0f, 0f, 0f), 0f).setOnComplete(() => {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1f, 1f, 1f), 0.3f);
            });
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// Blanks ten cards, so gamePlayHis needs at least ten entries whenever it is not empty.
        /// </summary>
        public void ClearHistory()
        {
            
            for (int i = 0; i < 10; i++)
            {
                UpdateGamePlayHistory(i, string.Empty,1);
            }
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Clears history, then the board, then resets the selected chip value.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();

        }

        /// <summary>
        /// Setting gameStarted false ends the countdown loop at its next tick.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        /// <summary>
        /// Restores curChip to the first chip's value; the chip highlight is not touched here.
        /// </summary>
        public void Reset()
        {
            if (selectedChip != null)
            {
                curChip = selectedChip[0].chips;
            }
        }

        #region Generate PreBets

        /// <summary>
        /// Section 1 holds the single seats "0" to "9".
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }

        }

        /// <summary>
        /// Section 2 holds two-digit seats "00" to "99".
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Section 3 holds "000" to "999": ten tabs of 100 seats, indexed by tripleBetTabIndex.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Section 4 has twelve two-digit seats: 00-03, 10-13 and 20-23.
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
        /// Section 5 has sixteen two-digit seats: 00-03, 10-13, 20-23 and 30-33.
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
        /// The number is appended without padding, so the keys mix lengths: "00" to "09" are two
        /// characters, while "010" to "012" are three and fall under the triple limit.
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

        #endregion


        #region SFS_CLIENT_REQUESTS

        /// <summary>
        /// Balance and inPlay move by lastBet unconditionally, but the seat entry changes only when
        /// lastBet is positive. For example, a seat holding 30 with lastBet 10 shows 20. A group
        /// undo needs the key to exist in groupBetDict, or the indexer throws.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            SFSObject data = new SFSObject();
            data.PutText("seatno", seat);
            data.PutInt("lastbet", lastBet);
            data.PutUtfString("cmd", "clrsb");
            balance = balance + lastBet;
            inPlay = inPlay - lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (lastBet > 0)
            {
                if (Group)
                {
                    int chip = groupBetDict[seat];
                    Debug.Log(chip + " netCHip" + seat + " " + groupBetDict[seat]);
                    chip = chip - lastBet;
                    groupBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
                else
                {
                    int chip = seatBetDict[seat];
                    chip = chip - lastBet;
                    seatBetDict[seat] = chip;
                    OnUndo(seat, chip);
                }
            }
        }

        /// <summary>
        /// Each entry is subtracted from seatBetDict, not groupBetDict, and the seat must already
        /// be a key. Seats left at 0 stay in the dictionary, so the buttons are disabled only when
        /// it is fully empty.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject data = new SFSObject();
            int chip = 0;
            data.PutSFSArray("undobets", betArray);
            data.PutUtfString("cmd", "clrmb");
            int totalChipReq = 0;

            if (betArray != null)
            {
                if (betArray.Count > 0)
                {
                    foreach (SFSObject obj in betArray)
                    {
                        int bet = obj.GetInt("bet");
                        string seat = obj.GetText("seat");
                        totalChipReq += bet;

                        chip = seatBetDict[seat];
                        chip = chip - bet;
                        seatBetDict[seat] = chip;
                        OnUndo(seat, chip);
                    }
                }
            }

            balance = balance + totalChipReq;
            inPlay = inPlay - totalChipReq;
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
        /// With betClr set, the chips were just sent, so inPlay is dropped without a refund;
        /// otherwise inPlay goes back to balance. Nothing happens while play is closed.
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
                    balance = balance + inPlay;
                    inPlay = 0;
                    UpdatePlayForChips(inPlay);
                    UpdateBalance(balance);
                }
                Clear();
            }

        }

        /// <summary>
        /// Seats are taken in dictionary order (seat bets first, then group bets) while the running
        /// total of current bets fits in the balance. For example, balance 50 with three seats of
        /// 20 gives totals 20, 40 and 60, so only the first two double. Each doubled seat costs its
        /// old amount again.
        /// </summary>
        public void SendDoubleRequest(System.Action<System.Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();

                    SFSObject data = new SFSObject();
                    data.PutUtfString("cmd", "double");
                    int totalChipReq = 0;

                    List<string> validSeats = new List<string>();
                    foreach (var item in seatBetDict)
                    {
                        totalChipReq += item.Value;
                        if (totalChipReq <= balance)
                        {
                            validSeats.Add(item.Key);
                        }
                    }

                    foreach (var item in groupBetDict)
                    {
                        totalChipReq += item.Value;
                        if (totalChipReq <= balance)
                        {
                            validSeats.Add(item.Key);
                        }
                    }

                    int successfulDoubleBet = 0;
                    bool maxLimitReached = false;
                    foreach (string seat in validSeats)
                    {
                        bool limitReached = false;
                        int initChips = 0;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            initChips = seatBetDict[seat];
                        }
                        else
                        {
                            initChips = groupBetDict[seat];
                        }

                        int final = initChips * 2;

                        // For JJ1 and Game16C, going over the cap throws, ending the loop and
                        // reaching onError. For RT1 and the default type, a seat over its cap
                        // keeps its bet and only raises the limit message.
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.GameJJ1:
                                if (final > 10000)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case GameType.Game16C:
                                if (final > 10000)
                                {
                                    throw new MaxLimitReachedException();
                                }
                                break;
                            case GameType.RT1:
                            if (final > 5000)
                            {
                                limitReached = true;
                            }
                            break;
                            default:

                            if (seat.Length == 1)
                            {
                                if (final > singleBetLimit)
                                {
                                    limitReached = true;
                                }
                                
                            }
                            else if (seat.Length == 2)
                            {
                                if (final > doubleBetLimit)
                                {
                                    limitReached = true;
                                }
                            }
                            else if (seat.Length == 3)
                            {
                                if (final > tripleBetLimit)
                                {
                                    limitReached = true;
                                }
                            }
                            break;
                        }
                        if (!limitReached)
                        {
                            UpdateChipsOnSeat(seat, final);
                            if (isGroupKey(seat))
                            {
                                groupBetDict[seat] = final;
                            }
                            else
                            {
                                seatBetDict[seat] = final;
                            }

                            successfulDoubleBet = successfulDoubleBet + initChips;
                        }
                        else
                        {
                            maxLimitReached = limitReached;
                        }
                    }

                    Debug.Log("chipsRequired: " + totalChipReq + ", balance: " + balance);
                    // A total above the balance means some seats were skipped for lack of points.
                    if (totalChipReq > balance)
                    {
                        UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }

                    if (maxLimitReached)
                    {
                        UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }

                    balance = balance - successfulDoubleBet;
                    inPlay = inPlay + successfulDoubleBet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (System.Exception e)
                {
                    onError.Invoke(e);
                }
            }
        }

        /// <summary>
        /// For JJ1 and Game16C, only the seven listed keys are groups. For RT1, "0" to "37" are
        /// plain seats and every other key is a group. Any other game type has no groups.
        /// </summary>
        private bool isGroupKey(string key)
        {
            bool isGroup = false;
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                    {
                        isGroup = true;
                    }
                    else
                    {
                        isGroup = false;
                    }
                    break;
                case GameType.Game16C:
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" || key == "AS")
                    {
                        isGroup = true;
                    }
                    else
                    {
                        isGroup = false;
                    }
                    break;
                case GameType.RT1:
                    if(key == "0" || key == "37" || key == "1" || key == "2" || key == "3" || key == "4" || key == "5" || 
                        key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" || 
                        key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" || 
                        key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" || 
                        key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" || 
                        key == "34" || key == "35" || key == "36")
                    {
                        isGroup = false;
                    }
                    else
                    {
                        isGroup = true;
                    }
                    break;
            }
            return isGroup;
        }

        /// <summary>
        /// Validation comes before any state change, so a rejected bet leaves balance and the board
        /// untouched. For example, curChip 10 on seat "5", which already holds 20, shows 30.
        /// </summary>
        public void SendBetRequest(string seat, System.Action<System.Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int chip = curChip;

                    ValidateSingleBet(chip, seat);

                    inPlay += chip;
                    balance -= chip;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int newChip = 0;
                    if (seatBetDict.ContainsKey(seat))
                    {
                        newChip = seatBetDict[seat];
                    }
                    newChip += chip;

                    seatBetDict[seat] = newChip;

                    UpdateChipsOnSeat(seat, newChip);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }

            }
        }

        /// <summary>
        /// The amount is stored under the seat key but shown on the object named GroupName.
        /// Validation counts both the seat's and the group's existing totals.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, System.Action<System.Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            if (playstatus)
            {
                try
                {
                    int chip = curChip;

                    ValidateSingleBet(curChip, seat, true);

                    inPlay += chip;
                    balance -= chip;

                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int newChip = 0;
                    if (groupBetDict.ContainsKey(seat))
                    {
                        newChip = groupBetDict[seat];
                    }
                    newChip += chip;

                    groupBetDict[seat] = newChip;

                    UpdateChipsOnSeat(GroupName, newChip);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }

            }
        }

        /// <summary>
        /// Only name matters for the seats: "E" picks 0, 2, 4, 6, 8 and anything else picks 1, 3,
        /// 5, 7, 9. ValidateOEBet checks the balance and all five seats before any change, so with
        /// curChip 10 either all five seats rise by 10 and balance falls by 50, or nothing changes.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, System.Action<System.Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int totalChipReq = 0;
                    SFSArray betArray = new SFSArray();
                    int chip = curChip;
                    string seat = null;

                    ValidateOEBet(section, row, tab, name);

                    for (int col = 0; col < 10; col++)
                    {
                        seat = null;

                        if (name == "E")
                        {
                            if (col % 2 == 0)
                            {
                                seat = col.ToString();
                                chip = curChip;
                                if (seatBetDict.ContainsKey(seat))
                                {
                                    chip += seatBetDict[seat];
                                }
                                UpdateChipsOnSeat(seat, chip);
                                seatBetDict[seat] = chip;
                                totalChipReq += curChip;
                            }
                        }
                        else
                        {
                            if (col % 2 != 0)
                            {
                                seat = col.ToString();
                                chip = curChip;
                                if (seatBetDict.ContainsKey(seat))
                                {
                                    chip += seatBetDict[seat];
                                }
                                UpdateChipsOnSeat(seat, chip);
                                seatBetDict[seat] = chip;
                                totalChipReq += curChip;
                            }
                        }
                    }

                    balance = balance - totalChipReq;
                    inPlay = inPlay + totalChipReq;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    onError.Invoke(e);
                }

            }
        }

        /// <summary>
        /// The repeat snapshot is replaced only when there are seat bets, so an empty send keeps
        /// the previous snapshot. Only seatBetDict goes into the payload, and the request is sent
        /// even when the list is empty.
        /// </summary>
        public void SendAllBetRequest()
        {
            if (seatBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                EnablePlayButton(ButtonType.BET, false);
                previousBet.Clear();
                foreach (KeyValuePair<string, int> item in seatBetDict)
                {
                    previousBet.Add(item.Key, item.Value);
                }
            }

            ISFSArray list = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            foreach (KeyValuePair<string, int> item in seatBetDict)
            {
                ISFSObject obj = new SFSObject();
                obj.PutText("seat", item.Key);
                obj.PutInt("bet", item.Value);
                list.AddSFSObject(obj);
            }

            ISFSObject boardList = new SFSObject();
            boardList.PutSFSArray("bets", list);
            boardList.PutUtfString("cmd", "bet");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", boardList);
        }

        /// <summary>
        /// Existing bets on the section's seats are removed from the board only when new bets
        /// exist, while their total is refunded either way. Each new bet is checked against the
        /// length-based caps regardless of game type; passing bets are charged and failing ones
        /// raise the limit message.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                if (betArray.Count > 0)
                {
                    foreach (string seat in prevBetSeatList)
                    {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                }
                ISFSObject obj = new SFSObject();
                obj.PutSFSArray("bets", betArray);
                obj.PutInt("section", section);
                obj.PutInt("tab_index", tripleBetTabIndex);
                obj.PutUtfString("cmd", "randomBet");

                // Refunding the old section bets first is what lets GenRandomBet count them toward
                // the budget.
                balance += prevRandBets;
                inPlay -= prevRandBets;

                int toDecBalance = 0;
                bool isMaxLimit = false;

                if (betArray != null)
                {
                    if (betArray.Count > 0)
                    {
                        foreach (SFSObject betObj in betArray)
                        {
                            bool maxLimit = false;
                            int bet = betObj.GetInt("bet");
                            string seat = betObj.GetText("seat");

                            if (seat.Length == 1)
                            {
                                if (bet > singleBetLimit)
                                {
                                    maxLimit = true;
                                }
                            }
                            else if (seat.Length == 2)
                            {
                                if (bet > doubleBetLimit)
                                {
                                    maxLimit = true;
                                }
                            }
                            else if (seat.Length == 3)
                            {
                                if (bet > tripleBetLimit)
                                {
                                    maxLimit = true;
                                }
                            }

                            if (!maxLimit)
                            {
                                seatBetDict[seat] = bet;
                                UpdateChipsOnSeat(seat, bet);
                                toDecBalance += bet;
                            }
                            else
                            {
                                isMaxLimit = maxLimit;
                            }
                        }
                    }
                }


                balance = balance - toDecBalance;
                inPlay = inPlay + toDecBalance;
                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (isMaxLimit)
                {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                }
            }
        }

        /// <summary>
        /// Refunds everything currently on seats, then lays out the snapshot and charges its total.
        /// For example, balance 100 with 30 on the board and a 50 snapshot goes to 130, then 80.
        /// Group bets are neither refunded nor replayed here.
        /// </summary>
        public void SendRebetRequest(System.Action<System.Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();
                    int prevChipReq = 0;
                    int totalChipReq = 0;
                    List<string> seats = new List<string>();
                    List<string> winningSeats = new List<string>();

                    ValidateRebet();
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        prevChipReq += item.Value;
                        seats.Add(item.Key);
                    }

                    foreach (string seat in seats)
                    {
                        seatBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }

                    balance = balance + prevChipReq;
                    inPlay = inPlay - prevChipReq;

                    seatBetDict.Clear();

                    foreach (KeyValuePair<string, int> item in previousBet)
                    {
                        int chip = item.Value;
                        string seat = item.Key;
                        UpdateChipsOnSeat(seat, chip);
                        seatBetDict[seat] = chip;
                        totalChipReq += chip;
                    }

                    balance = balance - totalChipReq;
                    inPlay = inPlay + totalChipReq;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    EnablePlayButton(ButtonType.REPEAT, false);
                }
                catch (System.Exception e)
                {
                    onError.Invoke(e);
                }

            }
        }
        #endregion

        #region CLIENT_VALIDATIONS

        /// <summary>
        /// First the single chip must fit in the balance, then the seat's new total (plus the group
        /// total for group bets) must stay within the cap: 10000 for JJ1, 16C and 52C, 5000 for
        /// RT1, otherwise the length-based limit. For example, a two-character seat holding 90
        /// under a limit of 100 rejects a 20 chip (110).
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int chipsReq = bet;
            if (chipsReq > balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (seatBetDict.ContainsKey(seat))
            {
                chipsReq += seatBetDict[seat];
            }
            if (groupB && groupBetDict.ContainsKey(seat))
            {
                chipsReq += groupBetDict[seat];
            }

            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                    if (chipsReq > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case GameType.Game16C:
                case GameType.Game52C:
                    if (chipsReq > 10000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case GameType.RT1:
                    if (chipsReq > 5000)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                default:

                    // Seat keys of any other length skip the cap check entirely.
                    if (seat.Length == 1)
                    {
                        if (chipsReq > singleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                    }
                    else if (seat.Length == 2)
                    {
                        if (chipsReq > doubleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                    }
                    else if (seat.Length == 3)
                    {
                        if (chipsReq > tripleBetLimit)
                        {
                            throw new MaxLimitReachedException();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs five chips' worth of balance up front, then validates each of the five odd or even
        /// seats. The first failure is rethrown, so a rejected odds/evens bet changes nothing.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int chipsRequired = curChip * 5;
            if (chipsRequired > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> slots = new List<string>();
            slots.Clear();
            for (int col = 0; col < 10; col++)
            {
                string seat = null;
                if (name == "E")
                {
                    if (col % 2 == 0)
                    {
                        seat = col.ToString();
                        slots.Add(seat);
                    }
                }
                else
                {
                    if (col % 2 != 0)
                    {
                        seat = col.ToString();
                        slots.Add(seat);
                    }
                }
            }

            foreach (string seat in slots)
            {
                int chip = curChip;
                try
                {
                    ValidateSingleBet(chip, seat);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Builds the ten seats of a row or column and validates each one. For section 2, row "3"
        /// gives 30-39 and column "3" gives 03, 13, …, 93; section 3 adds tab * 100, so tab 2, row
        /// "3" gives 230-239. For JJ1 and 16C, a row is i then tab (tab 1 gives 01, 11, 21) and a
        /// column is tab then i (tab 2 gives 20-23).
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int chipsRequired = curChip * 10;
            string seat = null;

            switch (UIManager.Instance.gameType)
            {
                default:

                    if (chipsRequired > balance)
                    {
                        throw new NotEnoughCoinsException();
                    }

                    for (int col = 0; col < 10; col++)
                    {
                        int chip = curChip;
                        seat = null;

                        if (row)
                        {
                            if (section == 2)
                            {
                                seat = (col + System.Convert.ToInt32(name) * 10).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int tabStart = tab == 0 ? 0 : tab * 100;
                                seat = (tabStart + (col + System.Convert.ToInt32(name) * 10)).ToString("D3");
                            }

                        }
                        else
                        {
                            if (section == 2)
                            {
                                seat = (col * 10 + System.Convert.ToInt32(name)).ToString("D2");
                            }
                            else if (section == 3)
                            {
                                int tabStart = tab == 0 ? 0 : tab * 100;
                                seat = (tabStart + (col * 10 + System.Convert.ToInt32(name))).ToString("D3");
                            }
                        }


                        try
                        {
                            ValidateSingleBet(chip, seat);
                        }
                        catch (System.Exception e)
                        {
                            Debug.Log(e.ToString());
                            throw e;
                        }
                    }
                    break;
                case GameType.GameJJ1:
                    if (row)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            chipsRequired = curChip * 3;
                            if (chipsRequired > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = i + System.String.Empty + tab;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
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
                            chipsRequired = curChip * 4;
                            if (chipsRequired > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + System.String.Empty + i;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (System.Exception e)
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
                        for (int i = 0; i < 3; i++)
                        {
                            chipsRequired = curChip * 3;
                            if (chipsRequired > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = i + System.String.Empty + tab;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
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
                            chipsRequired = curChip * 4;
                            if (chipsRequired > balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + System.String.Empty + i;
                            try
                            {
                                ValidateSingleBet(curChip, seat);
                            }
                            catch (System.Exception e)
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
        /// Repeats GenRandomBet's selection to check affordability. Every pick costs curChip, so
        /// only the count matters, not which seats were chosen. It throws when even the first pick
        /// exceeds balance plus the chips already on the section: balance 5 with nothing placed and
        /// curChip 10 fails.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> availableBetList = null;
            List<string> randomBetList = new List<string>();

            int minVal = 0;
            int maxVal = 0;

            if (section == 1)
            {
                minVal = 0;
                maxVal = section1Slots.Count;
                availableBetList = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                minVal = 0;
                maxVal = section2Slots.Count;
                availableBetList = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                minVal = (tripleBetTabIndex) * 100;
                maxVal = (tripleBetTabIndex + 1) * 100;
                availableBetList = new List<string>();
                for (int i = minVal; i < maxVal; i++)
                {
                    availableBetList.Add((section3Slots[i]).ToString());
                }
            }
            else if (section == 4)
            {
                minVal = 0;
                maxVal = section4Slots.Count;
                availableBetList = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                minVal = 0;
                maxVal = section5Slots.Count;
                availableBetList = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                minVal = 0;
                maxVal = section6Slots.Count;
                availableBetList = new List<string>(section6Slots);
            }

            int prevRandBet = 0;

            //Calc prev randBet to subract later
            foreach (string seat in availableBetList)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    prevRandBet += seatBetDict[seat];
                }
            }

            for (int i = 0; i < randBetChip; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, availableBetList.Count);
                string key = availableBetList[randomIndex];
                randomBetList.Add(key);
                availableBetList.Remove(key);
            }

            int totalBet = 0;
            int validBetCount = 0;

            SFSArray dict = new SFSArray();

            foreach (string slot in randomBetList)
            {
                totalBet += curChip;

                if (totalBet <= (balance + prevRandBet)) // can generate as much bet as can
                {
                    validBetCount++;
                }
            }

            if (validBetCount <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }

        /// <summary>
        /// The running total grows across entries, so no seat qualifies exactly when the first
        /// entry alone exceeds the balance or there are no bets at all; only then does it throw.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int totalChipReq = 0;

            List<string> validSeats = new List<string>();
            foreach (KeyValuePair<string, int> item in seatBetDict)
            {
                totalChipReq += item.Value;
                if (totalChipReq <= balance)
                {
                    validSeats.Add(item.Key);
                }
            }

            foreach (KeyValuePair<string, int> item in groupBetDict)
            {
                totalChipReq += item.Value;
                if (totalChipReq <= balance)
                {
                    validSeats.Add(item.Key);
                }

            }

            if (validSeats.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }

        }

        /// <summary>
        /// The snapshot (seat and group) must fit in the balance plus what the current bets would
        /// refund: balance 20, 30 on the board and a 50 snapshot passes because 50 ≤ 50.
        /// </summary>
        public void ValidateRebet()
        {
            int prevChipReq = 0;
            int totalChipReq = 0;

            foreach (KeyValuePair<string, int> item in seatBetDict)
            {
                prevChipReq += item.Value;
            }

            foreach (KeyValuePair<string, int> item in previousBet)
            {
                totalChipReq += item.Value;
            }

            foreach (KeyValuePair<string, int> item in groupBetDict)
            {
                prevChipReq += item.Value;
            }

            foreach (KeyValuePair<string, int> item in previousGroupBet)
            {
                totalChipReq += item.Value;
            }

            if (totalChipReq > balance + prevChipReq)
            {
                throw new NotEnoughCoinsException();
            }

        }
        #endregion

        #region FetchHistoryData 

        /// <summary>
        /// Both date parameters are today's local midnight in milliseconds since the Unix epoch,
        /// formatted without decimals, so the query covers today. The time parameter is the current
        /// UTC time in invariant culture.
        /// </summary>
        public void LoadHistory(PrintType printType)
        {
            System.DateTime epochStart = new System.DateTime(1970, 1, 1);
            System.DateTime currentTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
            TimeSpan t_span = currentTime - epochStart;
            string ms = t_span.TotalMilliseconds.ToString("####");
            string time = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/example/printerGameResultREST/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=STW2&gametype=2&fromDate=" + ms + "&toDate=" + ms + "&time=" + time;
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }

        /// <summary>
        /// Returns the literal "not loaded" when the request is unfinished, and the JSON parser
        /// then fails on it.
        /// </summary>
        private string jsonData(WWW www)
        {
            if (www.isDone)
            {
                return www.text;
            }
            else
            {
                return "not loaded";
            }
        }

        /// <summary>
        /// Waits frame by frame for the download, then rebuilds GameController.gameHistory from the
        /// response. A field whose JSON type differs from its cast throws, which ends the coroutine
        /// with history already emptied.
        /// </summary>
        private IEnumerator LoadData(string url, PrintType printType)
        {
            string data = string.Empty;
            WWW www = new WWW(url);

            while (!www.isDone)
            {
                yield return null;
            }
            data = jsonData(www);

            JsonData response = JsonMapper.ToObject(data);
            JsonData dataObj = response["data"];
            GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < dataObj.Count; i++)
            {
                int tId = (int)dataObj[i]["ticketId"];
                int pCs = (int)dataObj[i]["playedChips"];
                // Win, start and end chips are read as doubles and truncated, so 12.9 becomes 12.
                int wCs = (int)(double)dataObj[i]["winChips"];
                bool claimed = (bool)dataObj[i]["claimed"];
                int gameId = (int)dataObj[i]["gameId"];
                double comm = (double)dataObj[i]["stokezPoints"];
                string luckyNo = (string)dataObj[i]["luckyNo"];
                int powerSpinVal = (int)dataObj[i]["bonusSpinVal"];
                // Every ticket gets the same draw time, taken from GameController rather than from
                // the response.
                string drawTime = GameController.Instance.nextSpinHis;
                string ticketTime = (string)dataObj[i]["ticketTime"];
                bool canceled = (bool)dataObj[i]["cancelled"];
                bool hasBonus = (bool)dataObj[i]["bonusSpin"];
                int sPoint = (int)(double)dataObj[i]["startChips"];
                int ePoint = (int)(double)dataObj[i]["endChips"];

                List<Bets> single = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> group = new List<GroupBets>();

                // Formatted like UpdateRoomID so printed IDs match the on-screen room ID: 12345
                // becomes "12SW345".
                string gameID = gameId.ToString();
                int lenDiv2 = gameID.Length / 2;
                string firstHalf = gameID.Substring(0, lenDiv2);
                string secondHalf = gameID.Substring(lenDiv2, gameID.Length - lenDiv2);
                gameID = firstHalf + "SW" + secondHalf;
                for (int j = 0; j < dataObj[i]["bets"].Count; j++)
                {
                    string seatNo = (string)dataObj[i]["bets"][j]["seatNo"];
                    int chips = (int)dataObj[i]["bets"][j]["chips"];
                    Debug.Log(dataObj[i]["bets"][j]);
                    double prize = (double)dataObj[i]["bets"][j]["prize"];
                    Bets model = new Bets(seatNo, chips, prize);

                    // Bets are grouped by seat key length, and keys of any other length are
                    // dropped. Each group is then sorted by its seat string, so "05" comes before
                    // "10".
                    if (seatNo.Length == 1)
                    {
                        single.Add(model);
                    }
                    else if (seatNo.Length == 2)
                    {
                        doubleBets.Add(model);
                    }
                    else if (seatNo.Length == 3)
                    {
                        tripleBets.Add(model);
                    }
                }
                single.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                doubleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));
                tripleBets.Sort((x, y) => x.seatNo.CompareTo(y.seatNo));

                for (int j = 0; j < dataObj[i]["groupBets"].Count; j++)
                {
                    string groupName = (string)dataObj[i]["groupBets"][j]["group"];
                    string seatNo = (string)dataObj[i]["groupBets"][j]["seatNo"];
                    int chips = (int)dataObj[i]["groupBets"][j]["chips"];
                    double prize = (double)dataObj[i]["groupBets"][j]["prize"];
                    GroupBets model = new GroupBets(groupName, seatNo, chips, prize);
                    group.Add(model);
                }

                GameHistory his = new GameHistory(gameID, pCs, wCs, claimed, tId, single, doubleBets, tripleBets, luckyNo, powerSpinVal, drawTime, ticketTime, canceled, comm, group, hasBonus);
                GameController.Instance.gameHistory.Add(his);
            }


            // Printing happens only after the whole history is rebuilt: one matching ticket for a
            // saved bet, the current spin's tickets for auto-claim, or every listed ticket for
            // claim-all.
            if (UIManager.Instance.printTicket)
            {
                if (printType == PrintType.BETSAVED)
                {
                    foreach (var game in GameController.Instance.gameHistory)
                    {
                        if (game.ticketId.ToString() == GameController.Instance.ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(game, printType, 0);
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
            yield break;
        }

        /// <summary>
        /// Prints every ticket from the current spin. The running count i is passed as the print
        /// index, so it counts only printed tickets.
        /// </summary>
        private void PrintTickets(PrintType printType)
        {
            int i = 0;
            foreach (var game in GameController.Instance.gameHistory)
            {
                if (game.gameId == GameController.Instance.spinID)
                {
                    UIManager.Instance.printJob.CreateData(game, printType, i);
                    i++;
                }
            }
        }

        /// <summary>
        /// Prints in the order of allClaimTickets, passing each ticket's position in that list as
        /// the print index.
        /// </summary>
        private void PrintAllTickets(PrintType printType)
        {
            for (int j = 0; j < GameController.Instance.allClaimTickets.Count; j++)
            {
                foreach (var game in GameController.Instance.gameHistory)
                {
                    if (game.ticketId == GameController.Instance.allClaimTickets[j])
                    {
                        UIManager.Instance.printJob.CreateData(game, printType, j);
                    }
                }
            }
        }

        #endregion


    }
}
