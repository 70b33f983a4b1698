/*
 * Runs the client side of a 52-card betting game in Unity. It builds one bet button per card,
 * keeps the player's stakes per seat key in dictionaries, and moves chips between the shared
 * balance and the in-play total as bets are placed, cleared, doubled, repeated or spread at
 * random. Server callbacks drive each round: UpdateInitResponse and UpdateResetResponse start the
 * StartCountdown coroutine, UpdateStopBettingResponse sends the stakes, and UpdateLuckyResponse
 * waits for the timer to reach zero, spins the two wheels to the drawn card, highlights the won
 * seat and shows the win dialog. The bet helpers share seatBetDict, groupBetDict, previousBet,
 * previousGroupBet, inPlay, the balance held by GameController, and playstatus, which the bet,
 * clear, double, repeat and random senders check before acting. Ticket responses update the
 * balance and, when printing is on, pass matching history records to the print job, reloading
 * today's history over HTTP where needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using System.Globalization;
using LitJson;
using GameUtils;
using Galnevio;

namespace FC1
{
    /// <summary>
    /// Seat keys throughout the class are a suit digit from 0 to 3 followed by an unpadded card
    /// index from 0 to 12, so the king of suit 2 is "212" and the ace of suit 0 is "00".
    /// </summary>
    public class Game52C : MonoBehaviour, GameCentre
    {
        #region MEMBER_VARIABLES

        /// <summary>
        /// It is static, so every instance shares it. clrAction resets each listed seat button and
        /// totals the stakes that seatBetDict holds for their seat keys.
        /// </summary>
        public static List<Button52C> clearbtn52c = new List<Button52C>();
		/// <summary>
		/// Indexed by the card index parsed from a result key, from 0 to 12, so index 10 shows "J".
		/// It matches the labels that cardName gives the bet buttons.
		/// </summary>
		public string[] CardValueI = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        
        public GameObject betSlotInfoLayer;
        public Button clearBtn;
        public Button rebetBtn;
        public Button infoBtn;
        public Button doubleUpBtn;
        public Sprite BtnEnabled;
        public Wheel52C wheel;
        public HighLightFC highlight;
        private Animator infoAnimator;
        public Text txtInPlay, winTxt, winNameTxt, txtTimer, txtMsg, txtRoomID;
        public Image ButtonBlocker;
        public Image ButtonBlocker2;
        public Transform Result;
        public Transform[] gamePlayHis;

        /// <summary>
        /// Indexed by the suit digit, which is the first character of a seat key, so it needs at
        /// least four sprites. InitBettingPanel uses entries 0 to 3.
        /// </summary>
        public Sprite[] CardSuiteI;
        public Sprite normalSprite, betSprite, winSprite;
        public Sprite normalPlayWinBG, wonPlayWinBG;
        public Image playWinWI;
        public Text Balance;
        public InstructionPanelFC instructionPanel;
        
        /// <summary>
        /// Moved onto the selected chip's local position; Init places it on selectedChip[0].
        /// </summary>
        public Transform chipHighlight;
        /// <summary>
        /// Entry 0 is the default stake: Init and Reset both copy its chips into curChip.
        /// </summary>
        public BetChipFC[] selectedChip;
        
        //Random section button UI
        public Button[] secLeftRandom;
        /// <summary>
        /// Seat counts for the random-bet buttons. initRandomBetUI binds button i to entry i, so
        /// secLeftRandom must not hold more than four buttons or the binding loop throws.
        /// </summary>
        private int[] sec2RandBetChips = { 5, 10, 15, 20 };
        public Sprite randSpritesDisabled;
        /// <summary>
        /// Set true in Start and cleared by the first UpdateResetResponse.
        /// </summary>
        public bool FirstGame;
        public GameObject chipVPrefab;
		public Transform rowButtonPanel;
		public Transform columnButtonPanel;
		public Transform betButtonContainer;
		public GameObject winDialogPrefab;
		/// <summary>
		/// Created from winDialogPrefab in Init. ShowWinDialog uses it when there is no power-spin
		/// multiplier above 1.
		/// </summary>
		public GameObject winDialog { get; set; }
		public GameObject windialog2X;
		/// <summary>
		/// Guards gameTime in UpdateGameTimer.
		/// </summary>
		private readonly object lock_ = new object();
		
		/// <summary>
		/// The wheel objects and their scripts are looked up in Init from the wheel's outerWheel
		/// and midWheel children. The outer wheel turns to the card index and the mid wheel to the
		/// suit digit.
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
		public GameObject buttonPrefab;
		public Text currentDateT;
		public InputField ticketIDF;
		public Button claimBtn;
		public Toggle autoClaimToggle;
		public Toggle printT;

		public Text drawTimeText;
        /// <summary>
        /// True while the round accepts bets; the bet, clear, double, repeat and random senders do
        /// nothing while it is false. UpdateInitResponse, UpdateResetResponse, StartCountdown and
        /// DisableUI set it.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Keyed by position in the server's history list. The key is also the gamePlayHis slot
        /// that the entry fills, and UpdateInitResponse turns the wheels to the result in entry 0.
        /// </summary>
        private Dictionary<int, SpinHistory> spinHistoryDict = new Dictionary<int, SpinHistory>();
        private bool gameStarted;
        public Text gameVersion;
        private string rules;
        /// <summary>
        /// Per-bet caps chosen by seat key length (1, 2 or 3 characters), checked only when random
        /// bets are applied in SendRandomBetRequest.
        /// </summary>
        public int singleBetLimit, doubleBetLimit, tripleBetLimit;
        /// <summary>
        /// Held so that UpdateResetResponse can stop the running countdown before starting a new
        /// one.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Held so that a newer lucky-number response replaces the pending WaitForGameOver.
        /// </summary>
        private IEnumerator waitForGame;

        /// <summary>
        /// Each list holds the seat keys that one random-bet section draws from. Start fills them,
        /// and section 6 holds the same 52 card keys as the bet buttons.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();
        public GameObject balAnimPanel;
        #endregion

        /// <summary>
        /// Reads and writes go straight to GameController.Instance.balance, so assigning here
        /// changes the shared value. The on-screen text changes only through UpdateBalance.
        /// </summary>
        public int balance { get { return GameController.Instance.balance; } set { GameController.Instance.balance = value; } }
        /// <summary>
        /// Seconds left in the betting round. StartCountdown lowers it by one per second, and
        /// WaitForGameOver waits for it to reach 0.
        /// </summary>
        public int gameTime { get; set; }
        /// <summary>
        /// curChip is the number of chips added per click and per randomly chosen seat.
        /// </summary>
        [HideInInspector]
        public int curChip { get; set; }
        /// <summary>
        /// Selects the 100-seat window of section 3, so tab 2 covers "200" to "299".
        /// </summary>
        public int tripleBetTabIndex { get; set; }

        /// <summary>
        /// Maps each seat key to the total chips staked on it this round; SendAllBetRequest sends
        /// these when betting stops.
        /// </summary>
        public Dictionary<string, int> seatBetDict { get; set; }
        public Dictionary<string, int> groupBetDict { get; set; }
        /// <summary>
        /// Stakes from the last round that was sent, replayed by SendRebetRequest.
        /// </summary>
        public Dictionary<string, int> previousBet { get; set; }
        public Dictionary<string, int> previousGroupBet { get; set; }
        /// <summary>
        /// Chips currently staked, which were already taken off balance when placed;
        /// SendClearRequest(false) adds them back.
        /// </summary>
        public int inPlay { get; set; }
        public bool powerSpinMode { get; set; }
        /// <summary>
        /// Win multiplier. Values above 1 select the 2X win dialog and switch power-spin mode on in
        /// UpdateLuckyResponse.
        /// </summary>
        public int powerSpinValue { get; set; }
        public int singleBetWinChips { get; set; }
        public int doubleBetWinChips { get; set; }
        public int totalBetWinChips { get; set; }
        public Toggle autoClaimTog
        {
            get { return autoClaimToggle; }
        }
        
        /// <summary>
        /// Unity's overloaded bool test makes this return null when Result is unassigned or
        /// destroyed.
        /// </summary>
        public Transform GetResult()
        {

            Transform temp = null;
            if (Result)
            {
                temp = Result.transform;
            }
            return temp;
        }
        /// <summary>
        /// An empty ticket field sends nothing. Init adds a second click listener after this one
        /// that empties the field, so the text is read before it is cleared.
        /// </summary>
        public void Claim()
        {
            string tID = ticketIDF.text;
            if (!string.IsNullOrEmpty(tID))
            {
                UIManager.Instance.ClaimTicket(tID);
            }
        }
        public void AutoClaimToggle()
        {
            UIManager.Instance.AutoClaim();
        }
        /// <summary>
        /// UIManager's flag is the source of truth: it is flipped, the toggle is set to match, and
        /// the new state is saved.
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
        /// Fills all six section lists, so random bets can read them, and hides the version label.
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
            instructionPanel.EnablePanel(false);
            UpdateGameVersion();
        }

        void UpdateGameVersion()
        {
            gameVersion.text = "V " + Application.version;
        }

        void Update()
        {
            // Redrawn every frame in day-month-year order, with a 12-hour clock and an AM/PM
            // marker.
            currentDateT.text = DateTime.Now.ToString("dd-MM-yyyy") + " " + DateTime.Now.ToString("hh:mm:ss tt");
        }
        public void ResetHighlight()
        {
            highlight.Reset();
        }
        /// <summary>
        /// Run this after the scene fields are assigned. Listeners on the print toggle and on the
        /// clear, repeat, double and info buttons are added without removing earlier ones, so each
        /// further call adds another handler per click.
        /// </summary>
        public void Init(string rName)
        {
			
			// The stored state is copied onto the toggle before the new listener is attached, so
			// loading it does not call AutoClaimToggle.
			autoClaimToggle.isOn = UIManager.Instance.autoClaim;
			autoClaimToggle.onValueChanged.RemoveAllListeners();
			autoClaimToggle.onValueChanged.AddListener((delegate 
			{
				AutoClaimToggle();
			}));
			if (UIManager.Instance.printTicket)
			{
				printT.isOn = true;
			}
			else
			{
				printT.isOn = false;
			}
			printT.onValueChanged.AddListener((delegate 
			{
				PrintToggle();
			}));
			claimBtn.onClick.RemoveAllListeners();
			// Listeners run in the order they were added, so Claim reads ticketIDF before the next
			// listener empties it.
			claimBtn.onClick.AddListener(delegate
			{
				Claim();
			});
            claimBtn.onClick.AddListener(delegate {
                ticketIDF.text = string.Empty;
            });
            // All four stake dictionaries are created here, so no bet method may run before Init.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict = new Dictionary<string, int>();
			previousBet = new Dictionary<string, int>();
            previousGroupBet = new Dictionary<string, int>();
			DisableStartAnimPanel();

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
            playWinWI.sprite = normalPlayWinBG;
            // Clear, double and repeat start disabled until there are stakes to act on.
            EnablePlayButton(ButtonType.CLEAR, false);
            EnablePlayButton(ButtonType.DOUBLE, false);
            EnablePlayButton(ButtonType.REPEAT, false);
            ResetHighlight();
            highlight.EnablePanel(false);
            infoAnimator = infoBtn.GetComponent<Animator>();
			selectedChip[0].selected = true;
			chipHighlight.transform.localPosition = selectedChip[0].transform.localPosition;
			curChip = selectedChip[0].chips;
			// All the random buttons draw from section 6, the 52 card keys.
			initRandomBetUI(secLeftRandom, sec2RandBetChips, 6);
			spinWheelCtrl0 = wheel.transform.Find("outerWheel").gameObject;
			spinScriptCS0 = (SpinWheelnew)spinWheelCtrl0.GetComponent(typeof(SpinWheelnew));
			spinWheelCtrl1 = wheel.transform.Find("midWheel").gameObject;
			spinScriptCS1 = (SpinWheelnew)spinWheelCtrl1.GetComponent(typeof(SpinWheelnew));
			InitBettingPanel();
			// SetParent keeps world scale by default, so the local scale is reset to 1 after
			// parenting.
			winDialog = Instantiate(winDialogPrefab);
			winDialog.GetComponent<WinDialogFC>().EnableDialog(false);
            winDialog.transform.SetParent(betSlotInfoLayer.transform);
            winDialog.transform.localScale = new Vector3(1, 1, 1);
            windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
		}
		/// <summary>
		/// Creates 52 buttons, 13 per suit. Each is named with its seat key so that GameObject.Find
		/// can reach it later from UpdateChipsOnSeat, OnUndo and HighlightWonNumber. The four loops
		/// differ only in the suit digit: the third loop at j = 11 names a button "211", with suit
		/// sprite 2 and the label "Q".
		/// </summary>
		private void InitBettingPanel()
		{
			for (int j = 0; j < 13; j++)
			{
				string seatno = "0" + j;
				var slot = Instantiate(buttonPrefab, betButtonContainer);
				slot.name = seatno;
				slot.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[0];
				slot.GetComponent<Button52C>().valueTxt.text = cardName(j);
				slot.GetComponent<Button52C>().valueChipG.SetActive(false);
			}
			for (int j = 0; j < 13; j++)
			{
				string seatno = "1" + j;
				var slot = Instantiate(buttonPrefab, betButtonContainer);
				slot.name = seatno;
				slot.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[1];
				slot.GetComponent<Button52C>().valueTxt.text = cardName(j);
				slot.GetComponent<Button52C>().valueChipG.SetActive(false);
			}
			for (int j = 0; j < 13; j++)
			{
				string seatno = "2" + j;
				var slot = Instantiate(buttonPrefab, betButtonContainer);
				slot.name = seatno;
				slot.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[2];
				slot.GetComponent<Button52C>().valueTxt.text = cardName(j);
				slot.GetComponent<Button52C>().valueChipG.SetActive(false);
			}
			for (int j = 0; j < 13; j++)
			{
				string seatno = "3" + j;
				var slot = Instantiate(buttonPrefab, betButtonContainer);
				slot.name = seatno;
				slot.GetComponent<Button52C>().suiteImg.sprite = CardSuiteI[3];
				slot.GetComponent<Button52C>().valueTxt.text = cardName(j);
				slot.GetComponent<Button52C>().valueChipG.SetActive(false);
			}
			
		}
		/// <summary>
		/// Maps a card index to its label. Index 0 is "A", 10 to 12 are "J", "Q" and "K", and 1 to
		/// 9 show i + 1, so index 9 gives "10".
		/// </summary>
		private string cardName(int i)
		{
			string v = string.Empty;
			switch (i)
			{
				case 0:
					v = "A";
					break;
				case 10:
					v = "J";
					break;
				case 11:
					v = "Q";
					break;
				case 12:
					v = "K";
					break;
				default:
					v = (i + 1).ToString();
					break;

			}
			return v;
		}
        /// <summary>
        /// Shows the drawn card from a 2- or 3-character key: the first digit picks the suit sprite
        /// and the rest picks the card label. "312" gives suit 3 and CardValueI[12], "K"; "05"
        /// gives suit 0 and "6". An empty string hides both parts, and a one-character key throws
        /// in Substring.
        /// </summary>
        public void UpdateResult(string number)
        {
            if (number != string.Empty)
            {
                this.Result.GetChild(0).GetComponent<Text>().enabled = true;
                this.Result.GetChild(1).GetComponent<Image>().enabled = true;
                int value = int.Parse(number.Substring(1, 1));
                int suite = int.Parse(number.Substring(0, 1));
				if (number.Length == 3)
				{
					value = int.Parse(number.Substring(1, 2));
				}
                this.Result.GetChild(0).GetComponent<Text>().text = CardValueI[value];
                this.Result.GetChild(1).GetComponent<Image>().sprite = CardSuiteI[suite];
            }
            else
            {
                this.Result.GetChild(0).GetComponent<Text>().enabled = false;
                this.Result.GetChild(1).GetComponent<Image>().enabled = false;
            }
        }
        /// <summary>
        /// randomChip is copied into a fresh local on each pass, so every listener keeps its own
        /// count rather than the last one.
        /// </summary>
        private void initRandomBetUI(Button[] randButtons, int[] secRandBetChips,int section)
        {
            for (int i = 0; i < randButtons.Length; i++)
            {
                int randomChip = secRandBetChips[i];
                randButtons[i].onClick.AddListener(() =>
                {
                    RandBet(section, randomChip);
                });
            }
        }
        public void ClearGroupButtonValue()
        {

        }
        public void UpdateTotalBalanceGroup()
        {

        }
        public void UpdateBalance(int data)
        {
            Balance.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }
        /// <summary>
        /// Plays the click sound, then tries the random bet. FULL shows nothing more; PARTIAL and
        /// NONE show the not-enough-points status and alert. When GenRandomBet catches an error, it
        /// reports it through OnError and returns FULL, because betChips and budget both stay 0, so
        /// no second alert follows.
        /// </summary>
        public void RandBet(int section,int randomChip)
        {
            AudioManager.Instance.PlayMusic(Music.BUTTON);
            RandomBet result = GenRandomBet(section,randomChip, e =>
            {
                OnError(e);
            });
            bool full = false;
            bool partialBet = false;
            switch (result)
            {
                case RandomBet.FULL:
                    full = true;
                    break;
                case RandomBet.PARTIAL:
                    full = true;
                    partialBet = true;
                    break;
                case RandomBet.NONE:
                    full = false;
                    break;
            }

            if (!full || partialBet)
            {
                Debug.Log("show warning");
                UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                UIManager.Instance.alertDialog.SetActive(true);
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR");
            }
        }

        /// <summary>
        /// MaxLimitReachedException shows the limit message. Any other exception, including
        /// NotEnoughCoinsException, is shown as not enough points.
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
        /// Puts the disabled sprite on every random-bet button.
        /// </summary>
        public void OnClearLeftRandom()
        {
            int count = 0;
            foreach (var btn in secLeftRandom)
            {
                btn.GetComponent<Image>().sprite = randSpritesDisabled;
                count++;
            }
        }

        /// <summary>
        /// Finds by name, so it returns null when no active object carries that seat key.
        /// </summary>
        public GameObject GetSeatBySeatNo(string seatNo)
        {
            return GameObject.Find(seatNo);
        }
		/// <summary>
		/// Plays the win animation on the button named by the whole result key, because the two
		/// substrings rejoin into the same string, and stores totalWin for the dialog. A key with
		/// no matching button throws. Only a positive total updates the balance text, plays the
		/// balance animation and win sound, and schedules the dialog 4 seconds later. The
		/// close-game and info buttons are re-enabled either way.
		/// </summary>
		public void HighlightWonNumber(string number, int totalWin,int singleWin, int doubleWin, int tripleWin)
        {
            singleBetWinChips = 0;
            totalBetWinChips = 0;
            string btn1,btn2;
            btn1 = number.Substring(0, 1);
            btn2 = number.Substring(1);
            GameObject seatObj = GameObject.Find(btn1+btn2);
            seatObj.GetComponent<Animator>().Play("winButton");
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
                
             if (ButtonBlocker2)
            {
                ButtonBlocker2.gameObject.SetActive(false);
            }
            UIManager.Instance.header.EnableCloseGameBtn(true);
            EnablePlayButton(ButtonType.INFO, true);
        }

        /// <summary>
        /// Invoke works by method name, so renaming DisableStartAnimPanel stops the panel from
        /// hiding after 1.25 seconds.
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
        /// True switches to the won background and shows the win amount. False restores the normal
        /// background but leaves the amount's visibility to EnableWinLabel.
        /// </summary>
        public void SwitchSpritePlayWin(bool b)
        {
            if (b)
            {
                playWinWI.sprite = wonPlayWinBG;
                playWinWI.color = Color.white;
                winTxt.color = Color.white;
                winTxt.gameObject.SetActive(true);
                winNameTxt.color = Color.white;
            }                
            else
            {
                playWinWI.color = Color.white;
                winTxt.color = Color.white;
                winNameTxt.color = Color.white;
                playWinWI.sprite = normalPlayWinBG;
            }
        }
        /// <summary>
        /// Waits 4 seconds after the seat highlight before showing the dialog.
        /// </summary>
        private IEnumerator winHighLight(int totalWin, string number)
        {

            yield return new WaitForSeconds(4f);

			ShowWinDialog();

        }
        /// <summary>
        /// A multiplier above 1 uses the 2X dialog; otherwise the standard dialog shows the total,
        /// single and double wins. CloseWinDialog runs 7 seconds later by name and picks the dialog
        /// by the same test, so powerSpinValue must stay unchanged in between for the open dialog
        /// to be the one closed.
        /// </summary>
        public void ShowWinDialog()
        {
            if (powerSpinValue > 1)
            {
                Windialog2X windialog2X = this.windialog2X.GetComponent<Windialog2X>();
                windialog2X.SetWinData(totalBetWinChips.ToString(), powerSpinValue);
                windialog2X.EnableDialog(true);
            }
            else
            {
                WinDialogFC win = winDialog.GetComponent<WinDialogFC>();
                win.SetWinData(totalBetWinChips.ToString(), singleBetWinChips.ToString(), doubleBetWinChips.ToString(),string.Empty);
                win.EnableDialog(true);
            }
            Invoke("CloseWinDialog", 7.0f);
        }
        public void CloseWinDialog()
        {
            if (powerSpinValue > 1)
            {
                this.windialog2X.GetComponent<Windialog2X>().EnableDialog(false);
            }
            else
            {
                winDialog.GetComponent<WinDialogFC>().EnableDialog(false);
            }
        }
        /// <summary>
        /// Enabling swaps in the enabled sprite. Disabling only turns off interaction and keeps
        /// whatever sprite the button has, and the info button never changes sprite.
        /// </summary>
        public void EnablePlayButton(ButtonType buttonType, bool enable)
        {
            switch (buttonType)
            {
                case ButtonType.CLEAR:
                    if (enable)
                        clearBtn.GetComponent<Image>().sprite = BtnEnabled;
                    clearBtn.interactable = enable;
                    break;
                case ButtonType.DOUBLE:
                    if (enable)
                        doubleUpBtn.GetComponent<Image>().sprite = BtnEnabled;
                    doubleUpBtn.interactable = enable;
                    break;
                case ButtonType.INFO:
                    infoBtn.interactable = enable;
                    break;
                case ButtonType.REPEAT:
                    if (enable)
                        rebetBtn.GetComponent<Image>().sprite = BtnEnabled;
                    rebetBtn.interactable = enable;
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
        /// <summary>
        /// Fills gamePlayHis[index] with a result key, parsed as in UpdateResult. An empty key
        /// leaves the slot as it is, and index must be below gamePlayHis.Length. Bonus 0 or 1 hides
        /// the badge; 2 to 6 show powerValSprite[bonus - 2], so bonus 4 shows entry 2; any other
        /// value shows the badge with its previous sprite.
        /// </summary>
        public void UpdateGamePlayHistory(int index, string data, int bonus)
        {
            Debug.Log(data);
            if(data != string.Empty && !string.IsNullOrEmpty(data))
			{
				int suite = int.Parse(data.Substring(0, 1));
				int value = int.Parse(data.Substring(1, 1));
				if (data.Length == 3)
				{
					value = int.Parse(data.Substring(1, 2));
				}
				if (gamePlayHis.Length > 0)
				{
                    gamePlayHis[index].GetChild(0).GetChild(0).gameObject.GetComponent<Text>().text = CardValueI[value];
                    gamePlayHis[index].GetChild(0).GetChild(1).gameObject.GetComponent<Image>().sprite = CardSuiteI[suite];
                    if ((bonus == 1) || (bonus == 0))
                    {
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(false);

                    }
                    else
                    {
                        gamePlayHis[index].transform.GetChild(1).gameObject.SetActive(true);

                        switch (bonus) {

                            case 2:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.powerValSprite[0];
                                break;
                            case 3:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.powerValSprite[1];
                                break;
                            case 4:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.powerValSprite[2];
                                break;
                            case 5:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.powerValSprite[3];
                                break;
                            case 6:
                                gamePlayHis[index].transform.GetChild(1).GetComponent<Image>().sprite = wheel.powerValSprite[4];
                                break;

                        }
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
            winTxt.text = chips;
        }
        /// <summary>
        /// Returns the whole in-play total to balance and empties the board, but only while betting
        /// is open.
        /// </summary>
        public void ClearBtnPressed()
        {
			SendClearRequest(false);
		}
        public void RepeatBtnPressed()
        {
            SendRebetRequest(e =>
            {
                OnError(e);
            });
        }
        public void InfoBtnPressed()
        {
            infoPanel.OnInfoPressed();
        }
        public void DoubleBtnPressed()
        {
            SendDoubleRequest(e =>
            {
                OnError(e);
            });
        }
        public void CancelTweens()
        {
			wheel.CancelTweens();
        }
		/// <summary>
		/// The wheel's methods take the value before the mode, so these wrappers swap the argument
		/// order.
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
		
        /// <summary>
        /// Every message opens the instruction panel and schedules a hide 3 seconds later, so a
        /// hide scheduled earlier can close a newer message sooner.
        /// </summary>
        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
            ShowInstructionpanel();
        }
        public void ShowInstructionpanel()
        {
            instructionPanel.EnablePanel(true);
            Invoke("hideInstruction", 3);
        }
        void hideInstruction()
        {
            instructionPanel.EnablePanel(false);
        }
        /// <summary>
        /// Inserts "FC" in the middle of the id, with the extra character of an odd length going to
        /// the end: "12345" becomes "12FC345". Ids shorter than two characters get "FC" appended,
        /// so "7" becomes "7FC".
        /// </summary>
        public void UpdateRoomID(string roomid)
        {
			if (roomid.Length >= 2)
			{
				int length = roomid.Length / 2;
				string start = roomid.Substring(0, length);
				string end = roomid.Substring(length, roomid.Length - length);
				roomid = start + "FC" + end;
			}
			else
			{
				roomid = roomid + "FC";
			}
			txtRoomID.text = roomid;
        }
        /// <summary>
        /// Pads to two digits, so 7 shows as "07", and passes the seconds to the timer image. With
        /// hide set to true, nothing changes.
        /// </summary>
        public void UpdateTimer(int sec, bool hide = false)
        {
            if (!hide)
            {
                string sTimer = string.Format("{0:D2}", sec);
                txtTimer.text = sTimer;
                Timer.Instance.updateImageTimer(sec);
            }
        }
        /// <summary>
        /// When betting is open, it shows the place-chips message, plays its sound and lifts both
        /// blockers. When betting is closed, it shows an empty message and blocks the buttons.
        /// ButtonBlocker2 is optional and skipped when unassigned.
        /// </summary>
        public void UpdateMsg(bool flag)
        {
            Debug.Log("UpdateMsg: " + flag);
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : string.Empty);
            
            if (!flag)
            {
                ButtonBlocker.gameObject.SetActive(true);
                if(ButtonBlocker2)
                {
                    ButtonBlocker2.gameObject.SetActive(true);
                }
            }
            else
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
                ButtonBlocker.gameObject.SetActive(false);
                if (ButtonBlocker2)
                {
                    ButtonBlocker2.gameObject.SetActive(false);
                }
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
        /// Loads the round state on joining. The server's remaining time is cut by the whole
        /// seconds between request and response, so 60 seconds with a 2.7-second trip leaves 58.
        /// The first history entry turns the wheels straight to its card. With 5 seconds or less
        /// left, betting closes at once, the same cutoff StartCountdown uses.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit,bool powerSpinMode,int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted,string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
			GameController.Instance.responceTime = DateTime.Now;
			TimeSpan elapsedTime = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
			if (gameTime > 0)
			{
				gameTime -= (int)elapsedTime.TotalSeconds;
				this.gameTime = gameTime;
			}
			Debug.Log(gameTime + " game Timer init");
			
			string lucky = string.Empty;
			int i = 0;
			spinHistoryDict.Clear();
			i = 0;
			foreach (var his in spinHistory)
			{
				spinHistoryDict.Add(i, his);
				if (i == 0)
				{
					lucky = his.luckyNo;
					Debug.Log(lucky + " lucky");
					// Result keys are the suit digit followed by the card index, so "210" turns
					// the mid wheel to 2 and the outer wheel to 10.
					int outer = Convert.ToInt32(lucky.Substring(1, 1));
					int mid = Convert.ToInt32(lucky.Substring(0, 1));
					if (lucky.Length == 3)
					{
						outer = Convert.ToInt32(lucky.Substring(1, 2));;
					}
					Debug.Log(outer + " " + mid);

					spinScriptCS0.temp = outer;
					spinScriptCS1.temp = mid;
					spinScriptCS0.startRotationImmediate(outer.ToString(), 1);
					spinScriptCS1.startRotationImmediate(mid.ToString(), 2);

				}
				i += 1;
			}
			ShowSpinHistory();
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
			UpdateTimer(gameTime);
            UpdatePlayForChips(inplay);
			UpdateMsg(playstatus);
            UpdateDrawTime(nextSpin);
            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            // With power spin off, the multiplier is forced to 1, so ShowWinDialog picks the
            // standard dialog.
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
            // Creates and starts the countdown, which runs only while gameTime is above 0 and
            // gameStarted is true.
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);

        }
        public void UpdateCurrentTimeResponse(int sec)
        {

        }

        public void UpdateRoundTwoResponse(int sec,Dictionary<string,int> seatBet)
        {

        }
        /// <summary>
        /// The multiplier decides the mode here: any value above 1 turns power spin on. A pending
        /// WaitForGameOver is stopped first, so only the newest result plays once the countdown
        /// ends.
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
            UpdateSpinHistory(spinHistory);
            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, winAmount, TWA, hasWin, bal);
            StartCoroutine(waitForGame);
        }

        #region NOT_USED_FUNCTIONS
        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {

        }
        public void UpdateStopResponse()
        {

        }
        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {

        }
        #endregion

        
        /// <summary>
        /// Starts a new round. The old countdown is stopped before anything else, so only one
        /// coroutine lowers gameTime. The new one is started last, after gameStarted and gameTime
        /// are set, because its loop reads them when it first runs and would end at once on 0.
        /// inPlay is zeroed before SendClearRequest, so that clear returns nothing to balance.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
			if(countdownTimerCo != null)
			{
				StopCoroutine(countdownTimerCo);
			}
			countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
			inPlay = 0;
			// The stakes sent last round stay in previousBet (SendAllBetRequest keeps them) until
			// the board holds new ones.
			if (seatBetDict.Count > 0 || groupBetDict.Count > 0)
			{
				previousBet.Clear();
				previousGroupBet.Clear();
			}
			if (FirstGame)
			{
				FirstGame = false;
				
			}
			
			if (seatBetDict.Count > 0)
			{
				EnablePlayButton(ButtonType.REPEAT, true);
				// Add cannot meet a duplicate key, because the block above empties both lists
				// whenever either board dictionary holds stakes.
				foreach (var bet in seatBetDict)
				{
					previousBet.Add(bet.Key, bet.Value);
				}
			}
            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                foreach (var bet in groupBetDict)
                {
                    previousGroupBet.Add(bet.Key, bet.Value);
                }
            }

			// Betting reopens before clrAction and SendClearRequest are called, and
			// SendClearRequest only acts while playstatus is true.
			playstatus = true;
            
			UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
			clrAction();
			UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateDrawTime(rData.nextSpin);
            UpdateTimer(gameTime);
			// Resets GameController.lagProcessed for the new round.
			GameController.Instance.lagProcessed = false;
			seatBetDict.Clear();
			CloseWinDialog();
			UpdatePlayForChips(inPlay);
			SendClearRequest(false);

			StopCoroutine(countdownTimerCo);
			StartCoroutine(countdownTimerCo);

        }
		
        /// <summary>
        /// A ticket id of "0" means the server did not save the bet. Otherwise the id is shown and,
        /// with printing on, the ticket is printed. The repeat button is re-enabled whenever
        /// previous stakes exist.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
			if (previousBet.Count > 0 || previousGroupBet.Count>0)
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
        /// Ids "0" and "1" mean the claim failed, and the balance is left alone. On success, each
        /// gameHistory record with this id is printed, so the history must already be loaded. The
        /// info panel's history view is refreshed if it is open.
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
					foreach (var his in GameController.Instance.gameHistory)
					{
						if (his.ticketId.ToString() == ticketID)
						{
                            UIManager.Instance.printJob.CreateData(his, PrintType.CLAIM, 0);
						}
					}
				}
			}
			if (infoPanel.gameObject.activeSelf)
			{
				infoPanel.OnHistoryPressed();
			}
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {

        }

        /// <summary>
        /// Makes the auto-claim checkbox usable again once the server replies.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC)
        {
			Debug.Log("res AutoClaim: " + UIManager.Instance.autoClaim);
			UIManager.Instance.autoClaimCheckBox.interactable = true;
            Debug.Log(autoC + " auto claim");
        }

        /// <summary>
        /// Prints through LoadHistory, which refetches today's tickets and then prints every id in
        /// allClaimTickets.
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
        /// The balance is taken from the response whether or not the cancel succeeded; id "0" means
        /// it failed. The matching multi-bet entry is then removed, or the last one if several
        /// match. With no match, Remove(null) changes nothing.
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
					foreach (var his in GameController.Instance.gameHistory)
					{
						if (his.ticketId.ToString() == tid)
						{
                            UIManager.Instance.printJob.CreateData(his, PrintType.CANCEL, 0);
						}
					}
				}

			}
			Debug.Log(balance);
			Debug.Log(tid + " delete ticket");
            MultiBet deletedItem = null;
			foreach (var his in GameController.Instance.multiBetHistory)
			{
				if (his.ticketID == tid)
				{
					deletedItem = his;
				}
			}
			GameController.Instance.multiBetHistory.Remove(deletedItem);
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
        /// Closes betting without a status message, sends the board's stakes and zeroes inPlay,
        /// because those chips were already taken off balance when they were placed.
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
        /// Ticks once a second while gameTime is above 0 and gameStarted is true. When the time
        /// reaches exactly 5, it closes betting, adds inPlay back to balance and empties the board.
        /// A round joined with 5 seconds or less left starts below 5 and never runs that branch.
        /// Reaching 0 clears gameStarted.
        /// </summary>
        public IEnumerator StartCountdown()
        {
			while(gameTime > 0 && gameStarted)
			{
				yield return new WaitForSeconds(1);
				UpdateGameTimer(1);
				UpdateTimer(gameTime);
				
				if(gameTime <= 5)
				{
					playstatus = false;
					if(gameTime == 5)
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
				if(gameTime<=0)
				{
					gameStarted = false;
				}
			}
        }
        /// <summary>
        /// Lowers gameTime under lock_ and clamps it at 0, so 2 seconds left minus 3 gives 0, not
        /// -1.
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
        /// Resets every registered seat button and totals the stakes on them. The repeat button
        /// follows whether previous stakes exist. Clear and double are only disabled here, when no
        /// registered seat holds chips, and are never enabled.
        /// </summary>
        public void clrAction()
        {
           
			int netChips = 0;
			foreach (Button52C seat in clearbtn52c)
			{
				seat.clear();
				if(seatBetDict.ContainsKey(seat.seat))
				{
					netChips += seatBetDict[seat.seat];
				}
			}
			if (previousBet.Count > 0 || previousGroupBet.Count > 0)
			{
                EnablePlayButton(ButtonType.REPEAT, true);
			}
			else
			{
                EnablePlayButton(ButtonType.REPEAT, false);
			}
			if (netChips <= 0)
			{
                EnablePlayButton(ButtonType.CLEAR, false);
                EnablePlayButton(ButtonType.DOUBLE, false);
			}
			EnablePlayButton(ButtonType.INFO, true);
        }
		/// <summary>
		/// Tweens the image colour over 0.3 seconds; a null image is skipped.
		/// </summary>
		public void UpdateTxtColor(Image text, Color32 color)
        {
            if (text != null)
			{
				LeanTween.color(text.GetComponent<RectTransform>(), color, 0.30f);
			}
        }
        /// <summary>
        /// With notification, UpdateMsg(false) shows an empty message and blocks the buttons;
        /// without it, only the blockers go up. Either way, all four play buttons, the close-game
        /// button and the win label are turned off, and the info dialog is closed.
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
            
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
        }
        /// <summary>
        /// Empties both board dictionaries without touching balance or inPlay, so callers must
        /// return or commit the chips first.
        /// </summary>
        public void Clear()
        {
			seatBetDict.Clear();
			groupBetDict.Clear();
			clrAction();
        }

        /// <summary>
        /// Polls each frame until the countdown reaches 0, then starts the spin. The server's
        /// balance is applied only on a win. Without a win, the win text is emptied and every
        /// amount passed on is 0.
        /// </summary>
        private IEnumerator WaitForGameOver(String lucky, int winAmount,TotalWinAmount totalWin, bool hasWin, int balance)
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
                UpdateWonChips(win.ToString());
			}
			else
			{
				winTxt.text = string.Empty;
			}
			ResetHighlight();
			StartWheelRotation(lucky, win, singleW, doubleW, tripleW);

        }

        IEnumerator UpdateWin(int win)
        {
            winTxt.text = string.Empty;
            yield return new WaitForSeconds(11f);
            winTxt.text = win.ToString(); ;
        }
        /// <summary>
        /// Picks chip distinct seats at random from the section and stakes curChip on each, as long
        /// as the running total fits within balance plus the stakes already on that section, since
        /// those are returned when replaced. With balance 15, no section stakes, curChip 10 and
        /// chip 5, only the first seat fits (10), betChips ends at 50 and the result is PARTIAL.
        /// With balance 30 and 20 already staked, all five seats fit a budget of 50 and the result
        /// is FULL.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip,Action<Exception> onError)
        {
            int betChips = 0;
			ISFSArray seatArray = new SFSArray();
            int netChips = 0;
            int budget = 0;
            try
            {
				ValidateRandBet(section, chip);
				List<string> sectionList = null;
				List<string> randSlots = new List<string>();
                int start = 0;
				int end = 0;
				// Each section's list is copied so the removals below leave the original intact,
				// and section 3 takes only the current tab's 100 keys. Any other section leaves
				// sectionList null; the exception lands in the catch and is reported as not enough
				// points.
				if (section == 1)
				{
					start = 0;
					end = section1Slots.Count;
					sectionList = new List<string>(section1Slots);
				}
				else if (section == 2)
				{
					start = 0;
					end = section2Slots.Count;
					sectionList = new List<string>(section2Slots);
				}
				else if (section == 3)
				{
					start = tripleBetTabIndex * 100;
					end = (tripleBetTabIndex + 1) * 100;
					sectionList = new List<string>();
					for(int i = start; i < end; i++)
					{
						sectionList.Add(section3Slots[i].ToString());
					}
				}
                else if (section == 4)
                {
                    start = 0;
                    end = section4Slots.Count;
                    sectionList = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    start = 0;
                    end = section5Slots.Count;
                    sectionList = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    start = 0;
                    end = section6Slots.Count;
                    sectionList = new List<string>(section6Slots);
                }

                List<string> prevBetSeatList = new List<string>();
				foreach (string seat in sectionList)
				{
					if (seatBetDict.ContainsKey(seat))
					{
						netChips += seatBetDict[seat];
						prevBetSeatList.Add(seat);
					}
				}
				for (int i = 0; i < chip; i++)
                {
                    // Random.Range with ints excludes the upper bound, and each pick is removed so
                    // that no seat repeats. chip must not exceed the section's seat count, or an
                    // empty list is indexed and throws.
                    int index = UnityEngine.Random.Range(0, sectionList.Count);
                    string seat = sectionList[index];
                    randSlots.Add(seat);
                    sectionList.Remove(seat);
                }

                foreach (string slot in randSlots)
                {
                    betChips += curChip;
					if (betChips <= balance + netChips)
                    {
                        ISFSObject betObj = new SFSObject();
                        betObj.PutText("seat", slot);
                        betObj.PutInt("bet", curChip);
                        seatArray.AddSFSObject(betObj);
                    }
                }
				budget = balance + netChips;
				// netChips is passed as the amount to refund, because SendRandomBetRequest removes
				// those earlier section stakes.
				SendRandomBetRequest(section,seatArray, tripleBetTabIndex,netChips ,prevBetSeatList,betChips,netChips);
            }
            catch(Exception e)
            {
                onError(e);
            }
			if (betChips <= budget)
            {
                return RandomBet.FULL;
            }
            else if(seatArray.Count>0)
            {
                return RandomBet.PARTIAL;
            }
            return RandomBet.NONE;
        }
        /// <summary>
        /// The seat object must exist under that name, or GetComponent is called on null and
        /// throws.
        /// </summary>
        void OnUndo(string seatNo, int chip)
        {
            Button52C currentSeat = GameObject.Find(seatNo).GetComponent<Button52C>();
            currentSeat.OnUndo(chip);
        }

        /// <summary>
        /// Any chip change hides the last win before the seat's display is updated.
        /// </summary>
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            EnableWinLabel(false);
            SwitchSpritePlayWin(false);
            EnableWinLabel(false);
            Button52C currentSeat = GameObject.Find(seatNo).GetComponent<Button52C>();
            currentSeat.valueUpdates(chip, false);
        }  
		

		/// <summary>
		/// Rebuilds the history by position only. The slots are redrawn by ShowSpinHistory at the
		/// end of Highlight.
		/// </summary>
		private void UpdateSpinHistory(List<SpinHistory> dt)
		{
			spinHistoryDict.Clear();
			ISFSArray arr = new SFSArray();
			int i = 0;
			foreach (SpinHistory his in dt)
			{
				spinHistoryDict.Add(i, his);
				i++;
			}
			
		}
		
        /// <summary>
        /// Each entry fills the gamePlayHis slot with the same index.
        /// </summary>
        public void ShowSpinHistory()
        {
            foreach (KeyValuePair<int, SpinHistory> entry in spinHistoryDict)
            {
                string luckyN = entry.Value.luckyNo;
                int bonus = entry.Value.bonusSpin;
                UpdateGamePlayHistory(entry.Key, luckyN, bonus);
            }
        }
        /// <summary>
        /// Splits the result key as in UpdateResult, so "312" sends the outer wheel to 12 and the
        /// mid wheel to 3. The result display is hidden during the spin. The centre wheel plays the
        /// 2xAnim state when GameController.playerBonus is set, and idle otherwise.
        /// </summary>
        public void StartWheelRotation(string luckyNo, int totalWon,int single, int doubleW, int triple)
        {
			CancelTweens();
			Debug.Log(luckyNo + " : lucky number");
			GameController.Instance.wheelSpinSound.Play();
            UpdateResult(string.Empty);
			string digit = luckyNo.Substring(1, 1);
			int outer = int.Parse(digit);
				if (luckyNo.Length == 3)
				{
					digit = luckyNo.Substring(1, 2);
					outer = int.Parse(digit);
				}
			digit = luckyNo.Substring(0, 1);
			int mid = int.Parse(digit);
				spinScriptCS0.temp = outer;
				spinScriptCS1.temp = mid;

				spinScriptCS0.startRotation(outer.ToString(), 1);
				spinScriptCS1.startRotation(mid.ToString(), 2);
			if (GameController.Instance.playerBonus)
			{
				wheel.StartCenterWheelRotation("2xAnim");
			}
			else
			{
				wheel.StartCenterWheelRotation("idle");
			}
            StartCoroutine(Highlight(luckyNo, string.Empty,  string.Empty, totalWon,single,doubleW,triple));
        }
        /// <summary>
        /// Timeline from the start of the spin: at 5 s the centre wheel stops and the result text
        /// is scheduled for 8 s; at 6 s the power value scales; at 8 s the result is shown, the
        /// spin sound stops and the won seat is highlighted, with its dialog following at 12 s.
        /// Totals of 900 or more also throw coins. mid and inner are passed empty, so the seat key
        /// is outer alone.
        /// </summary>
        IEnumerator Highlight(String outer, String mid,String inner, int totalWon,int single,int doubleW, int triple)
        {
            yield return new WaitForSeconds(5f);
            
            ShowResultTxt(outer + mid, totalWon);
			wheel.StopCenterWheelRotation("idle");
            yield return new WaitForSeconds(1.0f);
			ScalePowerModeOnSpin(powerSpinMode, powerSpinValue);
			if (totalWon > 0)
			{
				SwitchSpritePlayWin(true);
			}
            yield return new WaitForSeconds(2.0f);
            this.Result.gameObject.SetActive(true);
            GameController.Instance.wheelSpinSound.Stop();
			HighlightWonNumber(outer + mid + inner,totalWon,single,doubleW,triple);
			if (totalWon >= 900)
			{
				wheel.ThrowCoins();
			}
			if (totalWon > 0)
			{
				EnableScoreAnim();
			}
            EnableWinLabel(true);
            ShowPowerModeAfterSpin(powerSpinMode, powerSpinValue);
            ShowSpinHistory();
		}
        /// <summary>
        /// Shows the result text 3 seconds after this call, through resJJ.
        /// </summary>
        void ShowResultTxt(string number,int totalWin)
        {
            StartCoroutine(resJJ(number));
        }
		IEnumerator resJJ(String number)
		{
			yield return new WaitForSeconds(3.0f);
			UpdateResult(number);
		}
        IEnumerator Res(string number,int totalWin)
        {
            yield return new WaitForSecondsRealtime(8.0f);
            ClearBtnPressed();
			EnablePlayButton(ButtonType.REPEAT, false);
			GameController.Instance.wheelSpinSound.Stop();
            LeanTween.cancel(Result.gameObject);
            LeanTween.scale(Result.gameObject, new Vector3(0, 0, 0), 0f).setOnComplete(() =>
            {
                Result.gameObject.SetActive(true);
                LeanTween.scale(Result.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.3f);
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
			spinHistoryDict.Clear();
        }
        /// <summary>
        /// Clears the history, the board dictionaries and the chip choice; inPlay and balance are
        /// not changed.
        /// </summary>
        public void ClearGame()
        {
            ClearHistory();
            Clear();
            Reset();
        }
        /// <summary>
        /// Mutes audio and clears gameStarted, so the countdown loop stops at its next condition
        /// check.
        /// </summary>
        public void StopGame()
        {
			AudioManager.Instance.Mute(true);
			gameStarted = false;
        }
        /// <summary>
        /// Restores the default chip, which requires selectedChip to hold at least one entry.
        /// </summary>
        public void Reset()
        {
			if (selectedChip != null)
			{
				curChip = selectedChip[0].chips;
			}
        }
		/// <summary>
		/// Keys "0" to "9".
		/// </summary>
		private void InitSec1BetSlots()
		{
			for (int i = 0; i < 10; i++)
			{
				section1Slots.Add(i.ToString());
			}
		}
		/// <summary>
		/// Keys "00" to "99".
		/// </summary>
		private void InitSec2BetSlots()
		{
			for (int i = 0; i < 100; i++)
			{
				section2Slots.Add(i.ToString("D2"));
			}
		}
		/// <summary>
		/// Keys "000" to "999", so tripleBetTabIndex can range from 0 to 9 before the section-3
		/// window runs past the end of the list.
		/// </summary>
		private void InitSec3BetSlots()
		{
			for (int i = 0; i < 1000; i++)
			{
				section3Slots.Add(i.ToString("D3"));
			}
		}
        /// <summary>
        /// Twelve keys: "00" to "03", "10" to "13" and "20" to "23".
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
        /// Sixteen keys: the three blocks of section 4 plus "30" to "33".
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
        /// The 52 card keys, written like the button names as a suit digit followed by an unpadded
        /// card index, for example "05" and "012".
        /// </summary>
        private void InitSec6BetSlots()
        {
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add( "0"+i);
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add( "1"+i );
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add( "2" + i );
            }
            for (int i = 0; i < 13; i++)
            {
                section6Slots.Add( "3" + i );
            }
        }

        /// <summary>
        /// Returns lastBet from inPlay to balance, then lowers the seat's stake in the dictionary
        /// that Group selects and redraws it. A seat holding 30 with lastBet 10 ends at 20. The
        /// seat must already be in that dictionary when lastBet is positive, or the lookup throws.
        /// With lastBet 0 or less, only the totals change.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            SFSObject obj = new SFSObject();
            obj.PutText("seatno", seat);
            obj.PutInt("lastbet", lastBet);
            obj.PutUtfString("cmd", "clrsb");
            balance = balance + lastBet;
            inPlay = inPlay - lastBet;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            if(lastBet>0)
            {
                if (Group)
                {
                    int chips = groupBetDict[seat];
                    Debug.Log(chips + " netCHip" + seat + ' ' + groupBetDict[seat]);
                    chips = chips - lastBet;
                    groupBetDict[seat] = chips;

                    OnUndo(seat, chips);
                }
                else
                {
                    int chips = seatBetDict[seat];
                    chips = chips - lastBet;
                    seatBetDict[seat] = chips;
                    OnUndo(seat, chips);
                }
            }
        }
        /// <summary>
        /// Each item's bet is taken off its seat in seatBetDict, and the sum is returned to
        /// balance; a null array returns nothing. Seats lowered to 0 stay as keys, so clear and
        /// double remain enabled until the dictionary is emptied.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            SFSObject obj = new SFSObject();
			int netChips = 0;
			obj.PutSFSArray("undobets", betArray);
            obj.PutUtfString("cmd", "clrmb");
            int chips = 0;
			if (betArray != null)
			{
				foreach (SFSObject item in betArray)
				{
					int bet = item.GetInt("bet");
					string seat = item.GetText("seat");
					netChips += bet;
					chips = seatBetDict[seat];
					chips -= bet;
					seatBetDict[seat] = chips;
					OnUndo(seat, chips);
				}
			}
			balance = balance + netChips;
			inPlay = inPlay - netChips;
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
        /// With betClr true, the in-play total is dropped without being returned; with false, it
        /// goes back to balance first. Both paths then empty the board, and nothing happens while
        /// betting is closed.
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
				ClearGroupButtonValue();
				Clear();
            }
        }
        /// <summary>
        /// Doubles stakes in dictionary order while the running total of stakes fits within
        /// balance. With balance 50 and stakes of 20 then 40, the running totals are 20 (kept) and
        /// 60 (skipped). The first seat becomes 40, balance drops to 30, and the not-enough-points
        /// message shows.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();
                    SFSObject obj = new SFSObject();
                    obj.PutUtfString("cmd", "double");
					int netChips = 0;
					List<string> seatList = new List<string>();
					foreach (KeyValuePair<string, int> seatBet in seatBetDict)
					{
						netChips += seatBet.Value;
						if(netChips <= balance)
						{
							seatList.Add(seatBet.Key);
						}
					}
                    foreach (KeyValuePair<string, int> seatBet in groupBetDict)
                    {
                        netChips += seatBet.Value;
                        if (netChips <= balance)
						{
							seatList.Add(seatBet.Key);
						}
					}
                    int prevBet = 0;
					bool limitReached = false;
					// The 10000 cap is checked across all chosen seats before any change, so a
					// breach leaves every stake as it was.
					if (seatList.Exists(seat => (seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : groupBetDict[seat]) * 2 > 10000))
					{
						throw new MaxLimitReachedException();
					}
					foreach (string seat in seatList)
					{
						bool seatLimitReached = false;
                        int curChips = 0;
                        if (seatBetDict.ContainsKey(seat))
                        {
                            curChips = seatBetDict[seat];
                        }
                        else
                        {
                            curChips = groupBetDict[seat];
                        }
                        int doubleChips = curChips * 2;
						if(doubleChips > 10000)
						{
							throw new MaxLimitReachedException();
						}
                        if (seatLimitReached == false)
                        {
					        UpdateChipsOnSeat(seat, doubleChips);
                            // isGroupKey decides which dictionary receives the doubled value,
                            // while the current value is read from seatBetDict first whenever the
                            // key is there.
                            if (isGroupKey(seat))
                            {
                                groupBetDict[seat] = doubleChips;
                            }
                            else
                            {
                                seatBetDict[seat] = doubleChips;
                            }
                            prevBet += curChips;
                        }
						else
						{
							limitReached = seatLimitReached;
						}
					}
					Debug.Log("chipsRequired: " + netChips + ", balance: " + balance);
                    if (netChips > balance)
                    {
                        this.UpdateStatusMsg(Constants.NOT_ENOUGH_POINTS);
                    }
                    if (limitReached)
                    {
                        this.UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    }
                    // Only the added half is moved: prevBet is the sum of the chosen seats' stakes
                    // before doubling.
                    balance -= prevBet;
                    inPlay += prevBet;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                }
                catch(Exception e)
                {
                    onError(e);
                }
            }

        }
		/// <summary>
		/// Only GameJJ1, Game16C and RT1 have group keys, and every other game type returns false.
		/// For RT1, the strings "0" to "37" are seats and anything else is a group, so "00" counts
		/// as a group.
		/// </summary>
		private bool isGroupKey(string key)
		{
			bool isGroup = false;
			switch(UIManager.Instance.gameType)
			{
                case GameType.GameJJ1:
                case GameType.Game16C:
				if ((key == "AK") || (key == "AQ") || (key == "AJ")
					   || (key == "AH") || (key == "AD") || (key == "AC") || (key == "AS"))
				{
					isGroup = true;
				}
				else
				{
					isGroup = false;
				}
				break;
			case GameType.RT1:
				if ((key == "0") || (key == "37") || (key == "1") || (key == "2") || (key == "3") || (key == "4") || (key == "5")
					|| (key == "6") || (key == "7") || (key == "8") || (key == "9") || (key == "10") || (key == "11") || (key == "12")
					|| (key == "13") || (key == "14") || (key == "15") || (key == "16") || (key == "17") || (key == "18") || (key == "19")
					|| (key == "20") || (key == "21") || (key == "22") || (key == "23") || (key == "24") || (key == "25") || (key == "26")
					|| (key == "27") || (key == "28") || (key == "29") || (key == "30") || (key == "31") || (key == "32") || (key == "33")
					|| (key == "34") || (key == "35") || (key == "36"))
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
        /// Validation runs before any change, so a rejected bet leaves balance and the board
        /// untouched. A seat holding 20 with curChip 10 ends at 30, and balance drops by 10.
        /// </summary>
        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    int chip = curChip;
                    ValidateSingleBet(chip, seat);
                    inPlay = inPlay + chip;
                    balance = balance - chip;
                    UpdateBalance(balance);
                    UpdatePlayForChips(inPlay);
                    int prevChipOnSeat = 0;
					if (seatBetDict.ContainsKey(seat))
					{
						prevChipOnSeat = seatBetDict[seat];
					}
                    prevChipOnSeat = prevChipOnSeat + chip;
					seatBetDict[seat] = prevChipOnSeat;
                    UpdateChipsOnSeat(seat, prevChipOnSeat);
                }
                catch(Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                    onError(e);
                }
            }
        }
		/// <summary>
		/// The stake is stored under seat in groupBetDict but drawn on the button named GroupName.
		/// </summary>
		public void SendGroupBetRequest(string seat,string GroupName, Action<Exception> onError)
		{
			AudioManager.Instance.PlayMusic(Music.BUTTON);
			if (playstatus)
			{
				try
				{
					int chip = curChip;
					ValidateSingleBet(curChip, seat, true);
					inPlay = inPlay + chip;
					balance = balance - chip;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);
					int prevChipOnSeat = 0;
					if (groupBetDict.ContainsKey(seat))
					{
						prevChipOnSeat = groupBetDict[seat];
					}
					prevChipOnSeat = prevChipOnSeat + chip;
					groupBetDict[seat] = prevChipOnSeat;
					UpdateChipsOnSeat(GroupName, prevChipOnSeat);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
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
					int betChips = 0;
					ISFSArray seatArray = new SFSArray();
					int chip = curChip;
					ValidateMultiBet(section, row, tab, name);
					balance -= betChips;
					inPlay += betChips;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);
					
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					onError(e);
				}
			}
		}
		
		/// <summary>
		/// previousBet is replaced only when the board holds seat stakes, so an empty board keeps
		/// the last set for repeat. Each seat goes as its own bet entry, holding one seat under
		/// group id "FC_GRP1", and only seatBetDict is sent.
		/// </summary>
		public void SendAllBetRequest()
		{
			ISFSArray betArray = new SFSArray();
            Debug.Log(string.Format("{0} g s {1}",groupBetDict.Count,seatBetDict.Count));
			if (seatBetDict.Count > 0)
			{
				previousBet.Clear();
			}
			foreach (KeyValuePair<string, int> seatBet in seatBetDict)
			{
				previousBet.Add(seatBet.Key, seatBet.Value);
				ISFSObject seatData = new SFSObject();
				ISFSObject betData = new SFSObject();
                ISFSArray seats = new SFSArray();
                betData.PutText("group_id", "FC_GRP1");
                seatData.PutText("seat", seatBet.Key);
                seats.AddSFSObject(seatData);
                betData.PutSFSArray("seats", seats);
				betData.PutInt("bet", seatBet.Value);
				betArray.AddSFSObject(betData);
			}
            ISFSObject obj = new SFSObject();
            obj.PutSFSArray("bets", betArray);
            obj.PutUtfString("cmd", "bet");
			SFSConnect.Instance.SendExtensionRequest("bet", obj);
		}
		/// <summary>
		/// When there are new bets, the section's earlier stakes are removed and shown as 0, and
		/// prevRandBets returns their chips. Each new bet is capped by its key length: card key
		/// "05" uses doubleBetLimit and "012" uses tripleBetLimit, while keys of other lengths are
		/// not capped. Bets over a cap are skipped, and the limit message shows after balance and
		/// inPlay are adjusted for the accepted ones.
		/// </summary>
		public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
		{
            if (playstatus)
			{
				if (betArray.Count > 0)
				{
					foreach (string prevSeatNo in prevBetSeatList)
					{
                        seatBetDict.Remove(prevSeatNo);
						UpdateChipsOnSeat(prevSeatNo, 0);

					}

				}
				//Create the request body
				ISFSObject obj = new SFSObject();
                obj.PutSFSArray("bets", betArray);
				obj.PutInt("section", section);
				obj.PutInt("tab_index", tripleBetTabIndex);
                obj.PutUtfString("cmd", "randomBet");
				balance += prevRandBets;
				inPlay -= prevRandBets;
				int netChips = 0;
				bool limitBreached = false;
				if (betArray != null)
				{
					foreach (SFSObject item in betArray)
					{
                        bool limitError = false;
						int bet = item.GetInt("bet");
						string seat = item.GetText("seat");
						switch (seat.Length)
						{
							case 1:
                            if(bet > singleBetLimit)
                            {
                                limitError = true;
                            }
							break;
							case 2:
                            if(bet > doubleBetLimit)
                            {
                                limitError = true;
                            }
							break;
							case 3:
                            if(bet > tripleBetLimit)
                            {
                                limitError = true;
                            }
							break;
						}
						if (!limitError)
						{
							//Update seat for the random number 
							seatBetDict[seat] = bet;
							UpdateChipsOnSeat(seat, bet);
							netChips += bet;
						}
						else
						{
	                        limitBreached = limitError;
						}
					}
				}
                balance -= netChips;
                inPlay += netChips;
                UpdateBalance(balance);
		        UpdatePlayForChips(inPlay);
				if (limitBreached)
	            {
                    UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
	            }
			}
		}
		/// <summary>
		/// Removes every current stake and returns its chips, then stakes the previous round's set.
		/// With 30 on the board, 50 previous, balance 100 and no group stakes, balance goes to 130
		/// and then 80, while inPlay goes from 30 to 0 and then 50. Repeat is disabled afterwards.
		/// </summary>
		public void SendRebetRequest(Action<Exception> onError)
		{
			if (playstatus)
			{
				try
				{
					ValidateRebet();
					int prevChips = 0;
                    int newChips = 0;
                    List<string> prevSeatsChips = new List<string>();
					List<string> seatNameList = new List<string>();
					ValidateRebet();
					foreach (KeyValuePair<string, int> seatBet in seatBetDict)
					{
						prevChips += seatBet.Value;
						prevSeatsChips.Add(seatBet.Key);
					}
					foreach (string seat in prevSeatsChips)
					{
						seatBetDict[seat] = 0;
						UpdateChipsOnSeat(seat, 0);
					}
                    seatNameList = new List<string>();
                    foreach (KeyValuePair<string, int> seatBet in groupBetDict)
                    {
                        prevChips += seatBet.Value;
                        seatNameList.Add(seatBet.Key);
                    }
                    foreach (string seat in seatNameList)
                    {
                        groupBetDict[seat] = 0;
                        UpdateChipsOnSeat(seat, 0);
                    }
                    balance += prevChips;
					inPlay -= prevChips;

                    seatBetDict.Clear();
					foreach (KeyValuePair<string, int> seatBet in previousBet)
					{
						int seatPoints = seatBet.Value;
						string seatName = seatBet.Key;
						UpdateChipsOnSeat(seatName, seatPoints);
						seatBetDict[seatName] = seatPoints;
						newChips += seatPoints;
					}
					foreach (KeyValuePair<string, int> seatBet in previousGroupBet)
					{
						int seatPoints = seatBet.Value;
						string seatName = seatBet.Key;
						UpdateChipsOnSeat(seatName, seatPoints);
                        groupBetDict[seatName] = seatPoints;
                        newChips += seatPoints;
					}
					balance -= newChips;
					inPlay += newChips;
					UpdateBalance(balance);
					UpdatePlayForChips(inPlay);
					EnablePlayButton(ButtonType.REPEAT, false);
				}
				catch(Exception e)
				{
					onError(e);
				}
            }
        }
		/*Validating  single seat chips */
		public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            // The chip alone must fit within balance, and the seat's total after adding it must
            // not pass 10000, so a seat holding 9995 rejects a chip of 10. With groupB, the group
            // stake under the same key counts too.
            int seatChip = bet;
			if (seatChip > balance)
			{
				throw new NotEnoughCoinsException();
			}
			if (seatBetDict.ContainsKey(seat))
			{
				seatChip += seatBetDict[seat];
			}
			if (groupB && groupBetDict.ContainsKey(seat))
			{
				seatChip += groupBetDict[seat];
			}
			if (seatChip > 10000)
			{
				throw new MaxLimitReachedException();
			}
            
        }
		
		/*Validating odd even seat chips */
		private void ValidateOEBet(int section, bool row, int tab, string name)
		{
			int chipsRequired = curChip * 5;
			if (chipsRequired > balance)
			{
				throw new NotEnoughCoinsException();
			}
			List<string> seatList = new List<string>();
			seatList.Clear();
			for (int i = 0; i < 10; i++)
			{
				
				string seat = null;
				if (name == "E")
				{
					seat = (i).ToString();
					seatList.Add(seat);
				}
				else
				{
					seat = ((i)).ToString();
					seatList.Add(seat);
				}

				int chip = curChip;
				try
				{
					ValidateSingleBet(chip, seat);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					throw e;
				}
			}
		}
		/*Validating Multiple seat chips */
		public void ValidateMultiBet(int section, bool row, int tab, string name)
		{
			// Checks ten seats of one row or column: curChip times 10 must fit within balance, and
			// each seat must pass ValidateSingleBet. In section 2, row "3" means "30" to "39" and
			// column "3" means "03", "13" and so on up to "93". Section 3 adds the tab's hundred,
			// so tab 4, row "3" means "430" to "439".
			int netChips = curChip * 10;
			string seat = null;
			if (netChips > balance)
			{
				throw new NotEnoughCoinsException();
			}
			
			for (int i = 0; i < 10; i++)
			{
				int chip = curChip;
				seat = null;
				if (row)
				{
					if (section == 2)
					{
						seat =  ((i) + Convert.ToInt32(name) * 10).ToString("D2");
					}
					else if (section == 3)
					{
						int tabStart = (tab == 0) ? 0 : (tab) * 100;
						seat =  (tabStart + ((i) + Convert.ToInt32(name) * 10)).ToString("D3");
					}

				}
				else
				{
                    if (section == 2)
					{
						seat =  ((i) * 10 + Convert.ToInt32(name)).ToString("D2");
					}
					else if (section == 3)
					{
						int tabStart = (tab == 0) ? 0 : (tab) * 100;
						seat =  (tabStart + ((i) * 10 + Convert.ToInt32(name))).ToString("D3");
					}
				}
				try
				{
					ValidateSingleBet(chip, seat);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.Log(e.ToString());
					throw e;
				}
			}
		}
		/*Random bet is generated based on the curchip */
		public void ValidateRandBet(int section, int randBetChip)
		{
            // Repeats GenRandomBet's seat selection to decide whether at least one seat is
            // affordable. It throws NotEnoughCoinsException when curChip exceeds balance plus the
            // section's current stakes, or when randBetChip is 0. The picks made here are separate
            // from the ones GenRandomBet makes.
            List<string> sectionList = null;
            List<string> randSlots = new List<string>();
			int start = 0;
			int end = 0;
			if (section == 1)
			{
				start = 0;
				end = section1Slots.Count;
				sectionList = new List<string>(section1Slots);
			}
			else if (section == 2)
			{
				start = 0;
				end = section2Slots.Count;
				sectionList = new List<string>(section2Slots);
			}
			else if (section == 3)
			{
				start = tripleBetTabIndex * 100;
				end = (tripleBetTabIndex + 1) * 100;
				sectionList = new List<string>();
				for(int i = start; i < end; i++)
				{
					sectionList.Add(section3Slots[i].ToString());
				}
			}
            else if (section == 4)
            {
                start = 0;
                end = section4Slots.Count;
                sectionList = new List<string>(section4Slots);
            }
            else if (section == 5)
            {
                start = 0;
                end = section5Slots.Count;
                sectionList = new List<string>(section5Slots);
            }
            else if (section == 6)
            {
                start = 0;
                end = section6Slots.Count;
                sectionList = new List<string>(section6Slots);
            }
			int netChips = 0;
			
			foreach (string seat in sectionList)
			{
				if (seatBetDict.ContainsKey(seat))
				{
					netChips += seatBetDict[seat];
				}
			}
			for (int i = 0; i < randBetChip; i++)
			{
				int index = UnityEngine.Random.Range(0, sectionList.Count);
				//Get a Slot value String e.g 56
                string seat = sectionList[index];
                randSlots.Add(seat);
				sectionList.Remove(seat);
			}
			
			int betChips = 0;
			int possibleBets = 0;
			ISFSArray seatArray = new SFSArray();
			
			foreach (string slot in randSlots)
			{
				betChips += curChip;
				if (betChips <= balance + netChips)
				{
					possibleBets += 1;
				}
			}
			 
			if (possibleBets <= 0)
			{
				throw new NotEnoughCoinsException();
			}
		}
		/// <summary>
		/// Throws when there are no stakes, or when the first stake enumerated already exceeds
		/// balance, because the running total only grows after that.
		/// </summary>
		public void ValidateDoubleBet()
		{
			int netChips = 0;
			List<string> seatList = new List<string>();
			foreach (KeyValuePair<string, int> seatBet in seatBetDict)
			{
				netChips += seatBet.Value;
				if(netChips <= balance)
				{
					seatList.Add(seatBet.Key);
				}
			}
            foreach (KeyValuePair<string, int> seatBet in groupBetDict)
            {
                netChips += seatBet.Value;
                if (netChips <= balance)
				{
					seatList.Add(seatBet.Key);
				}
			}
			
			if (seatList.Count <= 0)
			{
				throw new NotEnoughCoinsException();
			}
		}
		/// <summary>
		/// The previous total must fit within balance plus the current total, because repeat
		/// returns the current stakes first.
		/// </summary>
		public void ValidateRebet()
		{
			int currentTotal = 0;
			int prevTotal = 0;
			foreach (KeyValuePair<string, int> seatBet in seatBetDict)
			{
				currentTotal += seatBet.Value;
			}
			foreach (KeyValuePair<string, int> seatBet in previousBet)
			{
				prevTotal += seatBet.Value;
			}
			foreach (KeyValuePair<string, int> seatBet in groupBetDict)
			{
				currentTotal += seatBet.Value;
			}
			foreach (KeyValuePair<string, int> seatBet in previousGroupBet)
			{
				prevTotal += seatBet.Value;
			}
            
            if(prevTotal > balance + currentTotal)
			{
                throw new NotEnoughCoinsException();
			}
		}
		/// <summary>
		/// Requests today's tickets. The from and to values are both today's date at midnight,
		/// counted in milliseconds since the Unix epoch without time-zone conversion, and the
		/// request time is sent in UTC. LoadData then rebuilds the history and prints according to
		/// printType.
		/// </summary>
		public void LoadHistory(PrintType printType)
		{
			System.DateTime epochStart = new System.DateTime(1970, 1, 1);
			System.DateTime today = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
			System.TimeSpan span = today.Subtract(epochStart);
			String unixTime = span.TotalMilliseconds.ToString("####");
			string time = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			string url = "http://" + Galnevio.SFSConnect.Host("203.0.113.10") + ":9097/ticketsvc/printerGameResultREST/printerGameResultREST/index?username=" + GameController.Instance.userName + "&game=FC1&gametype=2&fromDate=" + unixTime + "&toDate=" + unixTime + "&time=" + time;
			Debug.Log(url);
			StartCoroutine(LoadData(url, printType));
		}
		/// <summary>
		/// Returns the response text once the request has finished; LoadData only calls it after
		/// that.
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
		/// Waits a frame at a time for the request, then replaces GameController's history with the
		/// parsed tickets. Each game id gets "FC" inserted in its middle. Bets are split by seat
		/// key length into 1-, 2- and 3-character lists, each sorted by key, and every record takes
		/// the same draw time from GameController.nextSpinHis.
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
			JsonData tickets = response["data"];
			GameController.Instance.gameHistory.Clear();
			for (int i = 0; i < tickets.Count; i++)
			{
				
				int tId = (int)tickets[i]["ticketId"];
				int pCs = (int)tickets[i]["playedChips"];
				int wCs = (int)(double)tickets[i]["winChips"];
				bool claimed = (bool)tickets[i]["claimed"];
				int gameId = (int)tickets[i]["gameId"];
				double comm = (double)tickets[i]["stokezPoints"];
				string luckyNo = (string)tickets[i]["luckyNo"];
				int powerSpinVal = (int)tickets[i]["bonusSpinVal"];
				string drawTime =  GameController.Instance.nextSpinHis;
				string ticketTime = (string)tickets[i]["ticketTime"];
				bool canceled =(bool)tickets[i]["cancelled"];
				bool hasBonus =(bool)tickets[i]["bonusSpin"];
				int sPoint =(int)(double)tickets[i]["startChips"];
				int ePoint =(int)(double)tickets[i]["endChips"];
				List<Bets> slots = new List<Bets>();
                List<Bets> row_column_slots = new List<Bets>();
                List<Bets> rt_slots = new List<Bets>();
                List<GroupBets> group = new List<GroupBets>();
				string gameID = gameId.ToString();
				int length = gameID.Length / 2;
				string start = gameID.Substring(0, length);
				string end = gameID.Substring(length, gameID.Length - length);
				gameID = start + "FC" + end;
				for (int j = 0; j < tickets[i]["bets"].Count; j++)
				{
					string seatNo = (string)tickets[i]["bets"][j]["seatNo"];
					int bet = (int)tickets[i]["bets"][j]["chips"];
					Debug.Log(tickets[i]["bets"][j]);
					double prize = (double)tickets[i]["bets"][j]["prize"];
					Bets bet1 = new Bets(seatNo, bet, prize);
					if (seatNo.Length == 1)
					{
						slots.Add(bet1);
					}
                    else if (seatNo.Length == 2)
                    {
                        row_column_slots.Add(bet1);
                    }
                    else if (seatNo.Length == 3)
                    {
                        rt_slots.Add(bet1);
                    }
				}
				
				slots.Sort(delegate (Bets x, Bets y)
				{
					return x.seatNo.CompareTo(y.seatNo);
				});
                row_column_slots.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                rt_slots.Sort(delegate (Bets x, Bets y)
                {
                    return x.seatNo.CompareTo(y.seatNo);
                });
                for (int j = 0; j < tickets[i]["groupBets"].Count; j++)
                {
                    string groupName = (string)tickets[i]["groupBets"][j]["group"];
                    string seatNo = (string)tickets[i]["groupBets"][j]["seatNo"];
                    int bet = (int)tickets[i]["groupBets"][j]["chips"];
                    double prize = (double)tickets[i]["groupBets"][j]["prize"];
                    GroupBets groupBet = new GroupBets(groupName, seatNo, bet, prize);
                    group.Add(groupBet);
                }
				
				GameHistory gameHis = new GameHistory(gameID, pCs, wCs, claimed, tId, slots, row_column_slots, rt_slots, luckyNo, powerSpinVal, drawTime, ticketTime, canceled,comm,group, hasBonus);
				GameController.Instance.gameHistory.Add(gameHis);
			}
			// Printing runs only when it is enabled. BETSAVED prints the ticket matching
			// GameController.ticketID, AUTO_CLAIM prints the tickets of the current spin, and
			// ALL_CLAIM prints those in allClaimTickets; any other print type prints nothing.
			if (UIManager.Instance.printTicket)
			{
				switch (printType)
				{
					case PrintType.BETSAVED:
					{
						foreach (var his in GameController.Instance.gameHistory)
						{
							if (his.ticketId.ToString() == GameController.Instance.ticketID)
							{
                                UIManager.Instance.printJob.CreateData(his, printType, 0);
							}
						}
					}
					break;
					case PrintType.AUTO_CLAIM:
					{
						PrintTickets(printType);
					}
					break;
					case PrintType.ALL_CLAIM:
					{
						PrintAllTickets(printType);
					}
					break;
				}
			}
		}


		private void PrintTickets(PrintType printType) // algo to calculate which tickets are for current game
		{
			// Matches history records against GameController.spinID and numbers the matches from 0
			// for the print job.
			int index = 0;
			foreach (var his in GameController.Instance.gameHistory)
			{
				if (his.gameId == GameController.Instance.spinID)
				{
                    UIManager.Instance.printJob.CreateData(his,printType, index);
					index++;
				}
			}
		}
		private void PrintAllTickets(PrintType printType)
		{
			// Follows the order of allClaimTickets, and the index is the position in that list, so
			// an id without a history record leaves a gap in the numbering.
			for (int i = 0; i < GameController.Instance.allClaimTickets.Count; i++)
			{
				foreach (var his in GameController.Instance.gameHistory)
				{
					if (his.ticketId == GameController.Instance.allClaimTickets[i])
					{
                        UIManager.Instance.printJob.CreateData(his,printType, i);
					}
				}
			}
		}
		
    }
}
