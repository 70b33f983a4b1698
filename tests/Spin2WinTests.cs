using System.Linq;
using Galnevio;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Spin2Win rooms (STW1 and STW2) from the lobby: betting, validation, the round with its
    /// draw and win, the ticket and its claim.
    /// </summary>
    [Collection("server")]
    public class Spin2WinTests
    {
        private const string G1 = "Canvas/GameS2W/";
        private const string G2 = "Canvas/GameS2W2/";

        private static bool AlertSays(string text)
        {
            return UIManager.Instance.alertDialog.activeSelf
                && UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt.text == text;
        }

        private static void CloseAlert()
        {
            if (UIManager.Instance.alertDialog.activeSelf)
            {
                UIManager.Instance.alertDialog.GetComponent<AlertDialog>().okButton.onClick.Invoke();
            }
            Assert.False(UIManager.Instance.alertDialog.activeSelf);
        }

        /// <summary>
        /// Waits for a round with betting open long enough for a test's bets.

        [Fact]
        public void Stw1RoundSendsStakesAtStopBettingThenDrawsPaysAndClaims()
        {
            TestClient.Start();
            STW1.GameSpin game = TestClient.OpenGame<STW1.GameSpin>("STW1");
            if (UIManager.Instance.autoClaim)
            {
                TestClient.Cmd("click " + G1 + "autoClaimToggle");
                Assert.True(TestClient.RunUntil(() => !UIManager.Instance.autoClaim && game.autoClaimToggle.interactable, 5));
            }
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;

            // Chip 10 on seat 3, odds and evens: every number holds a stake (20 on 3).
            TestClient.Cmd("click " + G1 + "chip10");
            TestClient.Cmd("click " + G1 + "BetContainer/3");
            TestClient.Cmd("click " + G1 + "oddsBtn");
            TestClient.Cmd("click " + G1 + "evensBtn");
            Assert.Equal("110", game.txtInPlay.text);
            Assert.Equal((start - 110).ToString(), game.balanceTxt.text);
            Assert.Equal("20", game.seatBetDict["3"].ToString());
            Assert.Null(GameController.Instance.ticketID);

            // Nothing goes out before stop_betting; then `bet` saves one ticket.
            Assert.True(TestClient.RunUntil(() => GameController.Instance.ticketID != null, 20));
            string ticket = GameController.Instance.ticketID;
            Assert.Equal(Constants.TICKET_SAVED + ticket, game.txtMsg.text);

            // Betting closes at 5 s: the sent stakes stay paid and a new chip is refused.
            Assert.True(TestClient.RunUntil(() => game.gameTime <= 4, 10));
            Assert.Equal(Constants.NO_MORE_PLAY, game.txtMsg.text);
            Assert.Equal((start - 110).ToString(), game.balanceTxt.text);
            TestClient.Cmd("click " + G1 + "BetContainer/5");
            Assert.Equal("0", game.txtInPlay.text);
            Assert.Equal((start - 110).ToString(), game.balanceTxt.text);

            // The draw waits for 0, the wheel stops on it, and the win (stake x 9) shows.
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.YOU_WIN, 20));
            string lucky = game.Result.text;
            Assert.Equal(lucky == "3" ? "180" : "90", game.singleBetWinChips.ToString());
            Assert.Equal(lucky, game.gamePlayHis[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(game.highlight.HighLightBG.activeSelf);
            Assert.True(TestClient.RunUntil(() => game.winTxt.text != "", 3));
            Assert.Equal(game.singleBetWinChips.ToString(), game.winTxt.text);

            // Claim by ticket id pays the win; a second claim is refused.
            TestClient.Cmd("type " + G1 + "ticketIDF " + ticket);
            TestClient.Cmd("click " + G1 + "claimBtn");
            Assert.Equal("", game.ticketIDF.text);
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
            Assert.Equal((start - 110 + game.singleBetWinChips).ToString(), game.balanceTxt.text);
            TestClient.Cmd("type " + G1 + "ticketIDF " + ticket);
            TestClient.Cmd("click " + G1 + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.INVALID_CLAIM, 5));

            // The next round opens after the spin (its win dialog shown first when psv > 1).
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.PLACE_YOUR_CHIPS, 10));
            Assert.True(game.gameTime >= 14);
            Assert.Equal("0", game.txtInPlay.text);
            Assert.Empty(game.seatBetDict);
        }

        [Fact]
        public void Stw1RepeatLaysLastRoundsStakesAfterTheReset()
        {
            TestClient.Start();
            STW1.GameSpin game = TestClient.OpenGame<STW1.GameSpin>("STW1");
            TestClient.WaitForBetting(() => game.gameTime);

            // Chip 10 on seats 3 and 7, sent at stop_betting.
            TestClient.Cmd("click " + G1 + "chip10");
            TestClient.Cmd("click " + G1 + "BetContainer/3");
            TestClient.Cmd("click " + G1 + "BetContainer/7");
            Assert.True(TestClient.RunUntil(() => GameController.Instance.ticketID != null, 20));

            // The next round offers Repeat, which lays both stakes again.
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.PLACE_YOUR_CHIPS, 40));
            int start = int.Parse(game.balanceTxt.text);
            Assert.True(game.rebetBtn.interactable);
            TestClient.Cmd("click " + G1 + "rebetBtn");
            Assert.Equal(10, game.seatBetDict["3"]);
            Assert.Equal(10, game.seatBetDict["7"]);
            Assert.Equal("20", game.txtInPlay.text);
            Assert.Equal((start - 20).ToString(), game.balanceTxt.text);
        }

        [Fact]
        public void Stw2BetButtonSavesATicketAtOnceAndTheBoardButtonsWork()
        {
            TestClient.Start();
            STW2.GameSpin game = TestClient.OpenGame<STW2.GameSpin>("STW2");
            TestClient.WaitForBetting(() => game.gameTime);
            int start = GameController.Instance.balance;
            Assert.False(game.betBtn.interactable);

            // Chip 5 twice on seat 4, one undone: Clear, Double and Bet open with the stake.
            TestClient.Cmd("click " + G2 + "chip5");
            TestClient.Cmd("click " + G2 + "BetContainer/4");
            TestClient.Cmd("click " + G2 + "BetContainer/4");
            TestClient.Cmd("call " + G2 + "BetContainer/4 Undo");
            Assert.Equal("5", game.txtInPlay.text);
            Assert.True(game.betBtn.interactable && game.clearBtn.interactable && game.doubleUpBtn.interactable);

            // Double, then Bet: PRINTER_BET at once, the board cleared without refund.
            TestClient.Cmd("click " + G2 + "doubleUpBtn");
            Assert.Equal(10, game.seatBetDict["4"]);
            TestClient.Cmd("click " + G2 + "betBtn");
            Assert.Equal("0", game.txtInPlay.text);
            Assert.Empty(game.seatBetDict);
            Assert.True(TestClient.RunUntil(() => GameController.Instance.ticketID != null, 5));
            Assert.Equal(Constants.TICKET_SAVED + GameController.Instance.ticketID, game.txtMsg.text);
            Assert.Equal((start - 10).ToString(), game.balanceTxt.text);
            Assert.True(game.instructionPanel.gameObject.activeSelf);

            // Repeat lays the sent stake again; Clear refunds it.
            TestClient.Cmd("click " + G2 + "rebetBtn");
            Assert.Equal(10, game.seatBetDict["4"]);
            Assert.Equal((start - 20).ToString(), game.balanceTxt.text);
            TestClient.Cmd("click " + G2 + "clearBtn");
            Assert.Empty(game.seatBetDict);
            Assert.Equal((start - 10).ToString(), game.balanceTxt.text);

            // A random button (second: 4 numbers) stakes the chip on distinct numbers.
            TestClient.Cmd("click " + G2 + "secLeftRandom1");
            Assert.Equal(4, game.seatBetDict.Count);
            Assert.True(game.seatBetDict.Values.All(v => v == 5));
            Assert.Equal("20", game.txtInPlay.text);

            // Over the server's seat limit of 5000: a seat's chip gives the limit status; odds
            // (which check every odd number) also the alert. No stake is added.
            TestClient.Cmd("click " + G2 + "clearBtn");
            TestClient.Cmd("click " + G2 + "chip5000");
            TestClient.Cmd("click " + G2 + "BetContainer/7");
            TestClient.Cmd("click " + G2 + "BetContainer/7");
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            CloseAlert();
            TestClient.Cmd("click " + G2 + "oddsBtn");
            Assert.True(AlertSays(Constants.MAX_LIMIT_REACHED));
            Assert.Single(game.seatBetDict);
            Assert.Equal(5000, game.seatBetDict["7"]);

            // A group's own stake counts against the limit.
            System.Exception error = null;
            game.SendGroupBetRequest("AH", "AH", e => error = e);
            game.SendGroupBetRequest("AH", "AH", e => error = e);
            Assert.IsType<MaxLimitReachedException>(error);
            Assert.Equal(5000, game.groupBetDict["AH"]);

            // Mute silences the sounds; the print and auto-claim toggles change their settings.
            TestClient.Cmd("click " + G2 + "muteBtn");
            Assert.True(game.muteB);
            Assert.Equal(game.muteOn, game.muteBtn.GetComponent<UnityEngine.UI.Image>().sprite);
            bool print = UIManager.Instance.printTicket;
            TestClient.Cmd("click " + G2 + "printT");
            Assert.Equal(!print, UIManager.Instance.printTicket);
            bool auto = UIManager.Instance.autoClaim;
            TestClient.Cmd("click " + G2 + "autoClaimToggle");
            Assert.False(game.autoClaimToggle.interactable);
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.Equal(!auto, UIManager.Instance.autoClaim);
            TestClient.Cmd("click " + G2 + "autoClaimToggle");
            Assert.True(TestClient.RunUntil(() => game.autoClaimToggle.interactable, 5));
            Assert.Equal(auto, UIManager.Instance.autoClaim);
        }

        [Fact]
        public void BetsBeyondThePointsAreRefusedWithAStatusAndAlert()
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("poor", "poor"));
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed STW1");
            STW1.GameSpin game = null;
            Assert.True(TestClient.RunUntil(() => (game = Object.FindObjectOfType<STW1.GameSpin>()) != null
                && !string.IsNullOrEmpty(GameController.Instance.spinID), 10));
            TestClient.WaitForBetting(() => game.gameTime);

            // 10 points: chip 50 on a seat gives the status; odds with chip 5 (5 x 5) also the alert.
            TestClient.Cmd("click " + G1 + "chip50");
            TestClient.Cmd("click " + G1 + "BetContainer/1");
            Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.txtMsg.text);
            Assert.Equal("10", game.balanceTxt.text);
            TestClient.Cmd("click " + G1 + "chip5");
            TestClient.Cmd("click " + G1 + "oddsBtn");
            Assert.True(AlertSays("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR"));
            Assert.Empty(game.seatBetDict);
            CloseAlert();

            // Random 2 numbers with chip 10: one fits (partial), with the warning.
            TestClient.Cmd("click " + G1 + "chip10");
            TestClient.Cmd("click " + G1 + "secLeftRandom0");
            Assert.Single(game.seatBetDict);
            Assert.Equal("0", game.balanceTxt.text);
            Assert.True(AlertSays("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR"));

        }

        [Fact]
        public void Stw2RandomBetUsingMostOfThePointsIsWhole()
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("player1", "1234"));
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed STW2");
            STW2.GameSpin game = null;
            Assert.True(TestClient.RunUntil(() => (game = Object.FindObjectOfType<STW2.GameSpin>()) != null
                && !string.IsNullOrEmpty(GameController.Instance.spinID), 10));
            TestClient.WaitForBetting(() => game.gameTime);

            // 5000 points: four numbers at 1000 are a whole random bet, with no alert.
            CloseAlert();
            TestClient.Cmd("click " + G2 + "chip1000");
            TestClient.Cmd("click " + G2 + "secLeftRandom1");
            Assert.Equal(4, game.seatBetDict.Count);
            Assert.False(UIManager.Instance.alertDialog.activeSelf);
        }
    }
}
