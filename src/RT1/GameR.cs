/*
 * Runs one roulette-style table screen in Unity. It wires the UI buttons and keeps the player's
 * current stakes in two dictionaries: seatBetDict for single seats and groupBetDict for group
 * buttons. It moves chips between balance and inPlay locally as bets are placed, cleared, doubled,
 * repeated or drawn at random. Server replies arrive through the UpdateXxxResponse methods: the
 * init and reset replies set gameTime and start the StartCountdown coroutine, and the lucky-number
 * reply waits for the countdown to reach zero before spinning the wheel and revealing the result
 * through timed coroutines. Init must run first, because it creates the stake dictionaries. Ticket
 * history is downloaded as JSON and passed to the print job.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtils;
using System.Linq;
using System.Globalization;
using LitJson;

namespace RT1
{
    /// <summary>
    /// The public UpdateXxxResponse and Send methods have no callers inside this class, so each one
    /// is an entry point that is reached from outside it.
    /// </summary>
    public class GameR : MonoBehaviour, GameCentre
    {
        public bool startG { get; set; }
        /// <summary>
        /// Indexed by the power-spin value minus one in Res, so a value of 2 shows sprite 1.
        /// </summary>
        public Sprite[] powerSpinImages;
        public Image powerspinImage;
        /// <summary>
        /// Indexed by the winning number in its numeric form, with 37 for "00", so it needs at
        /// least 38 sprites.
        /// </summary>
        public Sprite[] winImages;
        public Sprite[] selectChipsSprites;
        public Image winNumberI;
        public Text version;
        /// <summary>
        /// Clear resets every entry, and Res indexes it by the winning number, so index n must be
        /// the button for number n, with 37 for "00".
        /// </summary>
        public Button[] BetButtons;
        /// <summary>
        /// Entry 0 supplies the default chip for Init and for Reset.
        /// </summary>
        public BetChipRT[] selectedChip;
        public GameObject betChipPrefab;
        public Text txtRoomID;
        public Text TimerTxt, txtMsg, txtInPlay, Result, balanceTxt, splitIndicator;
        /// <summary>
        /// Static, so every instance of this class shares both lists.
        /// </summary>
        public static List<BetButton> clearBtnR = new List<BetButton>();
        public static List<ButtonConnecter> clearBtnCR = new List<ButtonConnecter>();

        /// <summary>
        /// Numbers tinted red in the history row and the result text, and given the red sound in
        /// Res. Matching is by exact string, so a padded value such as "07" would not match.
        /// </summary>
        public String[] redButtonID = { "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36" };
        /// <summary>
        /// Numbers tinted yellow, not black, in the history and the result text, and given the
        /// black sound in Res.
        /// </summary>
        public String[] blackButtonID = { "2", "4", "6", "8", "10", "11", "13", "15", "17", "20", "22", "24", "26", "28", "29", "31", "33", "35" };
        public String[] greenButtonID = { "0", "00" };

      
        /// <summary>
        /// Read-only access to the same toggle that Init wires to AutoClaimToggle.
        /// </summary>
        public Toggle autoClaimTog { get { return autoClaimToggle; } }

        [Header("Bet Button Container")]
        public Transform buttonContainer;
        public Transform leftButtonContainer;
        public Transform midButtonContainer;
        public Transform rightButtonContainer;

        [Space]
        public Button clearBtn, repeatBtn, betButton , doubleBtn, infoBtn, refreshBtn, exitBtn, muteBtn, takeBtn;
        public Sprite muteEnabled, muteDisabled;
        /// <summary>
        /// Moved by SetChipHighLightPos to sit just under the selected chip.
        /// </summary>
        public Transform chipHightLight;
        /// <summary>
        /// Set to true in Init and flipped on each mute press. True shows the muteEnabled sprite
        /// and the "Sound On" label.
        /// </summary>
        public bool MuteB;
        /// <summary>
        /// Slot i shows spinHistoryDict[i]. History entries past the array length are ignored.
        /// </summary>
        public Text[] gamePlayHis;
        public Image TimerImage,TimerAnimImage;
        public WheelR1 wheel;
        public InfoPanel infoPanel;
        /// <summary>
        /// Hidden on init and reset, then shown over the winning number's button at the end of Res.
        /// </summary>
        public GameObject winMarker;
        public float SpinTime = 15;
        public GameObject instructionPanel;
        /// <summary>
        /// Shown while betting is closed (UpdateMsg with false, EnableBlocker(true)) and hidden
        /// when betting opens.
        /// </summary>
        public Image ButtonBlocker;
        public Text winNameText, winText;
        public float GameTimer;

        public GameObject spinWheelCtrl;
        [HideInInspector]
        public SpinWheelRoulette spinScriptCS;
        /// <summary>
        /// Hidden by Init. ShowWindialog shows it for three seconds.
        /// </summary>
        public WindialogR winDialog;
        /// <summary>
        /// True while bets may be placed. SendBetRequest, SendGroupBetRequest, SendDoubleRequest,
        /// SendRandomBetRequest, SendRebetRequest and SendClearRequest do nothing while it is
        /// false.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Keeps the StartCountdown loop running. It is cleared when the timer reaches zero or when
        /// StopGame is called.
        /// </summary>
        private bool gameStarted;
        private string rules;
        /// <summary>
        /// Caps per seat used by SendRandomBetRequest, chosen by the length of the seat label: one,
        /// two or three characters. They come from the init reply.
        /// </summary>
        public int singleBetLimit, doubleBetLimit, tripleBetLimit;

        /// <summary>
        /// Kept so that a running coroutine can be stopped before a new one replaces it.
        /// </summary>
        private IEnumerator countdownTimerCo,waitForGame;
        /// <summary>
        /// Serialises the decrement of gameTime in UpdateGameTimer.
        /// </summary>
        private readonly object lock_ = new object();

        /// <summary>
        /// Handed to the platform by OpenUrl to open outside the game.
        /// </summary>
        public string websiteUrl = "http://valdario.example";
        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle;
        public Toggle printT;
        public Text drawTimeText;

        /// <summary>
        /// Keys are the 0-based positions in the server's list, which ShowSpinHistory uses directly
        /// as gamePlayHis slot indexes.
        /// </summary>
        Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();

        /// <summary>
        /// Filled once in Start. Each list holds the seat labels that a random bet for its section
        /// may draw from.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();

        public GameObject balAnimPanel;

        /// <summary>
        /// Returns null when Result is unassigned or destroyed, because Unity's object test is
        /// false in both cases.
        /// </summary>
        public Transform GetResult()
        {
            Transform result = null;
            if (Result) result = Result.transform;
            return result;
        }

        #region Win Validation
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int tripleBetWinChips { get; set; }
        /// <summary>
        /// Holds the last total passed to HighLightWonNumber.
        /// </summary>
        public int totalBetWinChips { get; set; }

        /// <summary>
        /// number must be the name of an existing scene object, otherwise Find returns null and the
        /// .gameObject access throws. winText shows the total only when it is above zero and is
        /// blanked otherwise.
        /// </summary>
        public void HighLightWonNumber(string number, int totalWin, int s,int d, int t)
        {
            totalBetWinChips = 0;
            GameObject button = GameObject.Find(number).gameObject;

            totalBetWinChips = totalWin;

            if (totalBetWinChips > 0) winText.text = totalBetWinChips.ToString();
            else winText.text = string.Empty;
        }

      	#endregion
        /// <summary>
        /// Hides the panel after 1.25 s through Invoke by method name, so the string must keep
        /// matching DisableStartAnimPanel.
        /// </summary>
        void ShowStartAnimPanel()
        {
            balAnimPanel.SetActive(true);
            balAnimPanel.transform.GetChild(0).GetComponent<Animator>().Play("BalanceAnim");
            Invoke("DisableStartAnimPanel", 1.25f);
        }
        /// <summary>
        /// The null check lets this run from a delayed Invoke after the panel has been destroyed.
        /// </summary>
        void DisableStartAnimPanel()
        {
            if(balAnimPanel) balAnimPanel.SetActive(false);
        }

        /// <summary>
        /// Maps how many numbers a bet covers to the multiple it returns. For example, a 12-number
        /// bet gives 2 and a single number gives 35. Counts not listed, such as 7, fall through to
        /// 0.
        /// </summary>
        int winPrizes(int length)
        {
            int result = 0;

            switch(length)
            {
                case 1:
                    result = 35;
                    break;

                case 2:
                    result = 17;
                    break;

                case 3:
                    result = 11;
                    break;
                case 4:
                    result = 8;
                    break;
                case 5:
                    result = 6;
                    break;
                case 6:
                    result = 5;
                    break;
                case 12:
                    result = 2;
                    break;
                case 18:
                    result = 1;
                    break;
            }

            return result;
        }

        /// <summary>
        /// An index past the slots is ignored. The server's 37 is shown as "00". Black numbers turn
        /// yellow and left-aligned, red numbers right-aligned, and zeros green and centred. A value
        /// in none of the lists keeps the slot's earlier colour and alignment.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, string time = "")
        {
            if (index >= gamePlayHis.Length) return;

            // The conversion happens before the colour checks, so a 37 reaches the zero branch as
            // "00" and turns green.
            if (data == "37") data = "00";

            for (int i = 0; i < blackButtonID.Length; i++)
            {
                if (data == blackButtonID[i])
                {
                    gamePlayHis[index].color = Color.yellow;
                    gamePlayHis[index].alignment = TextAnchor.MiddleLeft;
                }
            }

            for (int i = 0; i < redButtonID.Length; i++)
            {
                if (data == redButtonID[i])
                {
                    gamePlayHis[index].color = Color.red;
                    gamePlayHis[index].alignment = TextAnchor.MiddleRight;
                }
            }

            if (data == "0" || data == "00")
            {
                gamePlayHis[index].color = Color.green;
                gamePlayHis[index].alignment = TextAnchor.MiddleCenter;
            }

            gamePlayHis[index].text = data;
        }

        /// <summary>
        /// GetKey is true on every frame the key is held, so Quit is called once per frame while
        /// Escape stays down.
        /// </summary>
        private void Update()
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Quit();
            }
        }

        /// <summary>
        /// Only displays the value and passes it to the UI manager. It does not write the balance
        /// property, so callers set that first.
        /// </summary>
        public void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        public void EnableWinLabel(bool enable)
        {
            winText.enabled = enable;
            winNameText.enabled = enable;
        }

        /// <summary>
        /// Treats a round as 60 seconds: the fill is (60 - progress) / 60. For example, 15 seconds
        /// left gives 0.75 and 0 gives a full ring.
        /// </summary>
        public void TimerProgress(int progress)
        {
            float elapsed = 60f - progress;
            TimerImage.fillAmount = elapsed / 60f;
        }

        public void CloseWinDialog()
        {
        }

        public void CancelTweens()
        {
        }

        /// <summary>
        /// Builds the six random-bet slot lists. Unity calls Start once per component, so the lists
        /// are not duplicated, and Init, which may run many times, never touches them.
        /// </summary>
        private void Start()
        {
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
        }

        /// <summary>
        /// Prepares the table for a room. It copies the stored auto-claim and print flags into
        /// their toggles, rebinds every listener, creates fresh stake dictionaries, selects the
        /// first chip and hides the ball, the win dialog and the info panel.
        /// </summary>
        public void Init(string rName)
        {
            autoClaimToggle.isOn = UIManager.Instance.autoClaim;
          
            // The value is set before the new listener is attached, so the new handler is not
            // called for the initial value. Removing the listeners first stops repeated Init calls
            // from stacking duplicate handlers.
            autoClaimToggle.onValueChanged.RemoveAllListeners();
            autoClaimToggle.onValueChanged.AddListener((bool changed) =>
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

 
            // Same order as the auto-claim toggle: value first, listener after.
            printT.onValueChanged.RemoveAllListeners();
            printT.onValueChanged.AddListener((bool changed) =>
            {
                PrintToggle();
            });

            // The two listeners run in order on each click, so Claim reads ticketIDF before the
            // second listener empties it.
            claimBtn.onClick.RemoveAllListeners();
            claimBtn.onClick.AddListener(() => {
                Claim();
            });
            claimBtn.onClick.AddListener(() => {
                ticketIDF.text = string.Empty;
            });

            // New dictionaries are created on each Init. previousBet and previousGroupBet
            // therefore start empty, and Repeat has nothing to replay until bets are sent.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
            previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();


            DisableStartAnimPanel();

            inPlay = 0;
            seatBetDict.Clear();
            groupBetDict.Clear();
            
            winMarker.SetActive(false);

            version.text = "V " + Application.version;

            clearBtn.onClick.RemoveAllListeners();
            clearBtn.onClick.AddListener(ClearBtnPressed);
            repeatBtn.onClick.RemoveAllListeners();
            repeatBtn.onClick.AddListener(RepeatBtnpressed);
            doubleBtn.onClick.RemoveAllListeners();
            doubleBtn.onClick.AddListener(DoubleBtnPressed);
            infoBtn.onClick.RemoveAllListeners();
            infoBtn.onClick.AddListener(InfoBtnPressed);
            refreshBtn.onClick.RemoveAllListeners();
            refreshBtn.onClick.AddListener(RefreshBtnPressed);
            muteBtn.onClick.RemoveAllListeners();
            muteBtn.onClick.AddListener(MutebtnPressed);
            betButton.onClick.RemoveAllListeners();
            betButton.onClick.AddListener(OnBetBtnClick);
            
            // Selects chip entry 0 with its own chip value, the same entry that Reset uses for
            // curChip.
            selectedChip[0].SelectChip(selectedChip[0].chips);

            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);

            // Alpha 0 hides the power-spin image while keeping its sprite, until Res shows it for
            // a power spin.
            powerspinImage.color = new Color(255f, 255f, 255f, 0f);

            MuteB = true;
            spinScriptCS = spinWheelCtrl.GetComponent<SpinWheelRoulette>();
            EnableWinLabel(false);

            infoPanel.EnablePanel(false);

            wheel.GetComponent<WheelR1>().ball.gameObject.SetActive(false);
            winDialog.gameObject.SetActive(false);
        }

        public void OpenUrl()
        {
            Application.OpenURL(websiteUrl);
        }

        /// <summary>
        /// An empty ticket field sends nothing to the UI manager.
        /// </summary>
        public void Claim()
        {
            string ticketID = ticketIDF.text;
            if (!string.IsNullOrEmpty(ticketID))
            {
                UIManager.Instance.ClaimTicket(ticketID);
            }
        }

        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }

        /// <summary>
        /// Flips the stored flag instead of reading the toggle's new value, then makes the toggle
        /// match and saves. When the user switches the toggle on, printTicket was false, so the
        /// else branch sets both to true. Assigning a value the toggle already has raises no second
        /// event.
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

        /// <summary>
        /// The refund in SendClearRequest happens only while playstatus is true, but the Clear
        /// button is greyed out in every case.
        /// </summary>
        public void ClearBtnPressed()
        {
            SendClearRequest();
            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
        }
        public void RefreshBtnPressed()
        {
        }
        public void SplitIndicatorTxtUpdate(string data)
        {
            splitIndicator.text = data;
        }
        public void InfoBtnPressed()
        {
            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed();
        }
        /// <summary>
        /// Shows the blink image for 25 s. UpdateTimer starts it when the timer reads 25, so it
        /// lasts until about zero.
        /// </summary>
        public void EnableTimerBlink()
        {
            TimerAnimImage.gameObject.SetActive(true);
            Invoke("DisableTimerBlink", 25);
        }
        public void DisableTimerBlink()
        {
            TimerAnimImage.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// OnError turns any exception from validation into the NOT_ENOUGH_POINTS message.
        /// </summary>
        public void RepeatBtnpressed()
        {
            SendRebetRequest(OnError);
        }
        public void DoubleBtnPressed()
        {
            SendDoubleRequest(OnError);
        }

        /// <summary>
        /// Sends every current stake, then clears with betClr true. That zeroes inPlay without
        /// refunding the balance, because the chips were already deducted when they were placed and
        /// now belong to the sent bet.
        /// </summary>
        public void OnBetBtnClick()
        {
            SendAllBetRequest();
            SendClearRequest(true);
        }

        


        /// <summary>
        /// The header does the actual muting. This method only keeps the button's sprite and label
        /// in step with MuteB.
        /// </summary>
        public void MutebtnPressed()
        {
            UIManager.Instance.header.GetComponent<Header>().Mute();
            MuteB = !MuteB;
            if (MuteB)
            {
                muteBtn.GetComponent<Image>().sprite = muteEnabled;
                muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound On";
            }
            else
            {
                muteBtn.GetComponent<Image>().sprite = muteDisabled;
                muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound Off";
            }
        }
        public void UpdateResult (string data) { this.Result.text = data; }

        /// <summary>
        /// Any ButtonType other than CLEAR, DOUBLE, REPEAT and INFO is ignored.
        /// </summary>
        public void EnablePlayButton(GameUtils.ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case GameUtils.ButtonType.CLEAR:
                    clearBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.DOUBLE:
                    doubleBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.REPEAT:
                    repeatBtn.interactable = enable;
                    break;
                case GameUtils.ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every exception passed in shows NOT_ENOUGH_POINTS. The exception's type and message are
        /// not inspected.
        /// </summary>
        private void OnError(Exception e)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
        }

        #region Whills
        public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
        {
        }
        public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
        {
        }
        public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
        {
        }
        public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue) 
        {
        }

        #endregion

        /// <summary>
        /// Each call schedules its own hide after 3 s and does not cancel earlier ones. When
        /// several messages arrive quickly, the panel closes 3 s after the first of them.
        /// </summary>
        public void UpdateStatusMsg(string data) 
        {
            txtMsg.text = data;
            ShowInstructionPanel();
        }
        void ShowInstructionPanel()
        {
            instructionPanel.SetActive(true);
            Invoke("hideIns", 3f);
        }
        void hideIns() { instructionPanel.SetActive(false); }
        void Quit()
        {
            UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
        }

        /// <summary>
        /// The win dialog closes on its own after 3 s through the DisableWinD invoke.
        /// </summary>
        public void ShowWindialog(string win)
        {
            winDialog.gameObject.SetActive(true);
            winDialog.SetWinAmount(win);
            Invoke("DisableWinD", 3f);
        }

        void DisableWinD() => winDialog.gameObject.SetActive(false);
        
        public void UpdateWonChips(string chips) { winText.text = chips; }
        /// <summary>
        /// Reparents the highlight to the chip's parent and places it 4.3 units below the chip's
        /// local position, at z 0.
        /// </summary>
        public void SetChipHighLightPos(Transform chip)
        {
            chipHightLight.SetParent(chip.parent);
            chipHightLight.localPosition = new Vector3(chip.localPosition.x, chip.localPosition.y - 4.3f, 0f);
        }
        public void UpdatePlayForChips (int chips) { txtInPlay.text = chips.ToString(); }
        /// <summary>
        /// Inserts "RT" in the middle of the id. "123456" splits at 3 and becomes "123RT456". An
        /// odd length such as "12345" splits at 2 and becomes "12RT345". A one-character id gets
        /// "RT" appended, and a null id throws on Length.
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
            if (roomid.Length >= 2)
            {
                int idx = roomid.Length / 2;
                string firstPart = roomid.Substring(0, idx);
                string lastPart = roomid.Substring(idx, roomid.Length - idx);

                roomid = firstPart + "RT" + lastPart;
            }
            else roomid += "RT";
            txtRoomID.text = roomid;
        }

        /// <summary>
        /// With hide true nothing changes. The blink starts on the tick that reads exactly 25, and
        /// the ring fill follows TimerProgress.
        /// </summary>
        public void UpdateTimer (int sec, bool hide = false)
        {
            if (!hide)
            {
                if (sec == 25) { EnableTimerBlink(); }

                TimerTxt.text = sec.ToString("D");
                TimerProgress(sec);
            }
        }

        public void UpdateDrawTime(string v)
        {
            drawTimeText.text = v;
        }
        /// <summary>
        /// true opens betting: it shows the place-plays message, plays the place-bets sound and
        /// hides the blocker. false shows no-more-plays and raises the blocker.
        /// </summary>
        public void UpdateMsg (bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);

            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_PLAYS : Constants.NO_MORE_PLAYS);

            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
            }
        }
        public void EnableBlocker(bool enabled)
        {
            if (enabled) ButtonBlocker.gameObject.SetActive(true);
            else ButtonBlocker.gameObject.SetActive(false);
        }

        // game logic
        public int balance
        {
            // The balance is not a field of this class. Every read and write goes to the shared
            // game controller instance.
            get { return Galnevio.GameController.Instance.balance; }
            set { Galnevio.GameController.Instance.balance = value; }
        }

        /// <summary>
        /// Seconds left in the round. UpdateGameTimer decreases it under lock_ and keeps it from
        /// going below 0.
        /// </summary>
        public int gameTime { get; set; }
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Chooses the block of 100 three-digit labels for section 3. For example, tab 2 covers
        /// "200" to "299".
        /// </summary>
        public int tripleBetTabIndex { get; set; }
        /// <summary>
        /// Stake per seat for the current round. Group stakes are kept apart in groupBetDict, and
        /// SendAllBetRequest looks up each group key as the name of a scene object.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Copies of the last stakes sent by SendAllBetRequest, which SendRebetRequest replays.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// Chips already taken from the balance for stakes on the board. Clearing returns them, and
        /// sending the bets zeroes this without a refund.
        /// </summary>
        public int inPlay { get; set; }
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }

        /// <summary>
        /// Rebuilds client state from the server's init reply and starts the countdown. It clears
        /// the dictionaries that Init creates, so Init has to run before it.
        /// </summary>
        public void UpdateInitResponse(
            int balance, int inplay, string roomID, int gameTime, string rules,
            int singleBetLimit, int doubleBetLimit, int tripleBetLimit,
            bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted,
             string spinID,string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;

            // Subtracts the time between the controller's request and this reply from the server's
            // round time. For example, 40 s with a 2.6 s round trip gives 40 - 2 = 38, because the
            // cast truncates.
            Galnevio.GameController.Instance.responceTime = DateTime.Now;
            TimeSpan dt = Galnevio.GameController.Instance.responceTime.Subtract(Galnevio.GameController.Instance.requesTime);
           
            if (gameTime > 0)
            {
                gameTime = gameTime - (int)dt.TotalSeconds;
                this.gameTime = gameTime;
            }

            Debug.Log(gameTime + " game Timer init");
            
            int cnt = 0;

            seatBetDict.Clear();
            groupBetDict.Clear();
            
            spinHistoryDict.Clear();
            previousBet.Clear();
            previousGroupBet.Clear();
            cnt = 0;
            // History keys are list positions 0, 1, 2 and so on, which line up with the
            // gamePlayHis slots.
            foreach (var item in spinHistory)
            {
                spinHistoryDict.Add(cnt, item);
                cnt++;
            }


            ShowSpinHistory();
 
            // With five seconds or less left, the round counts as closed. This matches the tick at
            // which StartCountdown refunds stakes.
            if (gameTime <=5)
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
            UpdateTimer(gameTime);
            UpdatePlayForChips(inplay);
            UpdateMsg(playstatus);
            UpdateDrawTime(nextSpin);
            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
 
            if(powerSpinMode)
            {

                this.powerSpinValue = powerSpinValue;
            }
            else
            {
                powerSpinValue = 1;
            }

            Debug.Log("powerSpinMode: " + powerSpinMode);
            Debug.Log("powerSpinValue: " + powerSpinValue);

            ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);
            this.balance = balance;
            UpdateBalance(balance);
            // The coroutine reference is kept so that UpdateResetResponse can stop it.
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
        /// Receives the round result. A power-spin value above 1 turns power mode on. Any earlier
        /// wait is stopped before WaitForGameOver holds the result until the countdown reaches
        /// zero.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            Debug.Log(powerSpinValue + " psv");
            if (powerSpinValue > 1) powerSpinMode = true;
            else powerSpinMode = false;


            // Only the stored history changes here. The visible row is redrawn later by Highlight,
            // after the spin.
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null) StopCoroutine(waitForGame);
            waitForGame = WaitForGameOver(luckyNumber, winAmount,TWA, hasWin, bal);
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
        /// Starts a new round. It stops the old countdown, reopens betting, clears stakes and the
        /// board, applies the new game id, time and draw time, then restarts the countdown.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            if (countdownTimerCo != null) StopCoroutine(countdownTimerCo);
            // A new enumerator is needed because a finished iterator coroutine cannot be run again
            // from its start.
            countdownTimerCo = StartCountdown();

            UpdateBalance(balance);
           
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);

            // Last round's stakes are not refunded here: inPlay is zeroed and the balance is left
            // as it is.
            inPlay = 0;
            winMarker.SetActive(false);
            // previousBet/previousGroupBet keep the stakes SendAllBetRequest sent last round, so
            // Repeat can replay them.
            if (previousBet.Count > 0 || previousGroupBet.Count > 0) EnablePlayButton(GameUtils.ButtonType.REPEAT, true);

            playstatus = true;
            startG = true;

            Clear();
            UpdateMsg(playstatus);

            ShowPowerModeOnReset(powerSpinMode,powerSpinValue);
            clrAction();
            winMarker.SetActive(false);

            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;

            Galnevio.GameController.Instance.lagProcessed = false;
            UIManager.Instance.header.EnableCloseGameBtn(true);
            seatBetDict.Clear();
            groupBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            UpdateTimer(gameTime);
            // With betting now open and inPlay already zero, this refund adds nothing and only
            // clears the board again.
            SendClearRequest();
            UpdateDrawTime(rData.nextSpin);
            // Stopping an enumerator that has not started does nothing. StartCoroutine then runs
            // it from the top, and it reads the new gameTime at that point, because an iterator's
            // body runs only once it is started.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }


        /// <summary>
        /// A ticket id of "0" reports a failed save. Any other id is shown after TICKET_SAVED and
        /// printed when printing is on. In both cases the server's balance replaces the local one.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID,string nextSpinHis)
        {
            if (previousBet.Count > 0 || previousGroupBet.Count > 0) EnablePlayButton(GameUtils.ButtonType.REPEAT, true);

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
        /// Ticket ids "0" and "1" are both treated as an invalid claim. On success the server
        /// balance is applied, and when printing is on, each loaded history entry whose ticket id
        /// text matches is printed. A ticket missing from gameHistory prints nothing.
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
                    foreach (var gh in Galnevio.GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrintType.CLAIM);
                        }
                    }
                }
            }

            // Refreshes the history list only when the info panel is already open.
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        /// <summary>
        /// Re-enables both auto-claim toggles. The argument is only logged.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC) 
        {
            Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
            autoClaimToggle.interactable = true;
            UIManager.Instance.autoClaimCheckBox.interactable = true;
            Debug.Log(autoC + " auto claim");
        }
        
        /// <summary>
        /// The print happens later than the message: LoadHistory downloads the history first, and
        /// its coroutine prints the claimed tickets once the download finishes.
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
        /// The server balance is applied even when the cancel fails. On success the message is
        /// shown, the open history is refreshed and matching tickets are printed.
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
                    foreach (var gh in Galnevio.GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrintType.CANCEL);
                           
                        }
                    }
                }
            }


            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            // Keeps the last multi-bet with this ticket id. When none matches, multi stays null
            // and List.Remove(null) just returns false.
            MultiBet multi = null;
            foreach (var multiBet in Galnevio.GameController.Instance.multiBetHistory)
            {
                if (multiBet.ticketID == tid)
                {
                    multi = multiBet;
                }
            }
            Galnevio.GameController.Instance.multiBetHistory.Remove(multi);
        }

        /// <summary>
        /// Only logs the values. The balance and inPlay are kept locally as chips are placed.
        /// </summary>
        public void UpdateBetResponse(int bal, int betInplay)
        {
            Debug.Log("balkance: " + bal);
            Debug.Log("inplay: " + betInplay);
        }

        public void UpdateBetErrorResponse()
        {
        }

        /// <summary>
        /// Closes betting with the blocker only (no message), then sends whatever is on the board.
        /// SendAllBetRequest does not check playstatus, so it still sends after DisableUI. inPlay
        /// is then zeroed without a refund, because those chips went into the bet.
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
        /// Each pass waits one scaled second and then subtracts one. Starting from 12: after two
        /// ticks the timer reaches 10, the wheel stops and the no-more-bets sound and message
        /// appear. At 5, unsent stakes are refunded. At 0 the loop ends.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1);
                UpdateGameTimer(1);
                UpdateTimer (gameTime);

                  // Fires once, on the tick that reaches exactly 10.
                  if (gameTime <= 10 && gameTime == 10)
                {
                    playstatus = false;
                    wheel.GetComponent<WheelR1>().StopWheelSpin();
                    AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                    UpdateStatusMsg(Constants.NO_MORE_PLAY);
                }

                if (gameTime <= 5)
                {
                    playstatus = false;
                    
                    // Refunds everything still in inPlay and clears the board. Only stakes already
                    // sent, which were zeroed from inPlay by OnBetBtnClick or the stop-betting
                    // reply, stay committed.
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

        /// <summary>
        /// The clamp keeps gameTime at 0, so WaitForGameOver's wait on gameTime &gt; 0 ends.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0) gameTime = 0;
            }
        }

        
        public void clrAction()
        {
            EnablePlayButton(GameUtils.ButtonType.INFO, true);
        }
        
        /// <summary>
        /// A null image is skipped. Otherwise its colour tweens to the target over 0.3 s.
        /// </summary>
        public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
            {
                LeanTween.color(text.GetComponent<RectTransform>(), color, 0.3f);
            }
        }

        /// <summary>
        /// With notification true it goes through UpdateMsg, which also shows no-more-plays and
        /// raises the blocker. With false it raises only the blocker. Then it locks the close
        /// button, slides the win-number tray down to y -250, empties the result and disables
        /// Clear, Double and Repeat.
        /// </summary>
        private void DisableUI(bool notification = true)
        {
            playstatus = false;
            if (notification) UpdateMsg(playstatus);
            else EnableBlocker(true);
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
         
            LeanTween.moveLocalY(GetWinImageTray,-250, 1f);
         
            Result.transform.parent.gameObject.SetActive(false);
            Result.text = string.Empty;

            powerspinImage.color = new Color(255f, 255f, 255f, 0f);

            wheel.ResetWheel();
            EnableWinLabel(false);

            infoPanel.OnCloseInfoDialog();

            EnablePlayButton(GameUtils.ButtonType.CLEAR, false);
            EnablePlayButton(GameUtils.ButtonType.DOUBLE, false);
            EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
        }

        /// <summary>
        /// The parent of the winning-number image. DisableUI slides it to y -250 and Res slides it
        /// back to y -35.
        /// </summary>
        public GameObject GetWinImageTray
        {
            get 
            {
                return winNumberI.transform.parent.gameObject;
            }
        }

        /// <summary>
        /// Empties the board and both stake dictionaries but leaves balance and inPlay alone.
        /// Callers that need a refund adjust them first, as SendClearRequest does.
        /// FindObjectsOfType returns only active ButtonConnecter objects.
        /// </summary>
        public void Clear()
        {
            clrAction();

            for (int i = 0; i < BetButtons.Length; i++)
            {
                // Every entry in BetButtons must carry a BetButton component, or this call throws.
                BetButtons[i].GetComponent<BetButton>().clear();
            }

            ButtonConnecter[] groupButtons = FindObjectsOfType<ButtonConnecter>();
            for (int i = 0; i < groupButtons.Length; i++)
            {
                groupButtons[i].clear();
            }

            seatBetDict.Clear();
            groupBetDict.Clear();
        }

        /// <summary>
        /// Mutes audio. Clearing gameStarted ends StartCountdown at its next loop check.
        /// </summary>
        public void StopGame()
        {
            AudioManager.Instance.Mute(true);

            gameStarted = false;
        }


        /// <summary>
        /// Polls once per frame until the countdown has reached zero, so the result is revealed
        /// only after the round ends, whichever of the two arrives first. If gameTime is already 0,
        /// it goes straight on.
        /// </summary>
        private IEnumerator WaitForGameOver(string lucky, int winAmount, TotalWinAmount totalWin, bool hasWin, int balance)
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
                // The parameter shadows the property, hence this.balance. The display catches up
                // later, when Res calls UpdateBalance.
                this.balance = balance;
                win = winAmount;
                singleW = totalWin.singleWin;
                doubleW = totalWin.doubleWin;
                tripleW = totalWin.tripleWin;
                winText.text = win.ToString();
           
            }
            else
            {
                winText.text = string.Empty;
            }
            StartWheelRotation(lucky, win, singleW, doubleW, tripleW);
        }

        #region Random Bet

        /// <summary>
        /// Random Bet For Roulette.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            // Draws chip distinct seats from the section and stakes curChip on each one while the
            // running total stays within the balance plus the stakes already on that section. For
            // example, with balance 30, nothing on the section, curChip 10 and chip 5, the first
            // three fit (10, 20, 30), 40 and 50 are dropped, and PARTIAL is returned.
            int totalBetAmt = 0;
            ISFSArray betArray = new SFSArray();

            int prevBetInSeats = 0;
            try
            {
                // Throws when not even one chip fits, and the catch passes that to onError. The
                // seats it draws are not reused; they are drawn again below.
                ValidateRandBet(section, chip);

                List<string> slots = null;
                List<string> pickedSeats = new List<string>();
                
                int start = 0;
                int end = 0;

                // Sections 1, 2, 4, 5 and 6 use their whole list. Section 3 uses only the 100
                // labels of the current tab. Any other section leaves slots null, and the loop
                // below throws into the catch.
                if (section == 1)
                {
                    start = 0;
                    end = section1Slots.Count;
                    slots = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    start = 0;
                    end = section2Slots.Count;
                    slots = new List<string>(section2Slots);
                }
                else if (section == 3)
                {
                    start = tripleBetTabIndex * 100;
                    end = (tripleBetTabIndex + 1) * 100;
                    slots = new List<string>();

                    for (int i = start; i < end; i++)
                    {
                        slots.Add(section3Slots[i]);
                    }
                }
                else if (section == 4)
                {
                    start = 0;
                    end = section4Slots.Count;
                    slots = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    start = 0;
                    end = section5Slots.Count;
                    slots = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    start = 0;
                    end = section6Slots.Count;
                    slots = new List<string>(section6Slots);
                }

                //Get Previous Bet On Random Seats.
                List<string> prevBetSeatList = new List<string>();
                // Stakes on any seat of the section count, not just on the seats that get picked.
                // SendRandomBetRequest clears and refunds all of them before applying the new bet.
                foreach (string seat in slots)
                {
                    if (seatBetDict.ContainsKey(seat))
                    {
                        prevBetInSeats = prevBetInSeats + seatBetDict[seat];
                        prevBetSeatList.Add(seat);
                    }
                }
                

                // chip must not exceed the number of slots. Otherwise Random.Range(0, 0) returns 0
                // and indexing the empty list throws. Removing each pick keeps the seats distinct.
                for (int i = 0; i < chip; i++)
                {
                    int randomIndex = UnityEngine.Random.Range(0, slots.Count);
                    string seat = slots[randomIndex];

                    pickedSeats.Add(seat);
                    slots.Remove(seat);
                }

                foreach (var seat in pickedSeats)
                {
                    totalBetAmt += curChip;

                    // The running total keeps growing even for seats that are skipped, so once one
                    // seat fails the budget, every later seat fails too.
                    if (totalBetAmt <= balance + prevBetInSeats)
                    {
                        ISFSObject data = new SFSObject();
                        data.PutText("seat", seat);
                        data.PutInt("bet", curChip);
                        betArray.AddSFSObject(data);
                    }
                }

                SendRandomBetRequest(section, betArray, tripleBetTabIndex, prevBetInSeats, prevBetSeatList, totalBetAmt, prevBetInSeats);
            }
            catch (Exception e)
            {
                onError(e);
            }

            // FULL when every drawn seat fit the budget, PARTIAL when only some did, NONE when
            // none did or a caught exception stopped the bet before any seat went in.
            if (betArray.Count == chip) return RandomBet.FULL;
            else
            {
                if (betArray.Count > 0) return RandomBet.PARTIAL;
                else return RandomBet.NONE;
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// chip is the stake left on the seat after the undo, not the amount removed. The seat is
        /// found by scene object name and tried as a BetButton first, then as a ButtonConnecter.
        /// </summary>
        private void OnUndo(string seatNo, int chip)
        {
            if (GameObject.Find(seatNo).GetComponent<BetButton>())
            {
                var undoButton = GameObject.Find(seatNo).GetComponent<BetButton>();
                Debug.Log(undoButton.name + " undoButton");
                undoButton.OnUndo(chip);
            }
            else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
            {
                var undoButton = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
                Debug.Log(undoButton.seat + " undoButton group " + chip);
                undoButton.OnUndo(chip);
            }
        }
        #endregion
        

        /// <summary>
        /// Sets the displayed stake to chip, which is a total and not an increment, and hides the
        /// win label.
        /// </summary>
        private void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);

            if (GameObject.Find(seatNo).GetComponent<BetButton>())
            {
                var button = GameObject.Find(seatNo).GetComponent<BetButton>();
                button.valueUpdates(chip, false,false);
            }
            else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
            {
                ButtonConnecter btnConnector = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
                btnConnector.valueUpdates(chip, false, false);
            }
        }

        
        /// <summary>
        /// Rebuilds the history keyed by list position. The display is not redrawn here.
        /// </summary>
        private void UpdateSpinHistory(List<SpinHistory> dt)
        {
            spinHistoryDict.Clear();

            int cnt = 0;

            spinHistoryDict.Clear();

            foreach (var item in dt)
            {              
                spinHistoryDict.Add(cnt, item);   
                cnt++;
            }
        }

        #region Screen Updates

        /// <summary>
        /// Entries past the length of gamePlayHis are skipped by UpdateGamePlayHistory. Slots
        /// beyond the list keep their old text.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (var item in spinHistoryDict)
            {
                var luckyNo = item.Value.luckyNo;
                UpdateGamePlayHistory(item.Key, luckyNo, "");
            }
        }

        #endregion

        #region Wheel

        /// <summary>
        /// "00" becomes 37 for the spin script and the result, while the wheel animation still
        /// receives the original label. A non-numeric value makes int.Parse throw. Highlight runs
        /// on a 3 s + 6 s schedule alongside Res's 8 s + 1 s + 1 s.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon, int single, int doubleW, int triple)
        {
            string wheelNo = luckyNo;
            if (wheelNo == "00") wheelNo = "37";

            int lockNum = int.Parse(wheelNo);

            wheel.SpinWheelSeq1(luckyNo, totalWon);
            Galnevio.GameController.Instance.wheelSpinSound.Play();
            Debug.Log("wheelSpinning");
            spinScriptCS.temp = lockNum;
            spinScriptCS.startRotationImmediate(lockNum.ToString(), 1);
            

            Result.text = " ";
            ShowResultTxt(wheelNo, totalWon);

            StartCoroutine(Highlight(lockNum.ToString(), "", "", totalWon,single,doubleW,triple));
        }

        /// <summary>
        /// The first argument is the numeric form, so "00" is looked up as the scene object named
        /// "37". Nine seconds after the spin, the win total and the refreshed history row appear.
        /// </summary>
        private IEnumerator Highlight(string outer, string mid, string inner, int totalWon, int single, int doubleW, int triple)
        {
            yield return new WaitForSeconds(3);
            
            ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
            yield return new WaitForSeconds(6);

            HighLightWonNumber(outer, totalWon, single, doubleW, triple);
            if (totalWon > 0)
            {
                winText.text = totalWon.ToString();
                EnableWinLabel(true);
                
            }
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();

        }

        /// <summary>
        /// number arrives as "0" to "37" and picks the sprite before "37" is relabelled "00".
        /// Result stays hidden until Res scales it in.
        /// </summary>
        private void ShowResultTxt(string number, int totalWin)
        {
            winNumberI.sprite = winImages[int.Parse(number)];
            if (number == "37")
            {
                Debug.Log("37");
                number = "00";
            }

            for (int i = 0; i < blackButtonID.Length; i++)
            {
                if (number == blackButtonID[i])
                {
                    Result.color = Color.yellow;
                }
            }

            for (int i = 0; i < redButtonID.Length; i++)
            {
                if (number == redButtonID[i])
                {
                    Result.color = Color.red;
                }
            }
            // After the relabel, only "0" and "00" can still be the zero values here.
            if (number == "0" || number == "00" || number == "37")
            {
                Result.color = Color.green;
            }

            Result.gameObject.SetActive(false);
            Result.text = number;
            EnableWinLabel(false);

            StartCoroutine(Res(number, totalWin));
        }

        private IEnumerator resJJ(string number)
        {
            yield return new WaitForSeconds(3);
            UpdateResult(number);
        }

        /// <summary>
        /// Waits 8 s of real time, which is unaffected by timeScale, then 1 s of scaled time before
        /// the reveal. A round with no winnings calls ClearBtnPressed, which refunds and clears
        /// only if betting is already open again.
        /// </summary>
        private IEnumerator Res(string number,int totalWin)
        {
            yield return new WaitForSecondsRealtime(8f);

            yield return new WaitForSeconds(1f);

            if (totalWin <= 0) ClearBtnPressed();

            // Back to "37" for the sound index, the marker's BetButtons index and the green-sound
            // check below.
            if (number == "00") number = "37";

            AudioManager.Instance.PlayNumberSounds(int.Parse(number));

            powerspinImage.color = new Color(255f, 255f, 255f, 0f);

            LeanTween.moveLocalY(GetWinImageTray, -35, 1f)
                 .setOnComplete(() => {
                     winMarker.SetActive(true);
                     Result.transform.parent.gameObject.SetActive(true);
                     if (number == "00") number = "37";

                     // Moved under the winning button to take its position, then reparented.
                     // Transform.parent keeps the world position, so the marker stays over the
                     // button without following it.
                     winMarker.transform.parent = BetButtons[int.Parse(number)].gameObject.transform;
                     winMarker.transform.localPosition = new Vector3(0f, 0f, 0f);
                     
                     winMarker.transform.parent = buttonContainer.parent;
                 });

            Galnevio.GameController.Instance.wheelSpinSound.Stop();

            yield return new WaitForSeconds(1f);

            for (int i = 0; i < blackButtonID.Length; i++)
            {
                if (number == blackButtonID[i])
                {
                    AudioManager.Instance.PlayEffects(Effects.BLACK);
                }
            }

            for (int i = 0; i < redButtonID.Length; i++)
            {
                if (number == redButtonID[i])
                {
                    AudioManager.Instance.PlayEffects(Effects.RED);
                }
            }

            if (number == "0" || number == "37")
            {
                AudioManager.Instance.PlayEffects(Effects.GREEN);
            }

            if (!powerSpinMode) { powerSpinValue = 1; powerspinImage.color = new Color(255f, 255f, 255f, 0f);}
            else
            {
                // The value minus one picks the sprite. For example, 3 shows sprite 2, and 0 is
                // mapped to sprite 0.
                powerspinImage.sprite = powerSpinImages[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
                powerspinImage.color = new Color(255f, 255f, 255f, 255f);
            }

            Galnevio.GameController.Instance.wheelSpinSound.Stop();

            // Cancels any running tween on Result, snaps it to scale 0, then shows it and grows it
            // to full size over 0.3 s.
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0f,0f,0f),0).setOnComplete(() => {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1f,1f,1f), 0.3f);
            });
            // Shows the server balance that WaitForGameOver stored on a win.
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        #endregion



        #region Misc

        public void ClearHistory()
        {
            spinHistoryDict.Clear();
        }

        /// <summary>
        /// Empties history and board, then restores curChip to the first chip.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
            
        }
        public void Reset()
        {
            if (selectedChip != null)
            {
                // selectedChip must have at least one entry, or indexing it throws.
                curChip = selectedChip[0].chips;
            }
        }

        #endregion



        /// <summary>
        /// Section 1 holds the ten one-character labels "0" to "9".
        /// </summary>
        private void InitSec1BetSlots()
        {
            for (int i = 0; i < 10; i++)
            {
                section1Slots.Add(i.ToString());
            }
        }

        /// <summary>
        /// Section 2 holds 100 two-digit labels, "00" to "99".
        /// </summary>
        private void InitSec2BetSlots()
        {
            for (int i = 0; i < 100; i++)
            {
                section2Slots.Add(i.ToString("D2"));
            }
        }

        /// <summary>
        /// Section 3 holds 1000 three-digit labels. Tab t uses indexes t*100 to t*100+99, so the
        /// tab index must be 0 to 9.
        /// </summary>
        private void InitSec3BetSlots()
        {
            for (int i = 0; i < 1000; i++)
            {
                section3Slots.Add(i.ToString("D3"));
            }
        }

        /// <summary>
        /// Section 4 holds 12 labels: "00" to "03", "10" to "13" and "20" to "23".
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
        /// Section 5 holds 16 labels, with units 0 to 3 in each of the tens 0, 1, 2 and 3.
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
        /// Section 6 has 52 labels built without padding, so units 10 to 12 give three characters.
        /// For example, "0" + 10 is "010", which SendRandomBetRequest checks against
        /// tripleBetLimit.
        /// </summary>
        private void InitSec6BetSlots()
        {
            for (int i = 0; i < 13; i++)
                section6Slots.Add("0" + i);
            for (int i = 0; i < 13; i++)
                section6Slots.Add("1" + i);
            for (int i = 0; i < 13; i++)
                section6Slots.Add("2" + i);
            for (int i = 0; i < 13; i++)
                section6Slots.Add("3" + i);
        }

        #region New Requests

        /// <summary>
        /// Undoes lastBet chips from one seat. The balance and inPlay change first; then, when
        /// lastBet is positive, the stored stake drops and the seat is redrawn. The seat must
        /// already be in the chosen dictionary, or the indexer throws KeyNotFoundException.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            SFSObject param = new SFSObject();

            param.PutText("seatno", seat);
            param.PutInt("lastbet", lastBet);
            param.PutUtfString("cmd", "clrsb");

            balance = balance + lastBet;
            inPlay = inPlay - lastBet;
          
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);

            if (lastBet > 0)
            {

                if (Group)
                {
                    var betChips = groupBetDict[seat];

                    Debug.Log(betChips + " netCHip" + seat + " " + groupBetDict[seat]);
                    betChips = betChips - lastBet;
                    groupBetDict[seat] = betChips;
                    OnUndo(seat, betChips);
                }
                else
                {
                    var betChips = seatBetDict[seat];
                    betChips = betChips - lastBet;

                    seatBetDict[seat] = betChips;
                    OnUndo(seat, betChips);
                }
            }

        }
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject data = new SFSObject();
        }

        /// <summary>
        /// Does nothing while betting is closed. With betClr true, inPlay is zeroed without a
        /// refund, which is used after sending. With false, inPlay goes back to the balance:
        /// balance 80 and inPlay 20 become 100 and 0.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            if (playstatus)
            {
                if(betClr)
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
        /// Doubles each stake while the running total of stakes still fits the balance. For
        /// example, with balance 50 and stakes 20, 20, 20, the sums are 20, 40 and 60, so two
        /// stakes become 40 each, 40 is deducted and NOT_ENOUGH_POINTS is shown.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();
                    SFSObject para = new SFSObject();
                    para.PutUtfString("cmd", "double");
                    int chipsRequired = 0;
                    List<string> seatsToDouble = new List<string>();

                    // Dictionary enumeration order is not guaranteed, so when funds run short,
                    // which stakes get doubled is not fixed. Single stakes are walked before group
                    // stakes.
                    foreach (KeyValuePair<string, int> kv in seatBetDict)
                    {
                        chipsRequired += kv.Value;

                        if (chipsRequired <= balance) seatsToDouble.Add(kv.Key);
                    }

                    foreach (KeyValuePair<string, int> kv in groupBetDict)
                    {
                        chipsRequired += kv.Value;

                        if (chipsRequired <= balance) seatsToDouble.Add(kv.Key);
                    }

                    int addedChips = 0;
                    bool maxLimitReached = false;

                    foreach (string seat in seatsToDouble)
                    {
                        bool limitReached = false;
                        int chips = 0;
                        if (seatBetDict.ContainsKey(seat)) chips = seatBetDict[seat];
                        else chips = groupBetDict[seat];
                        // The doubled value is the new total, but only the added half is deducted.
                        // A total above 5000, the same cap ValidateSingleBet uses, leaves that
                        // seat unchanged.
                        int chipsBeingPlaced = chips * 2;

                        if (chipsBeingPlaced > 5000) limitReached = true;

                        if (!limitReached)
                        {
                            UpdateChipsOnSeat(seat, chipsBeingPlaced);

                            if (!seatBetDict.ContainsKey(seat))
                            {
                                groupBetDict[seat] = chipsBeingPlaced;
                            }
                            else
                            {
                                seatBetDict[seat] = chipsBeingPlaced;
                            }

                            addedChips += chips;
                        }
                        else maxLimitReached = limitReached;
                    }

                    Debug.Log("chipsRequired: " + chipsRequired + ", balance: " + balance);

                    // When both conditions hold, the limit message replaces the not-enough-points
                    // text.
                    if (chipsRequired > balance) UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    if (maxLimitReached) UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    balance = balance - addedChips;
                    inPlay = inPlay + addedChips;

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
        /// Returns false for "0", "37" and "1" to "36" and true for any other key. Matching is
        /// exact, so "00" counts as a group key.
        /// </summary>
        bool isGroupKey(string key)
        {
            bool group = false;

            if (key == "0" || key == "37" ||  key == "1" || key == "2" || key == "3" || key == "4" || key == "5" ||
                     key == "6" || key == "7" || key == "8" || key == "9" || key == "10" || key == "11" || key == "12" ||
                     key == "13" || key == "14" || key == "15" || key == "16" || key == "17" || key == "18" || key == "19" ||
                     key == "20" || key == "21" || key == "22" || key == "23" || key == "24" || key == "25" || key == "26" ||
                     key == "27" || key == "28" || key == "29" || key == "30" || key == "31" || key == "32" || key == "33" ||
                     key == "34" || key == "35" || key == "36")
            {
                group = false;
            }
            else
            {
                group = true;
            }
            return group;
        }

        /// <summary>
        /// ValidateSingleBet throws before anything changes, so a rejected chip leaves the state as
        /// it was. For example, curChip 10 on a seat holding 30 with balance 100 gives balance 90,
        /// inPlay up by 10, and the seat showing 40.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int betchip = curChip;
                    ValidateSingleBet(betchip, seat);

                    inPlay = inPlay + betchip;
                    balance = balance - betchip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);

                    int newChips = 0;

                    if (seatBetDict.ContainsKey(seat))
                    {
                        newChips = seatBetDict[seat];
                    }

                    newChips += betchip;
                    seatBetDict[seat] = newChips;
                    UpdateChipsOnSeat(seat, newChips);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Stores the stake under seat in groupBetDict but redraws the chips on the object named
        /// GroupName. The button sound plays even when betting is closed.
        /// </summary>
        public void SendGroupBetRequest(string seat,string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);

            if(playstatus)
            {
                try
                {
                    int betchip = curChip;

                    ValidateSingleBet(curChip, seat, true);

                    inPlay = inPlay + betchip;
                    balance = balance - betchip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);


                    int newChips = 0;

                    if (groupBetDict.ContainsKey(seat))
                    {
                        newChips = groupBetDict[seat];
                    }

                    newChips += betchip;
                    groupBetDict[seat] = newChips;
                    UpdateChipsOnSeat(GroupName, newChips);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }

            }
           
        }

        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ISFSArray betArr = new SFSArray();
                    int betchip = curChip;
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }

        }
        /// <summary>
        /// Packs every stake into one bets array and sends it as a single PRINTER_BET extension
        /// request. Each single seat becomes its own R_GRP1 entry with a one-seat list. It does not
        /// check playstatus and does not change the balance or inPlay.
        /// </summary>
        public void SendAllBetRequest()
        {
            ISFSArray betArray = new SFSArray();

            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            if (groupBetDict.Count > 0 || seatBetDict.Count > 0)
            {
                // The stakes sent are kept in previousBet/previousGroupBet for Repeat.
                if (seatBetDict.Count > 0)
                {
                    // Each history dictionary is replaced only when its current counterpart has
                    // stakes. A round with only single bets therefore keeps the previous round's
                    // group stakes for Repeat.
                    previousBet.Clear();
                    foreach (var kv in seatBetDict) previousBet.Add(kv.Key, kv.Value);
                }
                if (groupBetDict.Count > 0)
                {
                    previousGroupBet.Clear();
                    foreach (var kv in groupBetDict) previousGroupBet.Add(kv.Key, kv.Value);
                }
                foreach (var kv in seatBetDict)
                {
                    ISFSObject data = new SFSObject();
                    ISFSObject singleBet = new SFSObject();
                    ISFSArray singleSeats = new SFSArray();
                    singleBet.PutText("group_id", "R_GRP1");

                    data.PutText("seat", kv.Key);
                    singleSeats.AddSFSObject(data);
                    singleBet.PutSFSArray("seats", singleSeats);

                    singleBet.PutInt("bet", kv.Value);
                    betArray.AddSFSObject(singleBet);
                }
                if(groupBetDict.Count>0) foreach (var kv in groupBetDict)
                {
                        // The group key must name an active scene object with a ButtonConnecter,
                        // otherwise this throws and nothing is sent.
                        ButtonConnecter btn = GameObject.Find(kv.Key).GetComponent<ButtonConnecter>();
                        ISFSObject data = new SFSObject();

                        ISFSArray groupSeats = new SFSArray();

                        // The group_id comes from the connected-seat count and the button type. A
                        // 12- or 18-seat button with a type not listed gets no group_id. Any other
                        // count gives "R_GRP" plus the count; a four-seat group, for example,
                        // gives R_GRP4.
                        if (btn.ConnectButtons.Length == 12)
                        {
                            if (btn._groupBetTypes == ButtonConnecter.GroupBetType.C1 ||
                                btn._groupBetTypes == ButtonConnecter.GroupBetType.C2 ||
                                btn._groupBetTypes == ButtonConnecter.GroupBetType.C3)
                            {
                                data.PutText("group_id", "R_GRPC12");
                            }
                            else if (btn._groupBetTypes == ButtonConnecter.GroupBetType.R1 ||
                                     btn._groupBetTypes == ButtonConnecter.GroupBetType.R2 ||
                                     btn._groupBetTypes == ButtonConnecter.GroupBetType.R3)
                            {
                                data.PutText("group_id", "R_GRPR12");
                            }
                        }
                        else if (btn.ConnectButtons.Length == 18)
                        {
                            if (btn._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                            {
                                data.PutText("group_id", "R_GRP1-18");
                            }
                            else if (btn._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                            {
                                data.PutText("group_id", "R_GRP19-36");
                            }
                            else if (btn._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                            {
                                data.PutText("group_id", "R_GRPR");
                            }
                            else if (btn._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                            {
                                data.PutText("group_id", "R_GRPB");
                            }
                            else if (btn._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                            {
                                data.PutText("group_id", "R_GRPO");
                            }
                            else if (btn._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                            {
                                data.PutText("group_id", "R_GRPE");
                            }
                        }
                        else
                        {
                            data.PutText("group_id", "R_GRP" + btn.ConnectButtons.Length);
                        }

                        // Every connected seat is listed, so the server receives the whole group
                        // along with the single stake.
                        foreach (var item in btn.ConnectButtons)
                        {
                            
                            ISFSObject seatData = new SFSObject();
                            seatData.PutText("seat", item);
                            groupSeats.AddSFSObject(seatData);
                      
                        }
                        data.PutSFSArray("seats", groupSeats);

                        data.PutInt("bet", kv.Value);
                        betArray.AddSFSObject(data);
                    }

                SFSObject data2 = new SFSObject();
                data2.PutSFSArray("bets", betArray);
                data2.PutUtfString("cmd", "bet");

                Galnevio.SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", data2);
                Debug.Log("bet sent");
            }
            else Debug.Log("No Bets Found");
        }

        /// <summary>
        /// Applies a random bet locally. Stakes on the section's earlier seats are cleared and
        /// refunded. Then each drawn seat is set to its bet unless that exceeds the limit for its
        /// label length. For example, with tripleBetLimit 5 and curChip 10, a drawn "123" is
        /// skipped and MAX_LIMIT_REACHED is shown.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {

                if (betArray.Count > 0)
                {
                    //Clear Prev Bet 
                    foreach (string seat in prevBetSeatList)
                    {
                        seatBetDict.Remove(seat);
                        UpdateChipsOnSeat(seat, 0);
                    }
                }

                ISFSObject newData = new SFSObject();
                newData.PutSFSArray("bets", betArray);
                newData.PutInt("section", section);
                newData.PutInt("tab_index", tripleBetTabIndex);
                newData.PutUtfString("cmd", "randomBet");

                // The refund covers every earlier stake on the section, matching the budget
                // GenRandomBet allowed.
                balance += prevRandBets;
                inPlay -= prevRandBets;

                int reqNewChips = 0;
                bool maxLimitReached = false;

                if (betArray != null && betArray.Count > 0)
                {
                    
                    foreach (SFSObject dt in betArray)
                    {
                        bool limitReached = false;

                        int bet = dt.GetInt("bet");
                        string seat = dt.GetText("seat");

                        // Labels of four or more characters have no limit check.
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

                            default:
                                break;
                        }

                        if (!limitReached)
                        {
                            // Assigns instead of adding, because any earlier stake on a section
                            // seat was already refunded above.
                            seatBetDict[seat] = bet;
                            UpdateChipsOnSeat(seat, bet);
                            reqNewChips = reqNewChips + bet;
                        }
                        else maxLimitReached = limitReached;
                    }
                }

                balance -= reqNewChips;
                inPlay += reqNewChips;
                


                UpdateBalance(balance);
                UpdatePlayForChips(inPlay);

                if (maxLimitReached) UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            }
        }
        

        /// <summary>
        /// Replays the last sent stakes. The check compares their total with the balance before the
        /// current stakes are refunded. For example, with balance 60, inPlay 20 and previous stakes
        /// 30 and 10, the clear gives 80 and 0, and the replay gives 40 and 40.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateRebet();

                    int totalBetToService = 0;

                    ValidateRebet();
                    
                    // Refunds and empties the board first, so the replay replaces the current
                    // stakes instead of adding to them.
                    SendClearRequest();
                    foreach (KeyValuePair<string, int> kv in previousBet)
                    {
                        int chips = kv.Value;
                        string key = kv.Key;
                        UpdateChipsOnSeat(key, chips);

                        seatBetDict[key] = chips;

                        totalBetToService += chips;
                    }
                    foreach (KeyValuePair<string, int> kv in previousGroupBet)
                    {
                        int chips = kv.Value;
                        string key = kv.Key;

                        UpdateChipsOnSeat(key,chips);
                        groupBetDict[key] = chips;
                        totalBetToService += chips;
                    }
                    balance -= totalBetToService;
                    inPlay = inPlay + totalBetToService;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    // Greyed out after use. The reset and bet-saved replies enable it again when
                    // previous stakes exist.
                    EnablePlayButton(GameUtils.ButtonType.REPEAT, false);
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        #endregion

        #region Requestvalidations
        /// <summary>
        /// The balance check uses only the new chip, because earlier chips on the seat are already
        /// deducted. The 5000 cap counts the seat's (or, with groupB, the group's) existing stake
        /// plus the new chip.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat , bool groupB = false )
        {
            
            var totalChipsToBet = bet;

          
            if (totalChipsToBet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            // For example, with balance 100, a seat holding 4995 and a chip of 10, the balance
            // check passes (10 ≤ 100) but 5005 > 5000 throws MaxLimitReachedException.
            Dictionary<string, int> stakes = groupB ? groupBetDict : seatBetDict;
            if (stakes.ContainsKey(seat))
                totalChipsToBet += stakes[seat];

             if (totalChipsToBet > 5000)
             {
                 throw new MaxLimitReachedException();
             }
        }
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            // Needs five chips' worth of balance, then checks one chip on each label "0" to "9"
            // against ValidateSingleBet.
            var totalChipsToBet = curChip * 5;

            if (totalChipsToBet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            List<string> betSeats = new List<string>();
            betSeats.Clear();
            for (int i = 0; i < 10; i++)
            {
                string buttonNumber = null;
                 if (name == "E")
                {
                    buttonNumber = (i).ToString();
                    betSeats.Add(buttonNumber);
                }
                 else
                {
                    buttonNumber = ( i).ToString();
                    betSeats.Add(buttonNumber);
                }
                int chips = curChip;

                try
                {
                    ValidateSingleBet(chips, buttonNumber);                   
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Checks a 10-seat row or column. The balance must cover ten chips. Row n covers n*10 to
        /// n*10+9, and column n covers n, n+10 and so on up to n+90. For example, in section 2,
        /// column "7" checks "07" to "97". Other sections leave the label null, and ContainsKey
        /// throws ArgumentNullException.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            var totalChipsToBet = curChip * 10;
            string buttonNumber = null;
            if (totalChipsToBet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            for (int i = 0; i < 10; i++)
            {
                int chips = curChip;
                buttonNumber = null;

                if (row)
                {
                    if (section == 2)
                        buttonNumber = (i + Convert.ToInt32(name) * 10).ToString("D2");
                    else if (section == 3)
                    {
                        // start equals tab*100, so in section 3, tab 4, row "2" checks "420" to
                        // "429".
                        int start = tab == 0 ? 0 : tab * 100;
                        buttonNumber = (start + (i + Convert.ToInt32(name) * 10)).ToString("D3");
                    }
                }
                else
                {
                    if (section == 2)
                        buttonNumber = (i * 10 + Convert.ToInt32(name)).ToString("D2");
                    else if (section == 3)
                    {
                        int start = tab == 0 ? 0 : tab * 100;
                        buttonNumber = (start + (i * 10 + Convert.ToInt32(name))).ToString("D3");
                    }
                }
                try
                {
                    ValidateSingleBet(chips, buttonNumber);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    throw e;
                }
            }
        }

        /// <summary>
        /// Repeats GenRandomBet's draw and budget check but only counts how many chips fit, and
        /// throws NotEnoughCoinsException when none do. The count depends only on the balance, the
        /// section's existing stakes and curChip, not on which seats are drawn.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            int prevBetInSeats = 0;

            List<string> slots = null;
            List<string> pickedSeats = new List<string>();

            int start = 0;
            int end = 0;

            if (section == 1)
            {
                start = 0;
                end = section1Slots.Count;
                slots = new List<string>(section1Slots);
            }
            else if (section == 2)
            {
                start = 0;
                end = section2Slots.Count;
                slots = new List<string>(section2Slots);
            }
            else if (section == 3)
            {
                start = tripleBetTabIndex * 100;
                end = (tripleBetTabIndex + 1) * 100;
                slots = new List<string>();

                for (int i = start; i < end; i++)
                {
                    slots.Add(section3Slots[i]);
                }
            }
            else if (section == 4)
            {
                start = 0;
                end = section4Slots.Count;
                slots = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                start = 0;
                end = section5Slots.Count;
                slots = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                start = 0;
                end = section6Slots.Count;
                slots = new List<string>(section6Slots);
            }

            //Get Previous Bet On Random Seats.
            foreach (string seat in slots)
            {
                if (seatBetDict.ContainsKey(seat))
                {
                    prevBetInSeats = prevBetInSeats + seatBetDict[seat];
                }
            }


            for (int i = 0; i < randBetChip; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, slots.Count);
                string seat = slots[randomIndex];

                pickedSeats.Add(seat);
                slots.Remove(seat);
            }

            int totalBetAmt = 0;
            int partialBetLength = 0;

            foreach (var seat in pickedSeats)
            {
                totalBetAmt += curChip;

                if (totalBetAmt <= balance + prevBetInSeats) partialBetLength++;
                
            }

            if (partialBetLength <= 0) throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// Uses the same running-total walk as SendDoubleRequest. It throws when not even the first
        /// stake fits, for example balance 15 with a first stake of 20, and also when there are no
        /// stakes at all.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int chipsRequired = 0;
            List<string> seatsToDouble = new List<string>();

            foreach (KeyValuePair<string, int> kv in seatBetDict)
            {
                chipsRequired = chipsRequired + kv.Value;

                if (chipsRequired <= balance) seatsToDouble.Add(kv.Key);
            }
            foreach (KeyValuePair<string, int> kv in groupBetDict)
            {
                chipsRequired = chipsRequired + kv.Value;

                if (chipsRequired <= balance) seatsToDouble.Add(kv.Key);
            }

            if (seatsToDouble.Count <= 0) throw new NotEnoughCoinsException();
        }

        /// <summary>
        /// Throws only when the total of the previous stakes exceeds the balance. An empty history
        /// totals 0 and passes.
        /// </summary>
        public void ValidateRebet()
        {
            int currBetValue = 0;
            int prevChip = 0;

            foreach (KeyValuePair<string, int> kv in seatBetDict)
            {
                currBetValue = currBetValue + kv.Value;
            }
            foreach (KeyValuePair<string, int> kv in previousBet)
            {
                prevChip = prevChip + kv.Value;
            }
            foreach (KeyValuePair<string, int> kv in groupBetDict)
            {
                currBetValue = currBetValue + kv.Value;
            }
            foreach (KeyValuePair<string, int> kv in previousGroupBet)
            {
                prevChip = prevChip + kv.Value;
            }

            if (prevChip > balance) throw new NotEnoughCoinsException();
        }
        #endregion

        #region History Updated
        /// <summary>
        /// Loads today's ticket history and prints tickets for the given print type.
        /// </summary>
        /// <param name="printType"></param>
        public void LoadHistory(PrintType printType)
        {
            // fromDate and toDate are both today's local midnight, counted in milliseconds from
            // the Unix epoch with no time-zone conversion. "####" prints it as a whole number.
            DateTime origin = new DateTime(1970, 1, 1);
            DateTime current = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            TimeSpan diff = current - origin;
            string milisec = diff.TotalMilliseconds.ToString("####");

            // The time parameter is the current UTC time, formatted with the invariant culture.
            string ticketDrawTime = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

            string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/valdario/printerGameResultREST/printerGameResultREST/index?username=" + Galnevio.GameController.Instance.userName + "&game=RT1&gametype=2&fromDate=" + milisec + "&toDate=" + milisec + "&time=" + ticketDrawTime;
            Debug.Log(url);
            StartCoroutine(LoadData(url, printType));
        }
        /// <summary>
        /// Returns "not loaded" instead of the body if the request is still running. LoadData calls
        /// it only after isDone.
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

        /// <summary>
        /// Waits for the download, then replaces the controller's gameHistory with one entry per
        /// row of the JSON data array. A bad response throws at ToObject or at the data lookup,
        /// which ends the coroutine before the old history is cleared.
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
            Galnevio.GameController.Instance.gameHistory.Clear();
            for (int i = 0; i < rows.Count; i++)
            {
                int tId = (int)rows[i]["ticketId"];
                int pCs = (int)rows[i]["playedChips"];
                // Fields sent as decimals are cast through double, which truncates. For example,
                // 12.9 becomes 12.
                int wCs = (int)(double)rows[i]["winChips"];
                bool claimed = (bool)rows[i]["claimed"];
                int gameId = (int)rows[i]["gameId"];
                double comm = (double)rows[i]["stokezPoints"];

                string LN = (string)rows[i]["luckyNo"];
                int PSV = (int)rows[i]["bonusSpinVal"];
                // Every row gets the controller's stored draw time, not a value from the row.
                string drawTime = Galnevio.GameController.Instance.nextSpinHis;
                string ticketTime = (string)rows[i]["ticketTime"];
                bool canceled = (bool)rows[i]["cancelled"];
                bool hasBonus = (bool)rows[i]["bonusSpin"];
                int sPoint = (int)(double)rows[i]["startChips"];
                int ePoint = (int)(double)rows[i]["endChips"];
                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();
                List<GroupBets> groupBets = new List<GroupBets>();

                string gId = gameId.ToString();
                // Same middle split as UpdateRoomID, but with no short-id case. A one-digit id
                // such as 7 splits at 0 and gives "RT7".
                int idx = gId.Length / 2;
                string firstPart = gId.Substring(0, idx);
                string lastPart = gId.Substring(idx, gId.Length - idx);
                gId = firstPart + "RT" + lastPart;

                for (int j = 0; j < rows[i]["bets"].Count; j++)
                {
                    string sNo = (string)rows[i]["bets"][j]["seatNo"];
                    int chips = (int)rows[i]["bets"][j]["chips"];
                    Debug.Log(rows[i]["bets"][j]);
                    double prize = (double)rows[i]["bets"][j]["prize"];
                    Bets bet = new Bets(sNo, chips, prize);
                    // Bets are split by label length. Labels of any other length are left out of
                    // all three lists.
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
                // All labels in one list have the same length, so string order matches numeric
                // order.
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

                for (int k = 0; k < rows[i]["groupBets"].Count; k++)
                {
                    string group = (string)rows[i]["groupBets"][k]["group"];
                    string sNo = (string)rows[i]["groupBets"][k]["seatNo"];
                    int chips = (int)rows[i]["groupBets"][k]["chips"];
                    double prize = (double)rows[i]["groupBets"][k]["prize"];
                    GroupBets groupBet = new GroupBets(group, sNo, chips, prize);
                    groupBets.Add(groupBet);
                }
                GameHistory gameHistory = new GameHistory(gId, pCs, wCs, claimed, tId, singleBets, doubleBets, tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets, hasBonus);
                Galnevio.GameController.Instance.gameHistory.Add(gameHistory);
              
            }
           
    
            // Prints only when printing is on. BETSAVED prints the history entry whose id matches
            // the controller's ticketID, and any other type prints nothing here.
            if (UIManager.Instance.printTicket)
            {
                switch (printType)
                {
                    case PrintType.AUTO_CLAIM:
                        PrintTickets(printType);
                        break;
                    
                    case PrintType.BETSAVED:
                        foreach (var gh in Galnevio.GameController.Instance.gameHistory)
                        {
                            if (gh.ticketId.ToString() == Galnevio.GameController.Instance.ticketID)
                            {
                                UIManager.Instance.printJob.CreateData(gh, printType);
                            }
                        }
                        break;

                    case PrintType.ALL_CLAIM:
                        PrintAllTickets(printType);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Called for AUTO_CLAIM once a history load finishes.
        /// </summary>
        void PrintTickets(PrintType printType)
        {
            int index = 0;
            foreach (var gh in Galnevio.GameController.Instance.gameHistory)
            {
                // Only tickets of the current spin are printed, and index numbers them in order.
                if (gh.gameId == Galnevio.GameController.Instance.spinID)
                {
                    UIManager.Instance.printJob.CreateData(gh, printType, index);
                    index++;
                }

            }
        }

        /// <summary>
        /// Walks allClaimTickets in order and prints each matching history entry with its list
        /// position j as the index. A ticket missing from the history leaves a gap in the
        /// numbering.
        /// </summary>
        void PrintAllTickets(PrintType printType)
        {
            for (int j = 0; j < Galnevio.GameController.Instance.allClaimTickets.Count; j++)
            {
                foreach (var gh in Galnevio.GameController.Instance.gameHistory)
                {
                    if (gh.ticketId == Galnevio.GameController.Instance.allClaimTickets[j])
                    {
                        UIManager.Instance.printJob.CreateData(gh, printType, j);
                    }
                }
            }
        }


        #endregion
    }
}
