/*
 * Drives the RT1 roulette room end to end through the test client and checks its state after each
 * UI command. The round-bound tests first wait for a known point in the round, either a fresh
 * reset or enough betting time, because the stakes, limits, closing and draw all depend on the
 * countdown. Most assertions read public fields of the game object (balance, inPlay, the seat and
 * group dictionaries, txtMsg), so they observe the client rather than the server. The first test
 * also redirects Console output so that the printed ticket can be inspected.
 */
using System;
using System.IO;
using Galnevio;
using RT1;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class RouletteTests
    {
        /// <summary>
        /// Opens RT1 from the lobby and waits for the next round's reset, so that the whole
        /// betting time lies ahead.
        /// </summary>
        static GameR OpenAtRoundStart()
        {
            // Start resets the player and rebuilds the program, so each test begins from the login
            // panel.
            TestClient.Start();
            GameR game = TestClient.OpenGame<GameR>("RT1");
            string spin = GameController.Instance.spinID;
            // A change of spinID marks the next round, and the 40 s limit leaves room for up to
            // two 20 s fixture rounds. The extra 0.3 s lets the reset's frames run before any chip
            // is laid.
            Assert.True(TestClient.RunUntil(() => GameController.Instance.spinID != spin, 40));
            TestClient.RunFor(0.3);
            return game;
        }

        /// <summary>
        /// Each path is relative to the GameR canvas object. The command output is returned so that
        /// callers can inspect it.
        /// </summary>
        static string Click(string path)
        {
            return TestClient.Cmd("click Canvas/GameR/" + path);
        }

        [Fact]
        public void BetSavedAsTicketThenDrawWinAndClaim()
        {
            // The ticket check needs a whole betting window, so this test starts at a reset rather
            // than merely waiting for some betting time.
            GameR game = OpenAtRoundStart();
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            // Ticket printing goes to Console. The finally block restores the original writer even
            // when an assertion throws.
            Console.SetOut(log);
            try
            {
                // 0, 00 and red/black cover every number, so the draw always wins.
                Click("chip1000");
                Click("0");
                Click("37");
                Click("rightButtonContainer/RED");
                Click("rightButtonContainer/BLACK");
                Click("chip10");
                Click("rightButtonContainer/FH");
                Click("rightButtonContainer/ODD");
                Click("leftButtonContainer/C1");
                Click("midButtonContainer/1,2,4,5");
                // The total is 4 × 1000 on 0, 37, RED and BLACK plus 4 × 10 on FH, ODD, C1 and the
                // corner, which makes 4040.
                Assert.Equal(4040, game.inPlay);
                int before = game.balance;

                Click("betButton");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
                string ticket = GameController.Instance.ticketID;
                Assert.Equal(Constants.TICKET_SAVED + ticket, game.txtMsg.text);
                Assert.Equal(before, game.balance);
                Assert.Equal(0, game.inPlay);
                Assert.Equal(0, game.seatBetDict.Count + game.groupBetDict.Count);
                string printed = log.ToString();
                Assert.Contains("Game Name : Roulette", printed);
                Assert.Contains("Ticket ID: " + ticket, printed);
                Assert.Contains("Total Point : 4040", printed);
                // Each label is preceded by a newline and followed by a space, so it must open a
                // line. This also keeps "\n0 " from matching the "00" line.
                foreach (string item in new[] { "\n0 ", "\n00 ", "\nRed ", "\nBlack ", "\n1 - 18 ", "\nOdd ", "\n1st 12 ", "\n1,2,4,5 " })
                {
                    Assert.Contains(item, printed);
                }

                // The draw is held until the countdown ends; the wheel then stops on it and opens
                // the win dialog.
                Assert.True(TestClient.RunUntil(() => game.winDialog.gameObject.activeSelf, 45));
                // The win dialog opens only once the countdown has reached 0.
                Assert.Equal(0, game.gameTime);
                string lucky = game.wheel.result;
                string won = game.winDialog.winAmountTxt.text;
                // The test only requires a lower bound because the drawn number varies from run to
                // run.
                Assert.True(int.Parse(won) >= 9000);
                // The extra frames let the win text and the history row update after the dialog
                // appears.
                TestClient.RunFor(0.2);
                Assert.Equal(won, game.winText.text);
                Assert.Equal(lucky, game.gamePlayHis[0].text);
                Assert.True(TestClient.RunUntil(() => game.Result.transform.parent.gameObject.activeSelf, 5));
                Assert.Equal(lucky, game.Result.text);

                TestClient.Cmd("type Canvas/GameR/ticketIDF " + ticket);
                Click("claimBtn");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
                Assert.Equal(before + int.Parse(won), game.balance);
                // A successful claim empties the ticket field.
                Assert.Equal(string.Empty, game.ticketIDF.text);

                TestClient.Cmd("type Canvas/GameR/ticketIDF " + ticket);
                Click("claimBtn");
                // A second claim of the same ticket is refused.
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.INVALID_CLAIM, 5));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void BetLimitsDoubleUndoClearAndClosedBetting()
        {
            GameR game = OpenAtRoundStart();
            int start = game.balance;

            // Over the 5000 limit of one seat: refused with the status message.
            Click("chip5000");
            Click("17");
            Click("17");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal(5000, game.seatBetDict["17"]);
            // Clear refunds every stake, so the balance returns to start.
            Click("clearBtn");
            Assert.Equal(start, game.balance);
            Assert.Equal(0, game.inPlay);
            Assert.Equal(0, game.seatBetDict.Count);

            // Double skips a stake that would pass 5000 and doubles the rest.
            Click("chip1000");
            Click("17");
            Click("17");
            Click("17");
            Click("chip100");
            Click("rightButtonContainer/RED");
            Click("doubleBtn");
            Assert.Equal(3000, game.seatBetDict["17"]);
            Assert.Equal(200, game.groupBetDict["RED"]);
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal(start - 3200, game.balance);

            // Undo takes back the last chip of a seat and of a group.
            TestClient.Cmd("call Canvas/GameR/17 Undo");
            TestClient.Cmd("call Canvas/GameR/rightButtonContainer/RED Undo");
            Assert.Equal(2000, game.seatBetDict["17"]);
            Assert.Equal(100, game.groupBetDict["RED"]);
            Assert.Equal(start - 2100, game.balance);
            Click("clearBtn");
            Assert.Equal(start, game.balance);

            // At 10 s betting closes: a click lays nothing.
            Assert.True(TestClient.RunUntil(() => game.gameTime == 9, 15));
            Click("17");
            Assert.Equal(0, game.inPlay);
            Assert.Equal(start, game.balance);
        }

        [Fact]
        public void GroupLimitRandomBetDoubleAndASecondInit()
        {
            TestClient.Start();
            GameR game = TestClient.OpenGame<GameR>("RT1");
            // This only waits for at least 14 s of betting time, not for a fresh reset.
            TestClient.WaitForBetting(() => game.gameTime);
            int start = game.balance;

            // A group's own stake counts toward its 5000 limit.
            Click("chip5000");
            Click("rightButtonContainer/RED");
            Click("rightButtonContainer/RED");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.Equal(5000, game.groupBetDict["RED"]);
            Click("clearBtn");

            // Eight random seats of 10 on a balance of 100 all fit; Double doubles them in place.
            Click("chip10");
            // The balance is set directly: eight seats of 10 cost 80, which fits in 100, so the
            // result is FULL.
            game.balance = 100;
            Assert.Equal(GameUtils.RandomBet.FULL, game.GenRandomBet(2, 8, e => { }));
            Assert.Equal(8, game.seatBetDict.Count);
            // Setting the balance to start − 80 restores the figure a real 80 stake would leave.
            // Double then costs another 80, and Clear refunds 8 × 20 = 160, bringing the balance
            // back to start.
            game.balance = start - 80;
            Click("doubleBtn");
            Assert.All(game.seatBetDict.Values, v => Assert.Equal(20, v));
            Assert.Empty(game.groupBetDict);
            Click("clearBtn");
            Assert.Equal(start, game.balance);

            // Init for a new session wires each button once.
            game.Init("RT1");
            // A single listener flips the setting once per click. If Init had added a second
            // listener, the click would flip it back and the assertion would fail. The second
            // click restores the setting.
            bool print = UIManager.Instance.printTicket;
            Click("printT");
            Assert.Equal(!print, UIManager.Instance.printTicket);
            Click("printT");

            // A stake left on the table goes out at stop_betting and is not refunded at 5 s.
            Click("17");
            // Waiting to 4 s or below takes the round past both stop_betting and the 5 s point.
            Assert.True(TestClient.RunUntil(() => game.gameTime <= 4, 25));
            Assert.Equal(0, game.inPlay);
            Assert.Equal(start - 10, game.balance);
        }

        [Fact]
        public void NotEnoughPoints()
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("poor", "poor"));
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed RT1");
            GameR game = null;
            // The game object exists only after the lobby opens the room, so it is assigned inside
            // the predicate.
            Assert.True(TestClient.RunUntil(() => (game = UnityEngine.Object.FindObjectOfType<GameR>()) != null && game.gameTime > 6, 40));
            Click("chip50");
            Click("17");
            Click("leftButtonContainer/C1");
            Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.txtMsg.text);
            // The account holds 10 points, so both 50 chips are refused and the balance and
            // in-play figure stay unchanged.
            Assert.Equal(10, game.balance);
            Assert.Equal(0, game.inPlay);
        }

        [Fact]
        public void PrintToggleAndAutoClaim()
        {
            TestClient.Start();
            GameR game = TestClient.OpenGame<GameR>("RT1");
            // The first click turns printing off, which shows that it starts on. The second click
            // restores it.
            Click("printT");
            Assert.False(UIManager.Instance.printTicket);
            Assert.False(game.printT.isOn);
            Click("printT");
            Assert.True(UIManager.Instance.printTicket);

            bool was = UIManager.Instance.autoClaim;
            Click("autoClaimToggle");
            // The toggle stays disabled until the change completes, and the second click switches
            // the setting back.
            Assert.False(game.autoClaimToggle.interactable);
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.Equal(!was, UIManager.Instance.autoClaim);
            Click("autoClaimToggle");
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable && UIManager.Instance.autoClaim == was, 5));
        }

        [Fact]
        public void MuteWebsiteAndClose()
        {
            TestClient.Start();
            GameR game = TestClient.OpenGame<GameR>("RT1");
            Click("muteBtn");
            // The button's first child carries the label text.
            Assert.Equal("Sound Off", game.muteBtn.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
            Assert.False(AudioManager.Instance.effectsSource.enabled);
            Click("muteBtn");
            Assert.Equal("Sound On", game.muteBtn.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);

            Assert.Contains("OpenURL: http://valdario.example", TestClient.Cmd("call Canvas/GameR OpenUrl"));

            // Escape closes the room, leaving no GameR object and showing the lobby tab.
            TestClient.Cmd("key Escape");
            TestClient.RunFor(0.3);
            Assert.Null(UnityEngine.Object.FindObjectOfType<GameR>());
            Assert.True(UIManager.Instance.lobbyTab.activeSelf);
        }
    }
}
