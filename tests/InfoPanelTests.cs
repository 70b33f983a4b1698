/*
 * Drives the in-game info panel of the DC1, TC1, AB1 and ABC1 games through TestClient and checks
 * the results in two places: the text that TestClient's "show" command returns for a UI path, and
 * the console output that printed tickets write. Each test starts the client, opens a game, waits
 * for betting and places tickets through the Bet helpers. It then works the panel and polls with
 * RunUntil, because server replies arrive later. Row builds the history row path for a ticket, and
 * Shows searches a row's shown text. xUnit makes a new instance for each test, so each test
 * redirects the console into its own log in the constructor, and Dispose restores it.
 */
using System;
using System.IO;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The info panel opened from inside a game: today's history, the date range and paging, the
    /// tabs and the report; a ticket picked in the history cancelled, claimed, claimed with all
    /// the others, reprinted and detailed; and the branches those rest on.
    /// </summary>
    [Collection("server")]
    public class InfoPanelTests : IDisposable
    {
        /// <summary>
        /// Holds the console writer that was active before redirection, so Dispose can put it back.
        /// </summary>
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// Collects everything written to the console during the test. The cancel, claim and
        /// reprint slips are read from here as text, and a test can clear it between steps so that
        /// later asserts only see fresh output.
        /// </summary>
        private readonly StringWriter log = new StringWriter();

        public InfoPanelTests()
        {
            // The synchronized wrapper serializes writes, so output that arrives from other
            // threads doesn't interleave with the log.
            Console.SetOut(TextWriter.Synchronized(log));
        }

        public void Dispose()
        {
            // Without this, later tests in the collection would keep writing into this instance's
            // log.
            Console.SetOut(console);
        }

        /// <summary>Lays one chip on each seat as the seat buttons do, presses Bet, returns the saved ticket id.</summary>
        private static string Bet(Action<string, Action<Exception>> seatClick, Action betButton, params string[] seats)
        {
            // Overload for callers that don't need the stake: it discards the amount the other
            // overload measures.
            int stake;
            return Bet(seatClick, betButton, out stake, seats);
        }

        private static string Bet(Action<string, Action<Exception>> seatClick, Action betButton, out int stake, params string[] seats)
        {
            // Betting must already be open. The call waits for ticketID to change from this value,
            // so it only returns once a new ticket has been saved.
            string before = GameController.Instance.ticketID;
            // The balance before the chips are laid. The stake is measured as the drop from this
            // value.
            int balance = GameController.Instance.balance;
            foreach (string seat in seats)
            {
                // The error callback rethrows, so a seat click that fails aborts the test at once
                // instead of going unnoticed.
                seatClick(seat, e => { throw e; });
            }
            betButton();
            // Waits up to 5 for the server to confirm the save; the assert fails if the ticket id
            // never changes.
            Assert.True(TestClient.RunUntil(() => GameController.Instance.ticketID != before, 5));
            // The stake is whatever the seats took from the balance. For example, if the balance
            // is 1000 before and 980 after, the stake is 20, whatever chip values were used.
            stake = balance - GameController.Instance.balance;
            return GameController.Instance.ticketID;
        }

        private static string Row(string scene, string ticket)
        {
            // For example, Row("Canvas/GameDC", "123") gives
            // "Canvas/GameDC/infoPanel/gameHistoryCont/GameObject/GameObject/123H".
            return scene + "/infoPanel/gameHistoryCont/GameObject/GameObject/" + ticket + "H";
        }

        private static bool Shows(string path, string text)
        {
            // This is a plain substring search. Passing "TicketID: " with no id matches any ticket
            // in the row, which lets tests check that a row is empty or filled.
            return TestClient.Cmd("show " + path).Contains(text);
        }

        [Fact]
        public void InfoFromDC1ShowsTodaysTicketsTabsDateRangePagesAndTheReport()
        {
            TestClient.Start();
            DC1.GameDC game = TestClient.OpenGame<DC1.GameDC>("DC1");
            TestClient.WaitForBetting(() => game.gameTime);
            int stake;
            string ticket = Bet(game.SendBetRequest, game.BetBtnPressed, out stake, "42");
            InfoPanel info = game.infoPanel;
            string row = Row("Canvas/GameDC", ticket);

            // The panel opens on the history tab, with that tab's button showing the pressed
            // sprite.
            game.InfoBtnPressed();
            Assert.True(info.historyTab.activeSelf);
            Assert.Same(info.pressedSprite, info.historyBtn.GetComponent<Image>().sprite);
            // The row is filled by a server reply, so the test polls until the ticket id appears.
            Assert.True(TestClient.RunUntil(() => Shows(row, "TicketID: " + ticket), 5));
            string rowText = TestClient.Cmd("show " + row);
            // The trailing newline pins the whole number, so a stake of 10 can't match a shown
            // 100.
            Assert.Contains("BetTxt: " + stake + "\n", rowText);
            Assert.Contains("GameIdTxt: " + GameController.Instance.spinID + "\n", rowText);
            Assert.Contains("DrawTimeTxt: " + GameController.Instance.nextSpinHis + "\n", rowText);
            // Only the date part is checked; the time of day varies.
            Assert.Contains("TicketTimeTxt: " + DateTime.Now.ToString("yyyy-MM-dd"), rowText);
            // The round hasn't been drawn yet, so the row has no result field.
            Assert.DoesNotContain("ResultTxt", rowText);

            // A range of yesterday only leaves today's ticket out; the page buttons ask for the
            // player's games of every day and room; yesterday to today brings it back.
            info.gameHistory0.PreviousDay();
            // Both range pickers step back one day, so the search covers yesterday alone.
            info.gameHistory1.PreviousDay();
            info.viewResultPressed(true);
            Assert.True(TestClient.RunUntil(() => !Shows(row, "TicketID: "), 5));
            info.ChangeReportPage(true);
            Assert.True(info.blocker.activeSelf);
            // The blocker is up while the page request is in flight. The test waits for it to drop
            // and for the row to come back.
            Assert.True(TestClient.RunUntil(() => !info.blocker.activeSelf && Shows(row, "TicketID: " + ticket), 5));
            // Applying the yesterday range again hides today's ticket that the page request
            // brought back.
            info.viewResultPressed(true);
            Assert.True(TestClient.RunUntil(() => !Shows(row, "TicketID: "), 5));
            // Only the second picker moves forward, while gameHistory0 stays a day back.
            info.gameHistory1.NextDay();
            info.viewResultPressed(true);
            Assert.True(TestClient.RunUntil(() => Shows(row, "TicketID: "), 5));

            info.OnResultPressed();
            Assert.True(info.resultTab.activeSelf);
            Assert.False(info.historyTab.activeSelf);
            Assert.Same(info.pressedSprite, info.resultBtn.GetComponent<Image>().sprite);
            // The loading panel hides once the results have arrived.
            Assert.True(TestClient.RunUntil(() => !info.resultLoadingPanel.activeSelf, 5));

            info.OnReportPressed();
            Assert.True(info.reportPanel.activeSelf);
            Assert.False(info.resultTab.activeSelf);
            // The report button stays disabled while the report is loading, and it becomes
            // interactable again when the report is ready.
            Assert.False(info.reportBtn.interactable);
            Assert.True(TestClient.RunUntil(() => info.reportBtn.interactable, 5));
            string report = TestClient.Cmd("show Canvas/GameDC/infoPanel/reportPanel");
            Assert.Contains("TERMINAL REPORT", report);
            Assert.Contains("Terminal : demo", report);

            info.OnRulesPressed();
            Assert.True(info.rulesTab.activeSelf);
            Assert.False(info.reportPanel.activeSelf);
            // Leaving the report puts its button back on the normal sprite.
            Assert.Same(info.normalSprite, info.reportBtn.GetComponent<Image>().sprite);
            // Details with no ticket picked list nothing.
            info.DetailsPressed();
            // Detail rows are named with a "D/GameObject" suffix, such as "0D/GameObject" in the
            // TC1 test, so this text being absent means no rows were built.
            Assert.DoesNotContain("D/GameObject", TestClient.Cmd("show Canvas/GameDC/infoPanel/betDetailsConstant"));
            info.OnCloseInfoDialog();
            Assert.False(info.gameObject.activeSelf);
        }

        [Fact]
        public void HistoryPagesStepByTheTwoHundredRowsAPageHolds()
        {
            TestClient.Start();
            // A separate login, so the 201 tickets placed here don't mix with other tests'
            // history.
            Assert.True(TestClient.LogInToLobby("pages", "pages"));
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed DC1");
            DC1.GameDC game = null;
            // The game is opened from the lobby, so the test waits for its object to exist and for
            // a round id to arrive.
            Assert.True(TestClient.RunUntil(() => (game = UnityEngine.Object.FindObjectOfType<DC1.GameDC>()) != null
                && !string.IsNullOrEmpty(GameController.Instance.spinID), 10));
            TestClient.Cmd("click Canvas/GameDC/chip10");
            // 201 tickets is one more than a page of 200, so exactly one ticket spills onto page
            // 2.
            string[] tickets = new string[201];
            // n only advances in the inner loop. When betting time runs low, the outer loop waits
            // for the next round's betting window and carries on where it stopped.
            for (int n = 0; n < tickets.Length;)
            {
                TestClient.WaitForBetting(() => game.gameTime);
                // Bets only while gameTime is above 7; otherwise control goes back to wait for the
                // next round.
                for (; n < tickets.Length && game.gameTime > 7; n++)
                {
                    tickets[n] = Bet(game.SendBetRequest, game.BetBtnPressed, "42");
                }
            }
            InfoPanel info = game.infoPanel;
            game.InfoBtnPressed();
            // The newest ticket, tickets[200], is on the first page.
            Assert.True(TestClient.RunUntil(() => Shows(Row("Canvas/GameDC", tickets[200]), "TicketID: "), 5));

            // Page 2 holds what is left after the newest 200: the first ticket alone.
            info.ChangeReportPage(true);
            Assert.True(TestClient.RunUntil(() => !info.blocker.activeSelf && Shows(Row("Canvas/GameDC", tickets[0]), "TicketID: "), 5));
            // The second-oldest ticket stays on page 1, so it must not appear here.
            Assert.False(Shows(Row("Canvas/GameDC", tickets[1]), "TicketID: "));
        }

        [Fact]
        public void TicketOfTheRunningGamePickedInHistoryIsCancelledAndPrinted()
        {
            TestClient.Start();
            DC1.GameDC game = TestClient.OpenGame<DC1.GameDC>("DC1");
            TestClient.WaitForBetting(() => game.gameTime);
            int stake;
            string ticket = Bet(game.SendBetRequest, game.BetBtnPressed, out stake, "7", "42");
            // This balance is taken after the stake has already been charged, so a refund shows as
            // exactly stake added back.
            int balance = GameController.Instance.balance;
            InfoPanel info = game.infoPanel;
            string row = Row("Canvas/GameDC", ticket);

            game.InfoBtnPressed();
            Assert.True(TestClient.RunUntil(() => Shows(row, "TicketID: " + ticket), 5));
            TestClient.Cmd("click " + row);
            Assert.Equal(ticket, info.selectedTicket);
            // The round is still running, so the picked ticket can be cancelled but not claimed.
            Assert.True(info.cancelButtonGH.interactable);
            Assert.False(info.claimButtonGH.interactable);

            info.DeleteTicket();
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CANCELED, 5));
            // The whole stake of both seats comes back.
            Assert.Equal(balance + stake, GameController.Instance.balance);
            // The cancel slip puts the draw time straight after the ticket id line.
            Assert.Contains("TICKET ID: " + ticket + "\nDraw Time", log.ToString());
            Assert.Contains("Cancel Time", log.ToString());
            // After the cancel, the history row is refreshed and still shows the ticket as
            // unclaimed.
            Assert.True(TestClient.RunUntil(() => Shows(row, "ClaimTxt: NO"), 5));
        }

        [Fact]
        public void AfterTheDrawTC1ClaimsAPickedWinClaimsAllPrintsThemAndShowsResultsAndDetails()
        {
            TestClient.Start();
            TC1.GameModelTC game = TestClient.OpenGame<TC1.GameModelTC>("TC1");
            TestClient.WaitForBetting(() => game.gameTime);
            string[] everyLastDigit = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            int stake;
            // One chip on each of the ten last digits means exactly one seat wins, whatever number
            // is drawn.
            string picked = Bet(game.SendBetRequest, game.BetBtnPressed, out stake, everyLastDigit);
            // The stake is split over ten seats, and the winning seat pays nine times its share.
            // With a stake of 100: 100 / 10 * 9 = 90. The division is done first, in integers.
            int won = stake / 10 * 9;
            // A second identical win is left unclaimed, so claim-all has a ticket to act on.
            string other = Bet(game.SendBetRequest, game.BetBtnPressed, everyLastDigit);
            string round = GameController.Instance.spinID;
            // A new round id means the draw has happened and both tickets have results.
            Assert.True(TestClient.RunUntil(() => GameController.Instance.spinID != round, 45));
            InfoPanel info = game.infoPanel;
            // TC1's scene root is Canvas/Game90.
            string row = Row("Canvas/Game90", picked);

            game.InfoBtnPressed();
            Assert.True(TestClient.RunUntil(() => Shows(row, "ResultTxt: "), 5));
            string rowText = TestClient.Cmd("show " + row);
            Assert.Contains("BetTxt: " + stake + "\n", rowText);
            Assert.Contains("WonTxt: " + won + "\n", rowText);
            // With a stake of 100 and a win of 90, the row shows 10.
            Assert.Contains("EndPTxt: " + (stake - won) + "\n", rowText);
            Assert.Contains("ClaimTxt: NO\n", rowText);
            // The shown game id is the first half of the round id followed by "TC". For example,
            // round "123456" shows as "123TC".
            Assert.Contains("GameIdTxt: " + round.Substring(0, round.Length / 2) + "TC", rowText);
            // The totals under the list sum the drawn tickets it shows, these two among them.
            Assert.True(int.Parse(info.playTotalT.text) >= 2 * stake);
            Assert.True(int.Parse(info.wonTotalT.text) >= 2 * won);
            // The three characters after "ResultTxt: ", which is 11 characters long, are the drawn
            // result. They are used to check the result tab later.
            string lucky = rowText.Substring(rowText.IndexOf("ResultTxt: ") + 11, 3);

            TestClient.Cmd("click " + row);
            Assert.True(info.claimButtonGH.interactable);
            // A drawn, unclaimed win flips the buttons: claim is enabled and cancel is disabled.
            Assert.False(info.cancelButtonGH.interactable);
            int balance = GameController.Instance.balance;
            info.ClaimTicket();
            Assert.True(TestClient.RunUntil(() => GameController.Instance.balance == balance + won, 5));
            Assert.Contains("CLAIM TICKET", log.ToString());
            Assert.Contains("TICKET ID: " + picked + "\n", log.ToString());
            Assert.True(TestClient.RunUntil(() => Shows(row, "ClaimTxt: YES"), 5));

            // Clearing the log lets the next asserts see only what claim-all prints.
            log.GetStringBuilder().Clear();
            info.AllClaimTicket();
            // Checked without waiting: claim-all fills allClaimTickets before any server reply
            // arrives.
            Assert.Contains(int.Parse(other), GameController.Instance.allClaimTickets);
            Assert.True(TestClient.RunUntil(() => log.ToString().Contains("TICKET ID: " + other + "\n"), 10));
            Assert.Contains("CLAIM TICKET", log.ToString());
            Assert.True(TestClient.RunUntil(() => Shows(Row("Canvas/Game90", other), "ClaimTxt: YES"), 5));

            // Selects the claimed ticket again for the reprint.
            TestClient.Cmd("click " + row);
            log.GetStringBuilder().Clear();
            info.PrintTicket();
            // A reprint writes "Ticket ID" in mixed case, while claim and cancel slips use "TICKET
            // ID".
            Assert.Contains("Ticket ID: " + picked + "\n", log.ToString());

            info.DetailsPressed();
            Assert.True(info.betDetailsTab.activeSelf);
            string details = TestClient.Cmd("show Canvas/Game90/infoPanel/betDetailsConstant");
            // Each detail row names the seat's bet type and number; the first and last digits
            // bound all ten.
            Assert.Contains("0D/GameObject: Single : 0", details);
            Assert.Contains("9D/GameObject: Single : 9", details);

            info.OnResultPressed();
            // The newest draw is the first result row, 0R, and it matches the result read from the
            // history row.
            Assert.True(TestClient.RunUntil(() => Shows("Canvas/Game90/infoPanel/resultCont", "0R/Result: " + lucky), 5));
        }

        [Fact]
        public void AB1TicketOfSingleSeatsPrintsAndShowsInTheHistory()
        {
            TestClient.Start();
            AB1.GameAB game = TestClient.OpenGame<AB1.GameAB>("AB1");
            TestClient.WaitForBetting(() => game.gameTime);
            string before = GameController.Instance.ticketID;
            // No chip or bet button is used here. Writing stakes straight into seatBetDict is
            // enough for the game itself to save a ticket, which the test waits for up to 25.
            game.seatBetDict["3"] = 10;
            game.seatBetDict["7"] = 10;
            Assert.True(TestClient.RunUntil(() => GameController.Instance.ticketID != before, 25));
            string ticket = GameController.Instance.ticketID;
            // The saved ticket is printed on its own, without any action in the panel.
            Assert.True(TestClient.RunUntil(() => log.ToString().Contains("Ticket ID: " + ticket + "\n"), 5));

            game.infoPanel.OnHistoryPressed();
            Assert.True(TestClient.RunUntil(() => Shows(Row("Canvas/GameAB", ticket), "TicketID: " + ticket), 5));
        }

        [Fact]
        public void ABC1HistoryNamesTheDrawnCardAndTheResultTabListsTheDraws()
        {
            TestClient.Start();
            ABC1.GameAB game = TestClient.OpenGame<ABC1.GameAB>("ABC1");
            TestClient.WaitForBetting(() => game.gameTime);
            string before = GameController.Instance.ticketID;
            game.seatBetDict["0012"] = 10;
            Assert.True(TestClient.RunUntil(() => GameController.Instance.ticketID != before, 25));
            string ticket = GameController.Instance.ticketID;
            string round = GameController.Instance.spinID;
            // The drawn card appears in game.Result before the round id changes.
            Assert.True(TestClient.RunUntil(() => game.Result.text != "", 25));
            string lucky = game.Result.text;
            Assert.True(TestClient.RunUntil(() => GameController.Instance.spinID != round, 25));
            // The result string is a side digit, a suit digit and a rank number. The rank is
            // everything from the third character on.
            int rank = int.Parse(lucky.Substring(2));
            // Side 0 is ANDAR and any other value is BAHAR. The suit digit indexes "HSDC". Rank 0
            // is A, ranks 1 to 9 print as rank + 1, and ranks 10 to 12 index "JQK". For example,
            // "1211" gives "BAHAR DQ".
            string card = (lucky[0] == '0' ? "ANDAR " : "BAHAR ") + "HSDC"[lucky[1] - '0']
                + (rank == 0 ? "A" : rank < 10 ? (rank + 1).ToString() : "JQK"[rank - 10].ToString());
            InfoPanel info = game.infoPanel;

            info.OnHistoryPressed();
            // The history row shows the drawn card, followed by " -N".
            Assert.True(TestClient.RunUntil(() => Shows(Row("Canvas/GameABC", ticket), "ResultTxt: " + card + " -N"), 5));
            info.OnResultPressed();
            Assert.True(TestClient.RunUntil(() => Shows("Canvas/GameABC/infoPanel/resultCont", "0R/Result: " + lucky), 5));
            Assert.False(info.resultLoadingPanel.activeSelf);
        }

        [Fact]
        public void ClaimedTicketCannotBeClaimedAgainNorCancelledAfterTheDrawNorTheRunningGamesClaimedAndClaimAllPrintsTheRest()
        {
            TestClient.Start();
            DC1.GameDC game = TestClient.OpenGame<DC1.GameDC>("DC1");
            TestClient.WaitForBetting(() => game.gameTime);
            // A bet on every digit makes sure this ticket wins, and "other" is a second win kept
            // for claim-all.
            string drawn = Bet(game.SendBetRequest, game.BetBtnPressed, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
            string other = Bet(game.SendBetRequest, game.BetBtnPressed, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
            string round = GameController.Instance.spinID;
            Assert.True(TestClient.RunUntil(() => GameController.Instance.spinID != round, 45));
            // Placed in the next round, so this ticket's game is still running when the panel
            // opens.
            string running = Bet(game.SendBetRequest, game.BetBtnPressed, "42");
            InfoPanel info = game.infoPanel;

            game.InfoBtnPressed();
            Assert.True(TestClient.RunUntil(() => Shows(Row("Canvas/GameDC", drawn), "ResultTxt: "), 5));
            TestClient.Cmd("click " + Row("Canvas/GameDC", drawn));
            info.ClaimTicket();
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
            Assert.True(TestClient.RunUntil(() => Shows(Row("Canvas/GameDC", drawn), "ClaimTxt: YES"), 5));

            TestClient.Cmd("click " + Row("Canvas/GameDC", drawn));
            // A claimed ticket has both buttons disabled.
            Assert.False(info.claimButtonGH.interactable);
            Assert.False(info.cancelButtonGH.interactable);
            info.ClaimTicket();
            // Calling claim anyway is refused at once, with no wait for a server reply.
            Assert.Equal(Constants.INVALID_CLAIM, game.txtMsg.text);

            int balance = GameController.Instance.balance;
            info.DeleteTicket();
            // Cancel is refused at once as well. The later "0 delete ticket" console line leaves
            // the message and the balance unchanged.
            Assert.Equal(Constants.TICKET_CANCEL_FAILED, game.txtMsg.text);
            Assert.True(TestClient.RunUntil(() => log.ToString().Contains("0 delete ticket"), 5));
            Assert.Equal(Constants.TICKET_CANCEL_FAILED, game.txtMsg.text);
            Assert.Equal(balance, GameController.Instance.balance);

            TestClient.Cmd("click " + Row("Canvas/GameDC", running));
            info.ClaimTicket();
            // A ticket of the running round is refused at once with its own message, before any
            // claim is tried.
            Assert.Equal(Constants.LAST_SPIN_CANT_CLAIM, game.txtMsg.text);

            // Claim all in DC1 prints a claim ticket for the drawn win left unclaimed.
            log.GetStringBuilder().Clear();
            info.AllClaimTicket();
            Assert.True(TestClient.RunUntil(() => log.ToString().Contains("TICKET ID: " + other + "\n"), 10));
            Assert.Contains("CLAIM TICKET", log.ToString());
        }
    }
}
