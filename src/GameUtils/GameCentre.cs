/*
 * Sets the contract between UIManager and the game screen that is loaded. Properties expose round
 * state that the manager reads or sets, and Init starts the screen for a room name. The
 * Update...Response methods pass server response data to the screen, and the Send... methods carry
 * the player's bets back out. The bet-sending methods take an Action<Exception> so the screen that
 * made the request hears about a refused stake, as Button52C does through its game's OnError.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

namespace GameUtils
{
    /// <summary>
    /// What UIManager calls on the running game screen. Every game class implements it, and
    /// UIManager reaches the loaded game only through this interface.
    /// </summary>
    public interface GameCentre
    {
        int gameTime { get; }
        bool powerSpinMode { get; set; }
        int powerSpinValue { get; set; }
        Dictionary<string, int> seatBetDict { get; set; }
        Toggle autoClaimTog { get; }

        void Init(string rName);
        void UpdateAdjustPointResponse(int aPoint);
        void UpdateTransferPointResponse(int tPoint);
        /// <summary>
        /// Carries the whole starting state in one call, including separate limits for single,
        /// double and triple bets and the list of past spins.
        /// </summary>
        void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, string spinID, string nextSpin, bool autoClaim);
        void UpdateCurrentTimeResponse(int sec);
        void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet);
        /// <summary>
        /// TWA splits the winnings by bet section, and winAmount is passed alongside it.
        /// </summary>
        void UpdateLuckyResponse(string luckyNumber, bool hasWin, int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
        void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
        void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay);
        void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr);
        void UpdateClearResponse(int bal, int betInplay);
        void StopGame();
        void ClearGame();
        void UpdateStopResponse();
        void UpdateBonusResponse(bool powerMode, int powerValue);
        /// <summary>
        /// A game may keep rData, marked with hasData, until it can apply the reset.
        /// </summary>
        void UpdateResetResponse(ResetData rData);
        void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis);
        void UpdateClaimTicketResponse(string ticketID, int bal);
        void UpdateAutoClaimResponse(bool autoC);
        void UpdateClaimTodayTicketResponse(int bal);
        void UpdateNotClaimedResponse(string cmd, SFSObject obj);
        void UpdateDeleteResponse(string tid, int balance);
        void UpdateBetResponse(int bal, int betInplay);
        void UpdateBetErrorResponse();
        void UpdateBetNotSavedResponse(int bal);
        void UpdateStopBettingResponse();
        void SendBetRequest(string seat, Action<Exception> onError);
        void SendClearSingleBetRequest(int lastBet, string seat, bool Group);
        void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError);
        void SendUndoGroupBetRequest(ISFSArray betArray);
        void UpdateGameTimer(int seconds);
        void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError);
        void UpdateStatusMsg(string msg);
    }
}
