/*
 * Plays Triple Chance and Double Chance rounds end to end by sending text commands (click, call,
 * type, show) through TestClient, then checks the game model's seat stakes, on-screen texts,
 * balance and printed tickets against numbers worked out from the stakes. Each test starts the
 * client, opens a game from the lobby by its code, waits for the betting phase and records the
 * starting balance, which later checks subtract from or add to. All tests share one server fixture
 * through the xunit "server" collection, so the one setting changed on it is reset in a finally
 * block. Where a test assigns the balance directly, it puts back the expected value before the
 * balance is checked again.
 */
using System;
using System.IO;
using System.Linq;
using Galnevio;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Triple Chance (TC1, TC2) and Double Chance (DC1), played from the lobby against the stand-in
    /// server through the console, as a player would.
    /// </summary>
    [Collection("server")]
    public class TripleDoubleChanceTests
    {
        /// <summary>
        /// Path prefixes for the two game canvases; every command path is built by appending a
        /// child path, so each prefix must end with a slash.
        /// </summary>
        const string TC = "Canvas/Game90/";
        const string DC = "Canvas/GameDC/";
        /// <summary>
        /// Supplied by xunit from the shared collection; used here only to force a power spin.
        /// </summary>
        private readonly ServerFixture fixture;

        public TripleDoubleChanceTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        // Auto-claim would pay a win at the draw; these rounds claim by ticket id.
        static void AutoClaimOff(string game, UnityEngine.UI.Toggle toggle)
        {
            // Clicking flips the setting, so it clicks only when auto-claim is on; the wait covers
            // the toggle staying non-interactable until the server answers, and fails the test
            // after 5 seconds.
            if (UIManager.Instance.autoClaim)
            {
                TestClient.Cmd("click " + game + "autoClaimToggle");
                Assert.True(TestClient.RunUntil(() => toggle.interactable, 5));
            }
        }

        /// <summary>
        /// One chip on each single seat 0 to 9, so every last digit of a draw wins a single; with
        /// chip10 this puts 100 in play.
        /// </summary>
        static void StakeAllSingles(string game)
        {
            for (int i = 0; i < 10; i++)
            {
                TestClient.Cmd("click " + game + "singleBetContainer/" + i);
            }
        }

        static string AlertText()
        {
            return UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt.text;
        }

        [Fact]
        public void TripleChanceRoundFromTicketToClaim()
        {
            TestClient.Start();
            TC1.GameModelTC game = TestClient.OpenGame<TC1.GameModelTC>("TC1");
            // The room id shows the game id from the start, as each reset shows it.
            string gameId = GameController.Instance.spinID;
            // The expected room text inserts "TC" at the midpoint of the game id; for an id of
            // length 7, integer division gives 3, so the first 3 characters come before "TC" and
            // the last 4 after it.
            Assert.Equal(gameId.Substring(0, gameId.Length / 2) + "TC" + gameId.Substring(gameId.Length / 2), game.txtRoomID.text);
            AutoClaimOff(TC, game.autoClaimToggle);
            TestClient.WaitForBetting(() => game.gameTime);
            // Taken once betting is open, so it is the balance before anything in this round is
            // staked.
            int start = GameController.Instance.balance;

            // Single seats, a triple seat in tab 3, and column 2 of that tab.
            TestClient.Cmd("click " + TC + "chip10");
            StakeAllSingles(TC);
            // Tab 3 shows the 300 triples, so the seat and column clicks that follow land on seats
            // starting with 3.
            TestClient.Cmd("call " + TC + "RightPanel Switch 3");
            TestClient.Cmd("click " + TC + "RightPanel/tripleBetContainer/300Pan/InnerFrame/345");
            // Column 2 puts one chip on each of the ten seats 302 to 392; seat 345 keeps its own
            // chip, as the next checks show.
            TestClient.Cmd("click " + TC + "colSelectUpPrefab/tripleCol2");
            Assert.Equal(10, game.seatBetDict["345"]);
            Assert.Equal(new[] { "302", "312", "322", "332", "342", "352", "362", "372", "382", "392" },
                game.seatBetDict.Keys.Where(s => s.Length == 3 && s != "345").OrderBy(s => s).ToArray());
            Assert.Contains("392/valueChipG/GameObject: 10", TestClient.Cmd("show " + TC + "RightPanel/tripleBetContainer/300Pan/InnerFrame/392"));
            // 100 on the singles, 10 on 345 and 10 on each of the ten column seats: 100 + 10 + 100
            // = 210.
            Assert.Equal("210", game.txtInPlay.text);

            // Printed returns what was printed while the action ran, so the ticket text can be
            // checked line by line.
            string ticket = TestClient.Printed(() =>
            {
                TestClient.Cmd("click " + TC + "betBtn");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            });
            // Read after the saved message appears, since the message ends with this id.
            string id = GameController.Instance.ticketID;
            Assert.Equal(Constants.TICKET_SAVED + id, game.txtMsg.text);
            Assert.Contains("Game Name : TRIPLE CHANCE TIMER", ticket);
            Assert.Contains("Ticket ID: " + id, ticket);
            Assert.Contains("Total Point : 210", ticket);
            Assert.Contains("345    10", ticket);
            Assert.Contains("***" + id + "***", ticket);
            // The stake leaves the balance when the ticket is saved, and in-play returns to zero.
            Assert.Equal((start - 210).ToString(), game.balanceTxt.text);
            Assert.Equal("0", game.txtInPlay.text);

            // Over the seat limit, then a line the balance cannot cover.
            TestClient.Cmd("click " + TC + "chip5000");
            TestClient.Cmd("click " + TC + "doubleBetContainer/33");
            // A second 5000 chip would put seat 33 over its limit, so it is refused and the seat
            // stays at 5000.
            TestClient.Cmd("click " + TC + "doubleBetContainer/33");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal(5000, game.seatBetDict["33"]);
            // Row 1 at 5000 a seat needs more than 40000, so the whole row is refused; the check
            // on seat 10 shows no part of it was laid.
            GameController.Instance.balance = 40000;
            TestClient.Cmd("click " + TC + "rowSelectLeftPrefab/doubleRow1");
            Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.txtMsg.text);
            Assert.Equal("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR", AlertText());
            Assert.False(game.seatBetDict.ContainsKey("10"));
            TestClient.Cmd("click " + TC + "clearBtn");
            // Clear gives back the 5000 on seat 33: 40000 + 5000 = 45000.
            Assert.Equal("45000", game.balanceTxt.text);
            // Restores the balance left after the ticket, which the draw and claim checks below
            // expect.
            GameController.Instance.balance = start - 210;

            // Betting closes at 5 s.
            Assert.True(TestClient.RunUntil(() => game.gameTime <= 4, 20));
            TestClient.Cmd("click " + TC + "singleBetContainer/3");
            Assert.Empty(game.seatBetDict);

            // The draw: the wheels stop on its three digits, the win and the history strip show.
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.YOU_WIN, 30));
            string lucky = game.Result.text;
            Assert.Equal(3, lucky.Length);
            Assert.Equal(lucky.Substring(0, 1), game.spinScriptCS.result);
            Assert.Equal(lucky.Substring(1, 1), game.spinScriptCS2.result);
            Assert.Equal(lucky.Substring(2, 1), game.spinScriptCS3.result);
            // A 10 chip pays 90; the single always pays, seat 345 pays on an exact match, and
            // column 2 of tab 3 pays when the draw starts with 3 and ends with 2. For 342 that is
            // 90 + 0 + 90 = 180.
            int win = 90 + (lucky == "345" ? 90 : 0) + (lucky[0] == '3' && lucky[2] == '2' ? 90 : 0);
            Assert.Equal(win.ToString(), game.winTxt.text);
            // The won single shown is the seat of the draw's last digit.
            Assert.Equal(lucky[2].ToString(), game.winSingleBetSlotInfoUI.transform.Find("NumberTxt").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(lucky, game.gamePlayHis[0].text);
            // History slot 6 holds the draw's last two digits, while slot 0 holds all three.
            Assert.Equal(lucky.Substring(1), game.gamePlayHis[6].text);
            // With auto-claim off the draw pays nothing until the ticket is claimed.
            Assert.Equal((start - 210).ToString(), game.balanceTxt.text);

            // The claim by ticket id pays the win once.
            TestClient.Cmd("type " + TC + "ticketIDF " + id);
            TestClient.Cmd("click " + TC + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
            // The win is added once on top of the balance left after the stake.
            Assert.Equal((start - 210 + win).ToString(), game.balanceTxt.text);
            Assert.Equal("", game.ticketIDF.text);

            // The next round.
            Assert.True(TestClient.RunUntil(() => game.gameTime > 15, 15));
            Assert.False(game.winSingleBetSlotInfoUI.activeSelf);
            Assert.Equal(Constants.PLACE_YOUR_CHIPS, game.txtMsg.text);
        }

        [Fact]
        public void TripleChancePowerSpinShowsItsMultiplierAndPaysTwice()
        {
            TestClient.Start();
            TC1.GameModelTC game = TestClient.OpenGame<TC1.GameModelTC>("TC1");
            AutoClaimOff(TC, game.autoClaimToggle);
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;
            TestClient.Cmd("click " + TC + "chip10");
            StakeAllSingles(TC);
            TestClient.Cmd("click " + TC + "betBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            string id = GameController.Instance.ticketID;

            // Set only after the ticket is saved so the coming draw is a power spin; the finally
            // resets it so other tests on the shared fixture draw normally even if the wait fails.
            fixture.Server.PowerSpinOdds = 1;
            try
            {
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.YOU_WIN, 45));
            }
            finally
            {
                fixture.Server.PowerSpinOdds = 0;
            }
            Windialog2X dialog = game.windialog2X.GetComponent<Windialog2X>();
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("2X", dialog.multiplierTxt.text);
            // The won single pays 90 on a 10 chip, doubled by the 2X power spin to 180.
            Assert.Equal("180", dialog.winAmountTxt.text);

            TestClient.Cmd("type " + TC + "ticketIDF " + id);
            TestClient.Cmd("click " + TC + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
            // 100 staked on the singles, 180 paid by the claim.
            Assert.Equal((start - 100 + 180).ToString(), game.balanceTxt.text);
        }

        [Fact]
        public void DoubleChanceRoundShowsTheWonSeatWithItsStake()
        {
            TestClient.Start();
            DC1.GameDC game = TestClient.OpenGame<DC1.GameDC>("DC1");
            AutoClaimOff(DC, game.autoClaimToggle);
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;

            TestClient.Cmd("click " + DC + "chip10");
            StakeAllSingles(DC);
            // Row 7 and column 2 each put 10 on their seats, so seat 72, in both, holds 20 while
            // 79 and 02 hold 10.
            TestClient.Cmd("click " + DC + "rowSelectLeftPrefab/doubleRow7");
            TestClient.Cmd("click " + DC + "colSelectUpPrefab/doubleCol2");
            Assert.Equal(20, game.seatBetDict["72"]);
            Assert.Equal(10, game.seatBetDict["02"]);
            Assert.Equal(10, game.seatBetDict["79"]);
            // 100 on the singles + 100 on the row + 100 on the column = 300.
            Assert.Equal("300", game.txtInPlay.text);
            string ticket = TestClient.Printed(() =>
            {
                TestClient.Cmd("click " + DC + "betBtn");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            });
            Assert.Contains("Game Name : Double Chance", ticket);
            Assert.Contains("Total Point : 300", ticket);
            // Double Chance tickets pad the stake column wider than Triple Chance tickets do.
            Assert.Contains("72      20", ticket);

            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.YOU_WIN, 45));
            string lucky = game.Result.text;
            Assert.Equal(2, lucky.Length);
            // Row 7 pays 90 when the draw starts with 7 and column 2 pays 90 when it ends with 2;
            // for 72 the win is 90 + 90 + 90 = 270, for 75 it is 90 + 90 = 180.
            int doubleWin = (lucky[0] == '7' ? 90 : 0) + (lucky[1] == '2' ? 90 : 0);
            Assert.Equal((90 + doubleWin).ToString(), game.winTxt.text);
            Transform won = game.winSingleBetSlotInfoUI.transform;
            Assert.Equal(lucky.Substring(1), won.Find("NumberTxt").GetComponent<UnityEngine.UI.Text>().text);
            // The won single panel shows that seat's own stake and payout, not the whole win.
            Assert.Equal("10", won.Find("PlayForTxt").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("90", won.Find("WinTxt").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(lucky, game.gamePlayHis[0].text);
            // Nothing is claimed in this test, so the balance stays at the stake deducted.
            Assert.Equal((start - 300).ToString(), game.balanceTxt.text);

            // Auto-claim: the toggle waits for the server's answer.
            TestClient.Cmd("click " + DC + "autoClaimToggle");
            Assert.False(game.autoClaimToggle.interactable);
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.True(UIManager.Instance.autoClaim);
            TestClient.Cmd("click " + DC + "autoClaimToggle");
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.False(UIManager.Instance.autoClaim);
        }

        [Fact]
        public void TripleChanceBoardRules()
        {
            TestClient.Start();
            TC1.GameModelTC game = TestClient.OpenGame<TC1.GameModelTC>("TC1");
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;
            TestClient.Cmd("click " + TC + "chip10");

            // Random: the button's pick count of distinct seats, replacing the section's stake;
            // the triple picks come from the tab on screen.
            TestClient.Cmd("click " + TC + "secLeftRandom2");
            Assert.Equal(15, game.seatBetDict.Count(b => b.Key.Length == 2 && b.Value == 10));
            TestClient.Cmd("click " + TC + "secLeftRandom0");
            // Button 0 lays 5 picks and replaces the 15 before it, leaving 5 seats in all.
            Assert.Equal(5, game.seatBetDict.Count);
            TestClient.Cmd("call " + TC + "RightPanel Switch 4");
            TestClient.Cmd("click " + TC + "secRightRandom0");
            // On tab 4 the triple random picks are seats in the 400s.
            Assert.Equal(5, game.seatBetDict.Keys.Count(s => s.Length == 3 && s[0] == '4'));
            // 5 double picks and 5 triple picks at 10 each: 50 + 50 = 100.
            Assert.Equal("100", game.txtInPlay.text);
            TestClient.Cmd("click " + TC + "clearBtn");
            Assert.Empty(game.seatBetDict);
            Assert.Equal(start.ToString(), game.balanceTxt.text);

            // A random bet larger than the balance stakes the part that fits.
            GameController.Instance.balance = 30;
            TestClient.Cmd("click " + TC + "secLeftRandom0");
            Assert.Equal(3, game.seatBetDict.Count);
            Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.txtMsg.text);
            TestClient.Cmd("click " + TC + "clearBtn");
            GameController.Instance.balance = start;

            // Undo takes the seat's last chip; Double doubles every stake but one over its limit.
            TestClient.Cmd("click " + TC + "doubleBetContainer/45");
            TestClient.Cmd("click " + TC + "doubleBetContainer/45");
            // Undo removes only the last chip, taking seat 45 from 20 to 10.
            TestClient.Cmd("call " + TC + "doubleBetContainer/45 Undo");
            Assert.Equal(10, game.seatBetDict["45"]);
            TestClient.Cmd("click " + TC + "chip5000");
            TestClient.Cmd("click " + TC + "singleBetContainer/7");
            // Seat 45 doubles to 20, while seat 7 would reach 10000 over its limit and stays at
            // 5000; in play is 20 + 5000 = 5020.
            TestClient.Cmd("click " + TC + "doubleUpBtn");
            Assert.Equal(20, game.seatBetDict["45"]);
            Assert.Equal(5000, game.seatBetDict["7"]);
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal("5020", game.txtInPlay.text);
            // Removes the 5000 chip so only seat 45 at 20 goes on the ticket.
            TestClient.Cmd("call " + TC + "singleBetContainer/7 Undo");

            // With printing off the ticket is saved but not printed; Repeat lays it again once.
            TestClient.Cmd("click " + TC + "printT");
            Assert.False(UIManager.Instance.printTicket);
            string printed = TestClient.Printed(() =>
            {
                TestClient.Cmd("click " + TC + "betBtn");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            });
            Assert.DoesNotContain("Ticket ID:", printed);
            TestClient.Cmd("click " + TC + "printT");
            Assert.True(UIManager.Instance.printTicket);
            // Saving a ticket empties the board.
            Assert.Empty(game.seatBetDict);
            // Repeat lays the last ticket again, seat 45 at 20, and then disables itself.
            TestClient.Cmd("click " + TC + "rebetBtn");
            Assert.Equal(20, game.seatBetDict["45"]);
            Assert.False(game.rebetBtn.interactable);
            TestClient.Cmd("click " + TC + "clearBtn");

            // A ticket of a round not drawn yet cannot be claimed.
            TestClient.Cmd("type " + TC + "ticketIDF " + GameController.Instance.ticketID);
            TestClient.Cmd("click " + TC + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.INVALID_CLAIM, 5));
        }

        [Fact]
        public void TripleChanceInitForANewSessionWiresEachButtonOnce()
        {
            TestClient.Start();
            TC1.GameModelTC game = TestClient.OpenGame<TC1.GameModelTC>("TC1");
            TestClient.WaitForBetting(() => game.gameTime);
            // Init again for the same game; each click below checks its button acts once, since a
            // button wired twice would flip the print setting back or double seat 7 twice to 40.
            game.Init("TC1");
            TestClient.RunFor(0.2);
            bool print = UIManager.Instance.printTicket;
            TestClient.Cmd("click " + TC + "printT");
            Assert.Equal(!print, UIManager.Instance.printTicket);
            // Puts the print setting back as it was.
            TestClient.Cmd("click " + TC + "printT");
            TestClient.Cmd("click " + TC + "chip10");
            TestClient.Cmd("click " + TC + "singleBetContainer/7");
            TestClient.Cmd("click " + TC + "doubleUpBtn");
            Assert.Equal(20, game.seatBetDict["7"]);
            TestClient.Cmd("click " + TC + "clearBtn");
        }

        [Fact]
        public void TripleChanceClosesBackToTheLobbyAndOpensTC2()
        {
            TestClient.Start();
            TC1.GameModelTC game = TestClient.OpenGame<TC1.GameModelTC>("TC1");
            Assert.True(UIManager.Instance.header.gameView.activeSelf);
            TestClient.Cmd("call Canvas/Game90 Quit");
            TestClient.RunFor(0.2);
            Assert.True(UIManager.Instance.header.lobbyView.activeSelf);
            Assert.False(UIManager.Instance.header.gameView.activeSelf);
            // Unity's overloaded == reports a destroyed object as null, showing Quit removed the
            // game.
            Assert.True(game == null);

            // TC2 opens with the same model type, so the wait finds it by type and by a room text
            // containing "TC".
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed TC2");
            Assert.True(TestClient.RunUntil(() => (game = UnityEngine.Object.FindObjectOfType<TC1.GameModelTC>()) != null
                && game.txtRoomID.text.Contains("TC"), 10));
            Assert.Equal(GameUtils.GameType.TC2, UIManager.Instance.gameType);
        }
    }
}
