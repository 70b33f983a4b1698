/*
 * Runs one Andar Bahar table screen from the server's answers and the bets laid through UIManager.
 * Each Update...Response method stores the new state (the shared balance, the local in-play total,
 * the seat stakes, the round time) and refreshes the matching texts. A round starts in
 * UpdateInitResponse or UpdateResetResponse, which start StartCountdown. UpdateLuckyResponse
 * starts WaitForGameOver, which holds the result until that countdown has reached zero. Bets add
 * to seatBetDict or groupBetDict and move points from balance to inPlay through TakeStake;
 * UpdateStopBettingResponse sends the seat stakes to the server.
 */
using Galnevio;
using GameUtils;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ABC1
{
    /// <summary>
    /// The Andar Bahar game screen; AB1.GameAB, TFC1.GameTFC and HR1.GameTez derive from it.
    /// The plainest game screen: balance, in play, countdown, draw time, room id, draw result,
    /// win, status message and result history follow the server's responses, and the ticket
    /// jobs (claim, auto-claim, claim all, cancel, print) work as in the other games. There are
    /// no seat or chip components, so bets reach it only through the shared UIManager calls.
    /// </summary>
    public class GameAB : MonoBehaviour, GameCentre
    {
        public Text txtInPlay, txtTimer, txtMsg, txtRoomID;
        public Text balanceTxt;
        public Text drawTimeText;
        public Text Result;
        public Text winTxt;
        public Text[] gamePlayHis;
        public Image ButtonBlocker;
        public Button infoBtn;
        public InfoPanel infoPanel;
        public InputField ticketIDF;
        public Button claimBtn;
        public Toggle autoClaimToggle;
        public Toggle printT;

        /// <summary>
        /// Seconds left in the round. StartCountdown lowers it and WaitForGameOver waits on it, so
        /// every response that sets it moves both coroutines.
        /// </summary>
        public int gameTime { get; set; }
        public bool powerSpinMode { get; set; }
        public int powerSpinValue { get; set; }
        public Dictionary<string, int> seatBetDict { get; set; }
        public Toggle autoClaimTog { get { return autoClaimToggle; } }

        /// <summary>
        /// Reads and writes GameController's balance, so a change here shows wherever that shared
        /// value is read.
        /// </summary>
        private int balance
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
        /// Points staked this round and not yet settled; TakeStake raises it as balance falls, and
        /// the reset and error responses set it back to 0.
        /// </summary>
        private int inPlay;
        /// <summary>
        /// Group stakes per seat key. They are checked against the same per-length limits as seat
        /// stakes, but are kept apart from seatBetDict.
        /// </summary>
        private Dictionary<string, int> groupBetDict = new Dictionary<string, int>();
        /// <summary>
        /// Copy of the last round's seat stakes, taken in UpdateResetResponse.
        /// </summary>
        private Dictionary<string, int> previousBet = new Dictionary<string, int>();

        // The board has no chip selector, so every bet stakes one point.
        private int curChip = 1;

        /// <summary>
        /// Server limits on one seat's total, chosen by the length of the seat key (1, 2 or 3
        /// characters) in ValidateSingleBet.
        /// </summary>
        private int singleBetLimit, doubleBetLimit, tripleBetLimit;
        /// <summary>
        /// Bets are taken only while this is true; the countdown, stop_betting and DisableUI turn
        /// it off.
        /// </summary>
        private bool playstatus;
        /// <summary>
        /// Keeps the StartCountdown loop running; setting it false ends the loop after the current
        /// one-second wait.
        /// </summary>
        private bool gameStarted;
        private readonly object lock_ = new object();
        private List<SpinHistory> spinHistoryList = new List<SpinHistory>();
        /// <summary>
        /// Kept so that a new countdown can stop the old one first. Two live countdowns would each
        /// take a second per tick, running the clock at double speed.
        /// </summary>
        private IEnumerator countdownTimerCo;
        /// <summary>
        /// Pending result display; a newer result stops it, so only the latest result is shown.
        /// </summary>
        private IEnumerator waitForGame;

        /// <summary>
        /// The mark put in the middle of the room id, as GameController marks this game's ticket
        /// game ids.
        /// </summary>
        protected virtual string roomIDMark
        {
            get
            {
                return "ABC";
            }
        }

        public void Init(string rName)
        {
            // Each handler is removed before it is added, so calling Init again does not stack
            // handlers and fire them twice per click.
            autoClaimToggle.isOn = UIManager.Instance.autoClaim;
            autoClaimToggle.onValueChanged.RemoveAllListeners();
            autoClaimToggle.onValueChanged.AddListener((changed) =>
            {
                UIManager.Instance.AutoClaim();
            });

            printT.isOn = UIManager.Instance.printTicket;
            printT.onValueChanged.RemoveAllListeners();
            printT.onValueChanged.AddListener((changed) =>
            {
                PrintToggle();
            });

            claimBtn.onClick.RemoveAllListeners();
            claimBtn.onClick.AddListener(() =>
            {
                Claim();
                // The field is emptied after every click, whether or not a claim was sent.
                ticketIDF.text = string.Empty;
            });

            infoBtn.onClick.RemoveAllListeners();
            infoBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayMusic(Music.BUTTON);
                infoPanel.OnInfoPressed();
            });

            // A fresh dictionary, so no stakes carry over from an earlier game.
            seatBetDict = new Dictionary<string, int>();
            groupBetDict.Clear();
            previousBet.Clear();

            infoPanel.EnablePanel(false);
            winTxt.gameObject.SetActive(false);
            txtMsg.text = string.Empty;
        }

        void Claim()
        {
            // An empty field sends nothing, and gives no message.
            string tkID = ticketIDF.text;
            if (!string.IsNullOrEmpty(tkID))
            {
                UIManager.Instance.ClaimTicket(tkID);
            }
        }

        void PrintToggle()
        {
            // Flips UIManager's flag, then sets the toggle to match it and saves it through
            // UIManager.
            UIManager.Instance.printTicket = !UIManager.Instance.printTicket;
            printT.isOn = UIManager.Instance.printTicket;
            UIManager.Instance.SavePrintToggleData();
        }

        #region Display

        void UpdateBalance(int data)
        {
            balanceTxt.text = data.ToString();
            UIManager.Instance.UpdatePlayerBalance(data);
        }

        void UpdatePlayForChips(int chips)
        {
            txtInPlay.text = chips.ToString();
        }

        void UpdateDrawTime(string nextSpin)
        {
            drawTimeText.text = nextSpin;
        }

        void UpdateRoomID(string roomid)
        {
            // Puts roomIDMark in the middle of the id. For "12345678", half is 4, giving
            // "1234ABC5678". An odd length puts the extra character after the mark: "12345" gives
            // "12ABC345".
            int half = roomid.Length / 2;
            txtRoomID.text = roomid.Substring(0, half) + roomIDMark + roomid.Substring(half);
        }

        void UpdateTimer(int sec)
        {
            // "D2" pads to two digits, so 7 shows "07". The last five seconds, the time after
            // betting closes, show in red.
            txtTimer.text = sec.ToString("D2");
            txtTimer.color = sec <= 5 ? Color.red : Color.white;
        }

        public void UpdateStatusMsg(string msg)
        {
            txtMsg.text = msg;
            // Cancelling first restarts the 3-second timer for each new message. Without it, a
            // message shown 2 seconds after another would be cleared after 1 second.
            CancelInvoke("HideMsg");
            Invoke("HideMsg", 3f);
        }

        void HideMsg()
        {
            txtMsg.text = string.Empty;
        }

        void UpdateMsg(bool flag)
        {
            // true shows the place-chips message, hides the blocker and plays the sound; false
            // shows the blocker over the board.
            UpdateStatusMsg(flag ? Constants.PLACE_YOUR_CHIPS : Constants.NO_MORE_PLAY);
            ButtonBlocker.gameObject.SetActive(!flag);
            if (flag)
            {
                AudioManager.Instance.PlayEffects(Effects.PLACE_BETS);
            }
        }

        /// <summary>
        /// Newest result first, one per history slot.
        /// </summary>
        void ShowSpinHistory()
        {
            for (int i = 0; i < gamePlayHis.Length; i++)
            {
                // With 10 slots and 3 results, slots 0-2 show results and slots 3-9 are blanked,
                // so results from an earlier, longer list do not linger.
                gamePlayHis[i].text = i < spinHistoryList.Count ? spinHistoryList[i].luckyNo : string.Empty;
            }
        }

        void DisableUI()
        {
            // Closes betting, hides the close-game button and the info dialog, and blocks the info
            // button until the result is shown.
            playstatus = false;
            UpdateMsg(playstatus);
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            infoBtn.interactable = false;
        }

        #endregion

        #region Server responses

        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules,
            int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue,
            List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;

            // The time the spawn request took is taken off the round's remaining seconds.
            GameController.Instance.responceTime = DateTime.Now;
            TimeSpan time = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                gameTime = gameTime - time.Seconds;
            }
            this.gameTime = gameTime;

            // A copy, so later changes to the caller's list do not alter the history shown.
            spinHistoryList = new List<SpinHistory>(spinHistory);
            ShowSpinHistory();

            // Five seconds or less means betting has already closed, so the screen opens with bets
            // blocked.
            if (gameTime <= 5)
            {
                DisableUI();
            }
            else
            {
                playstatus = true;
                infoBtn.interactable = true;
                UpdateMsg(playstatus);
            }

            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            // Outside power-spin mode the value is kept at 1.
            this.powerSpinValue = powerSpinMode ? powerSpinValue : 1;

            this.balance = balance;
            inPlay = inplay;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            UpdateRoomID(roomID);
            UpdateTimer(this.gameTime);
            UpdateDrawTime(nextSpin);

            // Stops any countdown still running from an earlier init before starting this one.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateCurrentTimeResponse(int sec)
        {
            // Sets the clock without restarting the countdown; the running loop counts on from the
            // new value at its next tick.
            gameTime = sec;
            UpdateTimer(sec);
        }

        public void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet)
        {
            gameTime = sec;
            UpdateTimer(sec);
            // Each key from the server replaces that seat's stake; seats it does not list keep
            // theirs.
            foreach (KeyValuePair<string, int> entry in seatBet)
            {
                seatBetDict[entry.Key] = entry.Value;
            }
        }

        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                // Clamped at 0, so a late decrement cannot leave a negative time that
                // WaitForGameOver and the display would have to handle.
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }
        }

        /// <summary>
        /// Ticks once a second. At 5 seconds betting closes: stakes not yet sent are given back.
        /// </summary>
        IEnumerator StartCountdown()
        {
            // The condition is checked before each wait, so the loop stops within a second of
            // gameStarted being cleared by StopGame or UpdateStopResponse.
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1f);
                UpdateGameTimer(1);
                UpdateTimer(gameTime);
                if (gameTime <= 5)
                {
                    // Runs only on the tick that reaches exactly 5. With balance 100 and inPlay
                    // 10, the balance becomes 110 and inPlay 0, and both stake dictionaries are
                    // emptied.
                    if (gameTime == 5)
                    {
                        balance += inPlay;
                        inPlay = 0;
                        seatBetDict.Clear();
                        groupBetDict.Clear();
                        UpdatePlayForChips(inPlay);
                        UpdateBalance(balance);
                        AudioManager.Instance.PlayEffects(Effects.NO_MORE_BET);
                        DisableUI();
                    }
                    playstatus = false;
                }
                if (gameTime <= 0)
                {
                    // Ending the round here also ends the loop, and WaitForGameOver can then go
                    // on.
                    gameStarted = false;
                }
            }
        }

        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA,
            List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
        {
            powerSpinValue = powerSpinV;
            // The mode follows the value: 2 or more means power spin, and 1 means not.
            powerSpinMode = powerSpinV > 1;
            // Stored now but only shown by WaitForGameOver, so the history does not reveal the
            // result before the countdown ends.
            spinHistoryList = new List<SpinHistory>(spinHistory);

            if (waitForGame != null)
            {
                StopCoroutine(waitForGame);
            }
            waitForGame = WaitForGameOver(luckyNumber, hasWin, winAmount, bal);
            StartCoroutine(waitForGame);
        }

        /// <summary>
        /// The result is shown once the local countdown has run out.
        /// </summary>
        IEnumerator WaitForGameOver(string luckyNumber, bool hasWin, int winAmount, int bal)
        {
            while (gameTime > 0)
            {
                // Polls once a frame. If the countdown is stopped early with time left, the result
                // waits until a later response sets gameTime to 0.
                yield return null;
            }

            Result.text = luckyNumber;
            if (hasWin)
            {
                // Only a win takes the server's balance. On a loss the local balance, with the
                // stakes already taken, stays.
                balance = bal;
                winTxt.text = winAmount.ToString();
                winTxt.gameObject.SetActive(true);
                UpdateStatusMsg(Constants.YOU_WIN);
                AudioManager.Instance.PlayEffects(Effects.WIN);
            }
            else
            {
                winTxt.text = string.Empty;
            }
            UpdateBalance(balance);
            ShowSpinHistory();
            UIManager.Instance.header.EnableCloseGameBtn(true);
            infoBtn.interactable = true;
        }

        public void UpdateResetResponse(ResetData rData)
        {
            // Stops the old countdown before the new round, so only one decrements gameTime.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }

            // An empty round leaves previousBet as it was, so it keeps the last round that had
            // stakes.
            if (seatBetDict.Count > 0)
            {
                previousBet.Clear();
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }
            seatBetDict.Clear();
            groupBetDict.Clear();
            inPlay = 0;

            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateDrawTime(rData.nextSpin);
            UpdateRoomID(rData.gameID);
            Result.text = string.Empty;
            winTxt.gameObject.SetActive(false);
            infoBtn.interactable = true;

            // Betting reopens before the new countdown starts, so bets are taken from the first
            // second of the round.
            playstatus = true;
            UpdateMsg(playstatus);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);
            GameController.Instance.lagProcessed = false;

            countdownTimerCo = StartCountdown();
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateBonusResponse(bool powerMode, int powerValue)
        {
            powerSpinMode = powerMode;
            powerSpinValue = powerValue;
        }

        public void UpdateStopBettingResponse()
        {
            playstatus = false;
            ButtonBlocker.gameObject.SetActive(true);
            UIManager.Instance.header.EnableCloseGameBtn(false);
            infoPanel.OnCloseInfoDialog();
            infoBtn.interactable = false;
            // The stakes are sent before inPlay is set to 0. seatBetDict is kept until the next
            // reset.
            SendAllBetRequest();
            inPlay = 0;
        }

        /// <summary>
        /// Sends the stakes laid this round, as the other games do at stop_betting.
        /// </summary>
        void SendAllBetRequest()
        {
            // A round without seat stakes sends no request.
            if (seatBetDict.Count == 0)
            {
                return;
            }
            ISFSArray betArray = new SFSArray();
            // Each seat becomes one entry: stakes {"A":3,"B":1} send bets [{seat "A", bet 3},
            // {seat "B", bet 1}] with cmd "bet".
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
            SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", sendData);
        }

        public void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay)
        {
            balance = bal;
            inPlay = betInplay;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        public void UpdateBetResponse(int bal, int betInplay)
        {
            balance = bal;
            inPlay = betInplay;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        public void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr)
        {
            if (seatsChipsDoubeArr != null)
            {
                // Each element holds one key, the seat, whose int is that seat's new total.
                // {"7":4} sets seat "7" to 4 rather than adding 4.
                foreach (SFSObject st in seatsChipsDoubeArr)
                {
                    string seatno = st.GetKeys()[0];
                    seatBetDict[seatno] = st.GetInt(seatno);
                }
            }
            balance = bal;
            inPlay = betInplay;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        public void UpdateClearResponse(int bal, int betInplay)
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            balance = bal;
            inPlay = betInplay;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        public void UpdateBetErrorResponse()
        {
            UpdateStatusMsg(Constants.BET_NOT_ACCEPTED);
        }

        public void UpdateBetNotSavedResponse(int bal)
        {
            seatBetDict.Clear();
            groupBetDict.Clear();
            // The stakes are dropped and inPlay is set to 0 here, whatever the server's in-play
            // figure is, because the ticket was not kept.
            inPlay = 0;
            balance = bal;
            UpdatePlayForChips(inPlay);
            UpdateBalance(balance);
            UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
        }

        public void UpdateAdjustPointResponse(int aPoint)
        {
            // Adds to the local balance; a negative point lowers it.
            balance += aPoint;
            UpdateBalance(balance);
        }

        public void UpdateTransferPointResponse(int tPoint)
        {
            balance += tPoint;
            UpdateBalance(balance);
            // A transfer of 50 shows "Rs.50 has been added to your balance."
            UpdateStatusMsg("Rs." + tPoint + " has been added to your balance.");
        }

        public void UpdateCheckNetworkResponse(string cmd, SFSObject obj)
        {
            Debug.Log("check network: " + cmd);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
            UpdateStatusMsg(Constants.INVALID_CLAIM);
        }

        public void UpdateStopResponse()
        {
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            gameStarted = false;
            playstatus = false;
        }

        public void StopGame()
        {
            AudioManager.Instance.Mute(true);
            gameStarted = false;
        }

        public void ClearGame()
        {
            spinHistoryList.Clear();
            ShowSpinHistory();
            seatBetDict.Clear();
            groupBetDict.Clear();
        }

        #endregion

        #region Tickets

        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis)
        {
            // A ticket id of "0" marks a failed save. The balance is taken from the server in both
            // cases.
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
            // Ids "0" and "1" mark a refused claim, and the balance is left alone.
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
                        // The ids are compared as text, and every history entry that matches
                        // prints a claim ticket.
                        if (historyData.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(historyData, PrintType.CLAIM, 0);
                        }
                    }
                }
            }

            // Refreshes the open history panel whether the claim succeeded or not, so it shows the
            // server's current state.
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        public void UpdateAutoClaimResponse(bool autoC)
        {
            autoClaimToggle.interactable = true;
            Debug.Log(autoC + " auto claim");
        }

        /// <summary>
        /// Prints a claim ticket for every ticket the info panel listed for "claim all", from the
        /// history it has loaded.
        /// </summary>
        public void UpdateClaimTodayTicketResponse(int bal)
        {
            balance = bal;
            UpdateBalance(balance);

            if (UIManager.Instance.printTicket)
            {
                GameController gm = GameController.Instance;
                for (int i = 0; i < gm.allClaimTickets.Count; i++)
                {
                    foreach (GameHistory data in gm.gameHistory)
                    {
                        if (data.ticketId == gm.allClaimTickets[i])
                        {
                            // The ticket's place in allClaimTickets is passed on. For the ids [11,
                            // 12], the matching entries print with indexes 0 and 1.
                            UIManager.Instance.printJob.CreateData(data, PrintType.ALL_CLAIM, i);
                        }
                    }
                }
            }

            UpdateStatusMsg(Constants.ALL_TICKETS_CLAIMED);

            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        public void UpdateDeleteResponse(string tid, int balance)
        {
            // The balance is applied before the id is checked, so a failed cancel still takes the
            // server's figure.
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

            MultiBet deleteKey = null;
            foreach (MultiBet bet in GameController.Instance.multiBetHistory)
            {
                // Keeps the last entry whose ticketID equals tid; that one is removed from
                // multiBetHistory.
                if (bet.ticketID == tid)
                {
                    deleteKey = bet;
                }
            }
            GameController.Instance.multiBetHistory.Remove(deleteKey);
        }

        #endregion

        #region Bets laid through UIManager

        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            // Outside betting the call does nothing, and onError is not called.
            if (playstatus)
            {
                try
                {
                    // Validation throws before any change, so a refused bet leaves the stakes, the
                    // balance and inPlay as they were, and onError gets the exception.
                    ValidateSingleBet(curChip, seat, seatBetDict);
                    int newChips = seatBetDict.ContainsKey(seat) ? seatBetDict[seat] : 0;
                    seatBetDict[seat] = newChips + curChip;
                    TakeStake(curChip);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    onError(e);
                }
            }
        }

        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateSingleBet(curChip, seat, groupBetDict);
                    int newChips = groupBetDict.ContainsKey(seat) ? groupBetDict[seat] : 0;
                    groupBetDict[seat] = newChips + curChip;
                    TakeStake(curChip);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Line bets cover a row or column of the board's seat sections; this board has none.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {
            Debug.Log("No seat lines on this board: " + name);
        }

        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            Dictionary<string, int> bets = Group ? groupBetDict : seatBetDict;
            // Takes lastBet off the seat and gives it back to the balance. A seat holding 3 with
            // lastBet 1 is left with 2, the balance gains 1 and inPlay loses 1. Unknown seats and
            // stakes of 0 or less change nothing.
            if (lastBet > 0 && bets.ContainsKey(seat))
            {
                bets[seat] = bets[seat] - lastBet;
                TakeStake(-lastBet);
            }
        }

        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            int undone = 0;
            if (betArray != null)
            {
                foreach (SFSObject obj in betArray)
                {
                    string seat = obj.GetText("seat");
                    int chip = obj.GetInt("bet");
                    // Stakes for seats not in seatBetDict are skipped and are not given back.
                    if (seatBetDict.ContainsKey(seat))
                    {
                        seatBetDict[seat] = seatBetDict[seat] - chip;
                        undone += chip;
                    }
                }
            }
            // Gives back the total in one call; with nothing undone, TakeStake(0) only refreshes
            // the texts.
            TakeStake(-undone);
        }

        void TakeStake(int chips)
        {
            // A positive stake moves points from balance to inPlay and a negative one moves them
            // back. With balance 100, a stake of 1 leaves 99, and inPlay rises by 1.
            balance -= chips;
            inPlay += chips;
            UpdateBalance(balance);
            UpdatePlayForChips(inPlay);
        }

        /// <summary>
        /// A stake must fit the balance, and a seat's total must stay within the server's limit for
        /// seats of its length.
        /// </summary>
        void ValidateSingleBet(int bet, string seat, Dictionary<string, int> bets)
        {
            // Only the new stake is compared with the balance, since the earlier stakes have
            // already been taken from it.
            if (bet > balance)
            {
                throw new NotEnoughCoinsException();
            }

            int seatTotal = bet;
            if (bets.ContainsKey(seat))
            {
                seatTotal += bets[seat];
            }

            // With a single limit of 10 and 10 already on seat "5", a stake of 1 makes 11 and
            // throws. Keys of other lengths are checked against the balance only.
            switch (seat.Length)
            {
                case 1:
                    if (seatTotal > singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 2:
                    if (seatTotal > doubleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
                case 3:
                    if (seatTotal > tripleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
            }
        }

        #endregion
    }
}
