using System;
using System.IO;
using Galnevio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Jeeto Joker (JJ1 and JJ3) opened from the lobby and played against the stand-in server.
    /// </summary>
    [Collection("server")]
    public class JeetoJokerTests
    {
        const string JJ1 = "Canvas/GameJJ_PS/";
        const string JJ3 = "Canvas/GameJJ3/";

        [Fact]
        public void JJ1RowBetsAreSavedAsATicketDrawnWonAndClaimed()
        {
            TestClient.Start();
            JJ1.GameJoker game = TestClient.OpenGame<JJ1.GameJoker>("JJ1");
            TestClient.WaitForBetting(() => game.gameTime);
            int balance = game.balance;

            // One chip on each row covers all twelve cards, so the draw wins 100 x 9.
            TestClient.Cmd("call " + JJ1 + "chip100 OnClick");
            foreach (string row in new[] { "AH", "AS", "AD", "AC" })
            {
                TestClient.Cmd("click " + JJ1 + "rowButtonPanel/" + row);
            }
            Assert.Equal("400", game.txtInPlay.text);
            string printed = TestClient.Printed(() =>
            {
                TestClient.Cmd("click " + JJ1 + "betBtn");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            });
            string ticket = GameController.Instance.ticketID;
            Assert.Equal(Constants.TICKET_SAVED + ticket, game.txtMsg.text);
            Assert.Contains("Ticket ID: " + ticket, printed);
            Assert.Contains("Total Point : 400", printed);
            // Each row is printed once, by its name, with its whole stake.
            Assert.Contains("AH          100", printed);
            Assert.Contains("AD          100", printed);
            Assert.Equal((balance - 400).ToString(), game.Balance.text);
            Assert.Equal("0", game.txtInPlay.text);

            // Once betting has closed, a click stakes nothing.
            Assert.True(TestClient.RunUntil(() => game.gameTime <= 4, 25));
            TestClient.Cmd("click " + JJ1 + "betButtonContainer/00");
            Assert.Equal("0", game.txtInPlay.text);

            // The draw waits for the countdown, then the wheel shows the win.
            Assert.True(TestClient.RunUntil(() => game.winTxt.text == "900" && game.txtMsg.text == Constants.YOU_WIN, 25));

            TestClient.Cmd("type " + JJ1 + "ticketIDF " + ticket);
            TestClient.Cmd("click " + JJ1 + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.TICKET_CLAIMED, 5));
            Assert.Equal((balance - 400 + 900).ToString(), game.Balance.text);
            Assert.Equal(string.Empty, game.ticketIDF.text);

            // The same ticket cannot be claimed twice.
            TestClient.Cmd("type " + JJ1 + "ticketIDF " + ticket);
            TestClient.Cmd("click " + JJ1 + "claimBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text == Constants.INVALID_CLAIM, 5));

            // The next round offers Repeat, which lays the last ticket's stakes again.
            TestClient.WaitForBetting(() => game.gameTime);
            TestClient.Cmd("click " + JJ1 + "rebetBtn");
            Assert.Equal("400", game.txtInPlay.text);
            TestClient.Cmd("click " + JJ1 + "clearBtn");
        }

        [Fact]
        public void JJ1StakesAreCheckedAgainstTheLimitAndTheBalanceAndUndoneOrCleared()
        {
            TestClient.Start();
            JJ1.GameJoker game = TestClient.OpenGame<JJ1.GameJoker>("JJ1");
            TestClient.WaitForBetting(() => game.gameTime);
            int balance = game.balance;

            // Over 10000 on one card: refused with the status and the alert.
            TestClient.Cmd("call " + JJ1 + "chip5000 OnClick");
            TestClient.Cmd("click " + JJ1 + "betButtonContainer/00");
            TestClient.Cmd("click " + JJ1 + "betButtonContainer/00");
            TestClient.Cmd("click " + JJ1 + "betButtonContainer/00");
            Assert.Equal(10000, game.seatBetDict["00"]);
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);
            Assert.True(TestClient.AlertShows(Constants.MAX_LIMIT_REACHED));

            // Doubling a stake over the limit leaves it as it is.
            TestClient.Cmd("click " + JJ1 + "doubleUpBtn");
            Assert.Equal(10000, game.seatBetDict["00"]);
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);

            // Undo takes the seat's last chip back.
            TestClient.Cmd("call " + JJ1 + "betButtonContainer/00 Undo");
            Assert.Equal(5000, game.seatBetDict["00"]);
            Assert.Equal((balance - 5000).ToString(), game.Balance.text);

            // Chips beyond the balance: refused with the top-up alert.
            string[] seats = { "01", "02", "03", "10", "11", "12", "13", "20", "21", "22", "23" };
            int s = 0;
            while (game.balance >= 5000)
            {
                TestClient.Cmd("click " + JJ1 + "betButtonContainer/" + seats[s]);
                if (game.seatBetDict[seats[s]] == 10000)
                {
                    s++;
                }
            }
            int left = game.balance;
            TestClient.Cmd("click " + JJ1 + "betButtonContainer/" + seats[s]);
            Assert.Equal(left, game.balance);
            Assert.Equal(Constants.NOT_ENOUGH_POINTS, game.txtMsg.text);
            Assert.True(TestClient.AlertShows("NOT ENOUGH POINTS AND TOP UP YOUR ACCOUNT OR CONTACT ADMINISTATOR"));

            // Clear gives every stake back.
            TestClient.Cmd("click " + JJ1 + "clearBtn");
            Assert.Equal(balance, game.balance);
            Assert.Equal("0", game.txtInPlay.text);
            Assert.Empty(game.seatBetDict);
        }

        [Fact]
        public void JJ1GroupLimitDoubleAndRepeatKeepToTheStakes()
        {
            TestClient.Start();
            JJ1.GameJoker game = TestClient.OpenGame<JJ1.GameJoker>("JJ1");
            TestClient.WaitForBetting(() => game.gameTime);
            int balance = game.balance;

            // A group's own chips count toward its limit.
            TestClient.Cmd("call " + JJ1 + "chip5000 OnClick");
            TestClient.Cmd("click " + JJ1 + "rowButtonPanel/AH");
            TestClient.Cmd("click " + JJ1 + "rowButtonPanel/AH");
            TestClient.Cmd("click " + JJ1 + "rowButtonPanel/AH");
            Assert.Equal(10000, game.groupBetDict["AH"]);
            Assert.Equal(Constants.MAX_LIMIT_REACHED, game.txtMsg.text);

            // Double doubles and charges the stakes that stay within the limit.
            TestClient.Cmd("call " + JJ1 + "chip100 OnClick");
            TestClient.Cmd("click " + JJ1 + "betButtonContainer/01");
            TestClient.Cmd("click " + JJ1 + "doubleUpBtn");
            Assert.Equal(200, game.seatBetDict["01"]);
            Assert.Equal(10000, game.groupBetDict["AH"]);
            Assert.Equal("10200", game.txtInPlay.text);
            Assert.Equal((balance - 10200).ToString(), game.Balance.text);

            // Repeat lays the last ticket's stakes: its group alone, not the earlier ticket's card.
            TestClient.Cmd("click " + JJ1 + "betBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            string first = game.txtMsg.text;
            TestClient.Cmd("click " + JJ1 + "rowButtonPanel/AS");
            TestClient.Cmd("click " + JJ1 + "betBtn");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text != first && game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            // A stake laid before Repeat is taken off, not kept at 0 for the next ticket.
            TestClient.Cmd("click " + JJ1 + "rowButtonPanel/AD");
            TestClient.Cmd("click " + JJ1 + "rebetBtn");
            Assert.Empty(game.seatBetDict);
            Assert.Equal("AS", Assert.Single(game.groupBetDict).Key);
            Assert.Equal(100, game.groupBetDict["AS"]);
            Assert.Equal("100", game.txtInPlay.text);
        }

        [Fact]
        public void JJ3KeyboardMovesDoublesAndBetsAndItsTicketListsTheCards()
        {
            TestClient.Start();
            JJ3.GameJoker game = TestClient.OpenGame<JJ3.GameJoker>("JJ3");
            TestClient.WaitForBetting(() => game.gameTime);
            Assert.Contains("JJ", game.txtRoomID.text);

            TestClient.Cmd("call " + JJ3 + "chip10 OnClick");
            TestClient.Cmd("click " + JJ3 + "betButtonContainer/12");
            TestClient.Cmd("click " + JJ3 + "columnButtonPanel/AK");

            // The arrow keys move the amount field from card to card.
            TestClient.Cmd("call " + JJ3 + "betButtonContainer/11 numberSelection");
            TestClient.Cmd("key RightArrow");
            TestClient.RunFor(0.1);
            Assert.Equal("inputField", EventSystem.current.currentSelectedGameObject.name);
            Assert.Equal("21", EventSystem.current.currentSelectedGameObject.transform.parent.name);

            TestClient.Cmd("key D");
            TestClient.RunFor(0.1);
            Assert.Equal(20, game.seatBetDict["12"]);
            Assert.Equal(20, game.groupBetDict["AK"]);
            Assert.Equal("40", game.txtInPlay.text);

            string printed = TestClient.Printed(() =>
            {
                TestClient.Cmd("key Return");
                Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            });
            Assert.Contains("Total Point : 40", printed);
            Assert.Contains("QD         20", printed);
            Assert.Contains("AK          20", printed);

            // Esc closes the game and goes back to the lobby.
            TestClient.Cmd("key Escape");
            Assert.True(TestClient.RunUntil(() => UnityEngine.Object.FindObjectOfType<JJ3.GameJoker>() == null, 5));
        }

        [Fact]
        public void JJ3DoubleAndRepeatKeepToTheStakes()
        {
            TestClient.Start();
            JJ3.GameJoker game = TestClient.OpenGame<JJ3.GameJoker>("JJ3");
            TestClient.WaitForBetting(() => game.gameTime);
            int balance = game.balance;

            // Double doubles and charges the stakes that stay within the limit.
            TestClient.Cmd("call " + JJ3 + "chip100 OnClick");
            TestClient.Cmd("click " + JJ3 + "betButtonContainer/01");
            TestClient.Cmd("call " + JJ3 + "chip5000 OnClick");
            TestClient.Cmd("click " + JJ3 + "betButtonContainer/00");
            TestClient.Cmd("click " + JJ3 + "betButtonContainer/00");
            TestClient.Cmd("key D");
            TestClient.RunFor(0.1);
            Assert.Equal(200, game.seatBetDict["01"]);
            Assert.Equal(10000, game.seatBetDict["00"]);
            Assert.Equal("10200", game.txtInPlay.text);
            Assert.Equal((balance - 10200).ToString(), game.Balance.text);

            // Repeat lays the last ticket's stakes: its group alone, not the earlier ticket's cards.
            TestClient.Cmd("click " + JJ3 + "betButton");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            string first = game.txtMsg.text;
            TestClient.Cmd("call " + JJ3 + "chip100 OnClick");
            TestClient.Cmd("click " + JJ3 + "columnButtonPanel/AQ");
            TestClient.Cmd("click " + JJ3 + "betButton");
            Assert.True(TestClient.RunUntil(() => game.txtMsg.text != first && game.txtMsg.text.StartsWith(Constants.TICKET_SAVED), 5));
            TestClient.Cmd("click " + JJ3 + "columnButtonPanel/AK");
            TestClient.Cmd("click " + JJ3 + "rebetBtn");
            Assert.Empty(game.seatBetDict);
            Assert.Equal("AQ", Assert.Single(game.groupBetDict).Key);
            Assert.Equal(100, game.groupBetDict["AQ"]);
            Assert.Equal("100", game.txtInPlay.text);
        }
    }
}
