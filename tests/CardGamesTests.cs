/*
 * Drives the 16- and 52-card games through console commands sent by TestClient: clicks on chips,
 * seats, group buttons and controls under a game canvas, "call" to run a named method, and "type"
 * to fill an input. Each test checks the seat and group stake dictionaries, the in-play and
 * balance texts, the printed tickets and the status messages. The clock is advanced with RunUntil,
 * and each check asserts that a state is reached before a deadline. The staking tests first wait
 * for the betting phase; stakes are refused past 10000 per seat or past the player's points, and
 * doubling is all or nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SC1 (16 cards) and FC1 (52 cards) opened from the lobby and played against the stand-in server.
    /// </summary>
    [Collection("server")]
    public class CardGamesTests
    {
        /// <summary>
        /// Object paths of the two game canvases; each command joins one of them with a child name,
        /// as in Canvas/Game16C/betBtn.
        /// </summary>
        const string SC = "Canvas/Game16C/";
        const string FC = "Canvas/Game52C/";

        /// <summary>
        /// The 16 seat names of the SC1 board, a row digit and a column digit. The round test
        /// stakes each seat once, and the random-bet test checks its picks against this list.
        /// </summary>
        static readonly string[] Seats16 = { "00", "01", "02", "03", "10", "11", "12", "13", "20", "21", "22", "23", "30", "31", "32", "33" };

        /// <summary>
        /// Opens SC1 as the given user, whose name is also the password, by calling the lobby's
        /// gamePlayBtnPressed with SC1. It then waits up to 10 s until the game component exists
        /// and GameController holds a non-empty spinID.
        /// </summary>
        static void OpenSC1As(string user)
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby(user, user));
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed SC1");
            Assert.True(TestClient.RunUntil(() => UnityEngine.Object.FindObjectOfType<SC1.GameJoker16C>() != null
                && GameController.Instance.spinID != null && GameController.Instance.spinID != "", 10));
        }

        [Fact]
        public void SixteenCardsTicketDrawWinAndClaim()
        {
            TestClient.Start();
            SC1.GameJoker16C game = TestClient.OpenGame<SC1.GameJoker16C>("SC1");
            // Betting must be open, judged by gameTime, before any chip is laid.
            TestClient.WaitForBetting(() => game.gameTime);
            TestClient.Cmd("click " + SC + "selectedChip5");
            // The chip button sets curChip to 5, the amount that each seat click adds.
            Assert.Equal(5, game.curChip);
            int start = GameController.Instance.balance;
            foreach (string seat in Seats16)
            {
                TestClient.Cmd("click " + SC + "betButtonContainer/" + seat);
            }
            // 16 seats at 5 each make 80 in play, and the shown balance drops by the same 80 at
            // once, before any ticket is sent.
            Assert.Equal("80", game.txtInPlay.text);
            Assert.Equal((start - 80).ToString(), game.Balance.text);

            // The Bet button sends the board as a ticket and prints it.
            string printed = TestClient.Printed(() =>
            {
                TestClient.Cmd("click " + SC + "betBtn");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            });
            // The ticket id is whatever follows the TICKET_SAVED prefix in the message; it is then
            // matched in the printout and later used to claim.
            string ticket = game.txtMsg.text.Substring(Constants.TICKET_SAVED.Length);
            Assert.Contains("Game Name : 16 Card Timer", printed);
            Assert.Contains("Ticket ID: " + ticket, printed);
            Assert.Contains("Total Point : 80", printed);
            // One printed line per staked card, here the card labelled KC with its stake of 5.
            Assert.Contains("KC          5", printed);
            Assert.Contains("***" + ticket + "***", printed);
            // Sending the ticket empties the board, so nothing stays in play.
            Assert.Equal("0", game.txtInPlay.text);

            // A group stake left on the board goes out at stop_betting as a second ticket.
            TestClient.Cmd("click " + SC + "rowButtonPanel/AH");
            // Waits up to 20 s for a TICKET_SAVED message whose id differs from the first
            // ticket's. Its printed total of 5 is the AH group stake alone.
            printed = TestClient.Printed(() => Assert.True(TestClient.RunUntil(
                () => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED) && !game.txtMsg.text.EndsWith(ticket), 20)));
            Assert.Contains("Total Point : 5", printed);

            // From 5 s on no bet is taken.
            Assert.True(TestClient.RunUntil(() => game.gameTime <= 4, 15));
            // At 4 s or less a seat click is ignored, so in-play stays 0.
            TestClient.Cmd("click " + SC + "betButtonContainer/00");
            Assert.Equal("0", game.txtInPlay.text);

            // The draw is held to 0 s, the wheel turns to it and the win shows.
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.YOU_WIN, 25));
            // temp holds the index each wheel stopped on, one for the rank and one for the suit.
            // Both wheels must have stopped with result equal to that index, and the result card
            // and the first history entry must show the matching sprites.
            int value = game.spinScriptCS0.temp;
            int suit = game.spinScriptCS1.temp;
            Assert.False(game.spinScriptCS0.spinning);
            Assert.Equal(value.ToString(), game.spinScriptCS0.result);
            Assert.Equal(suit.ToString(), game.spinScriptCS1.result);
            Assert.Same(game.CardValueI[value], game.Result.GetChild(0).GetComponent<Image>().sprite);
            Assert.Same(game.CardValueI[value], game.gamePlayHis[0].GetChild(0).GetChild(0).GetComponent<Image>().sprite);
            Assert.Same(game.CardSuiteI[suit], game.gamePlayHis[0].GetChild(0).GetChild(1).GetComponent<Image>().sprite);
            // 45 is the win on the drawn card's seat; when the suit index is 0, another 45 is
            // added, 90 in all.
            Assert.Equal((45 + (suit == 0 ? 45 : 0)).ToString(), game.winTxt.text);
            // Both tickets, 80 and 5, have been charged and no win is credited yet, so the balance
            // is start minus 85.
            Assert.Equal((start - 85).ToString(), game.Balance.text);

            // The ticket is claimed by its id.
            TestClient.Cmd("type " + SC + "ticketIDF " + ticket);
            TestClient.Cmd("click " + SC + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
            // Claiming the first ticket credits 45: start minus 85 plus 45 gives start minus 40,
            // whatever the suit. The id input is emptied afterwards.
            Assert.Equal((start - 40).ToString(), game.Balance.text);
            Assert.Equal("", game.ticketIDF.text);

            // The next round starts afresh.
            Assert.True(TestClient.RunUntil(() => game.gameTime >= 15, 15));
            Assert.Equal(Constants.PLACE_YOUR_CHIPS, game.txtMsg.text);
            Assert.Equal("0", game.txtInPlay.text);

            // Repeat lays the last round's stakes, both tickets', again.
            TestClient.Cmd("click " + SC + "rebetBtn");
            // Repeat restores the 16 seats at 5 and the AH group at 5, so 80 plus 5 makes 85.
            Assert.Equal(5, game.groupBetDict["AH"]);
            Assert.Equal("85", game.txtInPlay.text);
        }

        [Fact]
        public void FiftyTwoCardsStakesGoOutAtStopBettingAndWin()
        {
            TestClient.Start();
            FC1.Game52C game = TestClient.OpenGame<FC1.Game52C>("FC1");
            TestClient.WaitForBetting(() => game.gameTime);
            TestClient.Cmd("click " + FC + "selectedChip5");
            int start = GameController.Instance.balance;
            for (int suit = 0; suit < 4; suit++)
            {
                for (int rank = 0; rank < 13; rank++)
                {
                    // Seat names join the suit and rank indices, from 00 up to 312, so 52 clicks
                    // at 5 give 260.
                    TestClient.Cmd("click " + FC + "betButtonContainer/" + suit + rank);
                }
            }
            Assert.Equal("260", game.txtInPlay.text);
            // No Bet button is pressed, so the message stays PLACE_YOUR_CHIPS until stop_betting
            // sends the board.
            Assert.Equal(Constants.PLACE_YOUR_CHIPS, game.txtMsg.text);

            // Waits up to 20 s for the ticket sent at stop_betting and captures what it prints.
            string printed = TestClient.Printed(() => Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 20)));
            Assert.Contains("Game Name : 52 Card Timer", printed);
            Assert.Contains("Total Point : 260", printed);
            Assert.Contains("CK", printed);
            Assert.Equal((start - 260).ToString(), GameController.Instance.balance.ToString());

            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.YOU_WIN, 30));
            // One card of the 52 wins 45 on its stake of 5. The balance text still reads start
            // minus 260, so the win is not credited at this point.
            Assert.Equal("45", game.winTxt.text);
            Assert.Equal((start - 260).ToString(), game.Balance.text);
            // Every status message shows the instruction panel for 3 s.
            Assert.True(game.instructionPanel.gameObject.activeSelf);
            Assert.True(TestClient.RunUntil(() => !game.instructionPanel.gameObject.activeSelf, 4));

            // The next round offers Repeat, which lays the sent stakes again.
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.PLACE_YOUR_CHIPS, 30));
            Assert.True(game.rebetBtn.interactable);
            TestClient.Cmd("click " + FC + "rebetBtn");
            // Repeat lays all 52 seats again, 260 in play.
            Assert.Equal(52, game.seatBetDict.Count);
            Assert.Equal("260", game.txtInPlay.text);

            // A double that would take one stake past 10000 doubles none.
            TestClient.Cmd("call " + FC + "selectedChip5 SelectChip 6000");
            TestClient.Cmd("click " + FC + "betButtonContainer/312");
            TestClient.Cmd("click " + FC + "doubleUpBtn");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal(5, game.seatBetDict["00"]);
            Assert.Equal("6260", game.txtInPlay.text);
        }

        [Fact]
        public void SixteenCardsRefusesStakesOverLimitOrBalance()
        {
            OpenSC1As("cards");
            SC1.GameJoker16C game = UnityEngine.Object.FindObjectOfType<SC1.GameJoker16C>();
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;
            // A 6000 chip on 00 is taken once. A second would make 12000, past 10000, so it is
            // refused with the alert, and only 6000 is charged.
            TestClient.Cmd("call " + SC + "selectedChip10 SelectChip 6000");
            TestClient.Cmd("click " + SC + "betButtonContainer/00");
            TestClient.Cmd("click " + SC + "betButtonContainer/00");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.True(TestClient.AlertShows(Constants.MAX_LIMIT_REACHED));
            Assert.Equal((start - 6000).ToString(), game.Balance.text);

            // Hides the first alert before the next refusal raises its own.
            UIManager.Instance.alertDialog.SetActive(false);
            // Seats 01 and 02 take 6000 each, 18000 in all, so this user needs at least 18000
            // points. The AC group stake that follows is refused for lack of points.
            TestClient.Cmd("click " + SC + "betButtonContainer/01");
            TestClient.Cmd("click " + SC + "betButtonContainer/02");
            TestClient.Cmd("click " + SC + "rowButtonPanel/AC");
            Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.txtMsg.text);
            Assert.True(TestClient.AlertShows("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR"));
            Assert.Equal((start - 18000).ToString(), game.Balance.text);

            // Clear refunds all three 6000 stakes, so the balance returns to start.
            TestClient.Cmd("click " + SC + "clearBtn");
            Assert.Equal(start.ToString(), game.Balance.text);
            Assert.Equal("0", game.txtInPlay.text);

            // The instruction panel shows for 3 s.
            TestClient.Cmd("call Canvas/Game16C ShowInstructionpanel");
            Assert.True(game.instructionPanel.gameObject.activeSelf);
            Assert.True(TestClient.RunUntil(() => !game.instructionPanel.gameObject.activeSelf, 4));
        }

        [Fact]
        public void SixteenCardsBoardUndoDoubleRandomRepeatAndClear()
        {
            // Another user than the round test's, so that its ticket is not in that test's win.
            OpenSC1As("cards");
            SC1.GameJoker16C game = UnityEngine.Object.FindObjectOfType<SC1.GameJoker16C>();
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;
            TestClient.Cmd("click " + SC + "selectedChip5");

            // Undo takes the seat's (or group's) last chip back.
            TestClient.Cmd("click " + SC + "betButtonContainer/00");
            TestClient.Cmd("click " + SC + "betButtonContainer/00");
            TestClient.Cmd("click " + SC + "rowButtonPanel/AH");
            TestClient.Cmd("click " + SC + "rowButtonPanel/AH");
            TestClient.Cmd("call " + SC + "betButtonContainer/00 Undo");
            TestClient.Cmd("call " + SC + "rowButtonPanel/AH Undo");
            Assert.Equal(5, game.seatBetDict["00"]);
            Assert.Equal(5, game.groupBetDict["AH"]);
            Assert.Equal((start - 10).ToString(), game.Balance.text);

            // Double doubles seats and groups and charges the old stakes.
            Assert.True(game.doubleUpBtn.interactable);
            // Doubling gives 10 on the seat and 10 on the group, 20 in play.
            TestClient.Cmd("click " + SC + "doubleUpBtn");
            Assert.Equal(10, game.seatBetDict["00"]);
            Assert.Equal(10, game.groupBetDict["AH"]);
            Assert.Equal("20", game.txtInPlay.text);

            // A stake that would pass 10000 stops the double.
            TestClient.Cmd("call " + SC + "selectedChip10 SelectChip 6000");
            // Seat 01 takes a 6000 chip; doubling would make it 12000, past 10000, so nothing
            // doubles. In play is 10 plus 10 plus 6000, which is 6020, and that amount is charged.
            TestClient.Cmd("click " + SC + "betButtonContainer/01");
            TestClient.Cmd("click " + SC + "doubleUpBtn");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal(6000, game.seatBetDict["01"]);
            Assert.Equal(10, game.seatBetDict["00"]);
            Assert.Equal(10, game.groupBetDict["AH"]);
            Assert.Equal("6020", game.txtInPlay.text);
            Assert.Equal((start - 6020).ToString(), game.Balance.text);

            // Clear gives every stake back.
            TestClient.Cmd("click " + SC + "clearBtn");
            Assert.Equal(start.ToString(), game.Balance.text);
            Assert.Empty(game.seatBetDict);
            // With the board empty, the Clear button is disabled.
            Assert.False(game.clearBtn.interactable);

            // A random bet stakes the chip on that many cards and replaces itself.
            TestClient.Cmd("click " + SC + "selectedChip5");
            // Two presses of the same random button still leave 6 seats, not 12, each staked 5 on
            // a board seat, so 30 is in play.
            TestClient.Cmd("click " + SC + "secLeftRandom1");
            TestClient.Cmd("click " + SC + "secLeftRandom1");
            Assert.Equal(6, game.seatBetDict.Count);
            Assert.All(game.seatBetDict, pair => Assert.Equal(5, pair.Value));
            Assert.All(game.seatBetDict.Keys, seat => Assert.Contains(seat, Seats16));
            Assert.Equal("30", game.txtInPlay.text);

            // Repeat lays the sent ticket's stakes again.
            Dictionary<string, int> sent = new Dictionary<string, int>(game.seatBetDict);
            TestClient.Cmd("click " + SC + "betBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            TestClient.Cmd("click " + SC + "rebetBtn");
            Assert.Equal(sent, game.seatBetDict);
            Assert.Equal("30", game.txtInPlay.text);
            // Repeat works once; after that its button is disabled.
            Assert.False(game.rebetBtn.interactable);
            TestClient.Cmd("click " + SC + "clearBtn");

            // A random bet that takes more than half of the points is whole, with no alert.
            UIManager.Instance.alertDialog.SetActive(false);
            // A chip of an eighth of the balance on 6 random seats stakes three quarters of the
            // points, more than half. For example, 8000 points give a 1000 chip and 6000 staked;
            // all 6 are still laid and no alert opens.
            TestClient.Cmd("call " + SC + "selectedChip10 SelectChip " + GameController.Instance.balance / 8);
            TestClient.Cmd("click " + SC + "secLeftRandom1");
            Assert.Equal(6, game.seatBetDict.Count);
            Assert.False(UIManager.Instance.alertDialog.activeSelf);
            TestClient.Cmd("click " + SC + "clearBtn");
        }

        [Fact]
        public void FiftyTwoCardsAutoClaimAndPrintToggles()
        {
            TestClient.Start();
            FC1.Game52C game = TestClient.OpenGame<FC1.Game52C>("FC1");
            // Each click on printT flips UIManager.printTicket, so two clicks restore the first
            // value.
            bool print = UIManager.Instance.printTicket;
            TestClient.Cmd("click " + FC + "printT");
            Assert.Equal(!print, UIManager.Instance.printTicket);
            TestClient.Cmd("click " + FC + "printT");
            Assert.Equal(print, UIManager.Instance.printTicket);

            bool auto = game.autoClaimToggle.isOn;
            // A click disables the auto-claim toggle until it becomes interactable again within 5
            // s, with UIManager.autoClaim flipped. The second click flips it back the same way.
            TestClient.Cmd("click " + FC + "autoClaimToggle");
            Assert.False(game.autoClaimToggle.interactable);
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.Equal(!auto, UIManager.Instance.autoClaim);
            TestClient.Cmd("click " + FC + "autoClaimToggle");
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.Equal(auto, UIManager.Instance.autoClaim);
        }
    }
}
