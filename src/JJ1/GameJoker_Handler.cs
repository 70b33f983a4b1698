/*
 * Receives server responses for the table and applies them to local state. The init and reset
 * handlers restart the countdown and the stake bookkeeping, the lucky-number handler queues the
 * wheel spin until the timer ends, and the ticket handlers update balance, status text and
 * optional printing. Several callbacks have empty bodies and do nothing here. Server balances are
 * written to the shared balance property before UpdateBalance refreshes the label.
 */
using Galnevio;
using GameUtils;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace JJ1
{
    public partial class GameJoker : MonoBehaviour, GameCentre
    {
        /// <summary>
        /// Applies the room state sent when the player joins: stores the clock, restores the wheels
        /// to the latest result, decides whether betting is still open, sets balance, limits and
        /// power mode, and starts the countdown.
        /// </summary>
        public void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime,
            string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool
            powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory,
            bool gameStarted, string spinID, string nextSpin, bool autoClaim)
        {
            this.gameStarted = gameStarted;
            this.gameTime = gameTime;
            // The round time is shortened by the request's round trip: with gameTime 60 and a
            // reply 2.4 seconds after the request, (int)2.4 = 2 gives 58. The parameter is
            // reassigned, so the later checks and UpdateTimer use the adjusted value.
            GameController.Instance.responceTime = DateTime.Now;
            TimeSpan diff = GameController.Instance.responceTime.Subtract(GameController.Instance.requesTime);
            if (gameTime > 0)
            {
                gameTime = gameTime - (int)diff.TotalSeconds;
                this.gameTime = gameTime;
            }
            Debug.Log(gameTime + " game Timer init");
            string luckyNo = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case GameType.GameJJ1:
                case GameType.GameJJ3:
                case GameType.GameJJ2:
                    spinHistoryDict.Clear();
                    int c = 0;
                    // History is keyed 0, 1, 2 in server order; the first entry, for example "38",
                    // is passed to both spinners' startRotationImmediate, the outer spinner
                    // getting 3 and the mid spinner 8.
                    foreach (SpinHistory sh in spinHistory)
                    {
                        spinHistoryDict.Add(c, sh);
                        if (c == 0)
                        {

                            luckyNo = sh.luckyNo;
                            Debug.Log(luckyNo + " lucky");
                            int v = Convert.ToInt32(luckyNo.Substring(0, 1));
                            int s = Convert.ToInt32(luckyNo.Substring(1, 1));
                            spinScriptCS0.temp = v;
                            spinScriptCS1.temp = s;
                            spinScriptCS0.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                            spinScriptCS1.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                        }
                        c++;
                    }

                    ShowSpinHistory();
                    break;
            }


            // Five seconds or fewer left means betting has already closed, so the UI is locked at
            // once.
            if (gameTime <= 5)
            {
                playstatus = false;
                DisableUI();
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
            this.rules = rules;
            this.singleBetLimit = singleBetLimit;
            this.doubleBetLimit = doubleBetLimit;
            this.tripleBetLimit = tripleBetLimit;
            this.powerSpinMode = powerSpinMode;
            // Outside power mode the value is forced to 1, which keeps ShowWinDialog from showing
            // the 2X dialog.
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

            // The shared GameController balance is written here; the earlier UpdateBalance call
            // only set the label and UIManager.
            this.balance = balance;
            UpdateBalance(balance);
            UpdateDrawTime(nextSpin);

            // The coroutine handle is kept so UpdateResetResponse can stop it before starting a
            // fresh countdown.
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
        /// Takes the round's result: power mode follows from a value above 1, the history is
        /// replaced, and the wheel spin waits in WaitForGameOver until the countdown reaches 0.
        /// </summary>
        public void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount,TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV)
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
            // A result arriving while an earlier one is still waiting replaces it, so one spin
            // runs per round.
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
        /// Starts a new round: restarts the countdown, snapshots the board as the rebet stake,
        /// reopens betting, clears the board display and dictionaries, and shows the new game ID,
        /// time and next draw.
        /// </summary>
        public void UpdateResetResponse(ResetData rData)
        {
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            // A new enumerator is needed because a finished iterator cannot run again; it is
            // started at the end, after gameTime holds the new round time.
            countdownTimerCo = StartCountdown();
            UpdateBalance(balance);
            UIManager.Instance.header.EnableCloseGameBtn(true);
            UpdateMsg(playstatus);
            // inPlay is zeroed before SendClearRequest runs below, so that call refunds nothing
            // and only clears the board.
            inPlay = 0;
            // The stakes of the last ticket stay in previousBet (SendAllBetRequest keeps them)
            // until the board holds new ones.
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
                foreach (KeyValuePair<string, int> entry in seatBetDict)
                {
                    previousBet.Add(entry.Key, entry.Value);
                }
            }
            if (groupBetDict.Count > 0)
            {
                EnablePlayButton(ButtonType.REPEAT, true);
                foreach (KeyValuePair<string, int> entry in groupBetDict)
                {
                    previousGroupBet.Add(entry.Key, entry.Value);
                }
            }
            playstatus = true;
            UpdateMsg(playstatus);
            ShowPowerModeOnReset(powerSpinMode, powerSpinValue);
            clrAction();
            UpdateRoomID(rData.gameID);
            gameStarted = true;
            gameTime = rData.gameTime;
            UpdateTimer(gameTime);
            GameController.Instance.lagProcessed = false;
            // Only seatBetDict is cleared here; the Clear inside SendClearRequest empties
            // groupBetDict a few steps later.
            seatBetDict.Clear();
            CloseWinDialog();
            UpdatePlayForChips(inPlay);
            UpdateDrawTime(rData.nextSpin);
            SendClearRequest();
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
        }

        public void UpdateNotClaimedResponse(string cmd, SFSObject obj)
        {
        }

        /// <summary>
        /// A ticket ID of "0" means the save failed; otherwise the ID is shown and, with printing
        /// on, the ticket data is printed. Repeat is re-enabled whenever a snapshot exists.
        /// </summary>
        public void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID,string nextSpinHis)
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
                if(UIManager.Instance.printTicket)
                {
                    UIManager.Instance.printJob.CreateData(ticketData, PrintType.BETSAVED,0);
                }
            }

            this.balance = balance;
            UpdateBalance(balance);
        }

        /// <summary>
        /// IDs "0" and "1" mean the claim was refused and leave the balance untouched; any other ID
        /// updates the balance and, with printing on, prints every history entry with that ticket
        /// ID.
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
                if(UIManager.Instance.printTicket)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == ticketID)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrintType.CLAIM,0);
                        }
                    }
                }
            }
            // An open info panel reloads its history so it shows the new claim state.
            if (infoPanel.gameObject.activeSelf)
            {
                infoPanel.OnHistoryPressed();
            }
        }

        /// <summary>
        /// Re-enables both auto-claim checkboxes once the server answers.
        /// </summary>
        public void UpdateAutoClaimResponse(bool autoC)
        {
            UIManager.Instance.autoClaimCheckBox.interactable = true;
            autoClaimToggle.interactable = true;
            Debug.Log(autoC + " auto claim");
        }


        /// <summary>
        /// With printing on, the history is reloaded with ALL_CLAIM so LoadData prints the claimed
        /// tickets.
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
        /// The balance is applied whether or not the cancel succeeded; a tid of "0" means failure.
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
                if(UIManager.Instance.printTicket)
                {
                    foreach (GameHistory gh in GameController.Instance.gameHistory)
                    {
                        if (gh.ticketId.ToString() == tid)
                        {
                            UIManager.Instance.printJob.CreateData(gh, PrintType.CANCEL,0);
                        }
                    }
                }
            }
            Debug.Log(balance);
            Debug.Log(tid + " delete ticket");
            // The last multi-bet entry with the matching ticket ID is removed; with no match,
            // Remove gets null and leaves a list without nulls unchanged.
            GameUtils.MultiBet mt = null;
            foreach (GameUtils.MultiBet v in GameController.Instance.multiBetHistory)
            {
                if (v.ticketID == tid)
                {
                    mt = v;
                }
            }
            GameController.Instance.multiBetHistory.Remove(mt);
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
        /// Called when the server closes betting: the UI locks without the status message, the
        /// board goes out as a ticket, and inPlay is zeroed because those chips now belong to the
        /// ticket.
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
    }
}
