/*
 * Opens the boardless ABC1 and TFC1 games through the test client and checks the shown balance,
 * the countdown, the result reaching the history, and the room id.
 */
using Xunit;

namespace Tests
{
    /// <summary>
    /// ABC1, AB1, TFC1 and HR1 have no boards in the project: a player opens them and follows
    /// their rounds.
    /// </summary>
    [Collection("server")]
    public class BoardlessGamesTests
    {
        [Fact]
        public void AGameWithoutBoardFollowsTheRoundsToTheDrawAndItsHistory()
        {
            TestClient.Start();
            ABC1.GameAB game = TestClient.OpenGame<ABC1.GameAB>("ABC1");
            // On opening, the balance text mirrors GameController's balance.
            Assert.Equal(Galnevio.GameController.Instance.balance.ToString(), game.balanceTxt.text);
            int start = int.Parse(game.txtTimer.text);
            TestClient.RunFor(1.5);
            Assert.True(int.Parse(game.txtTimer.text) < start);

            // Waits up to a full round plus 5 s for a result; at that moment the timer must read
            // 00 and the newest history entry must equal the result.
            Assert.True(TestClient.RunUntil(() => game.Result.text != "", ServerFixture.RoundSeconds + 5));
            Assert.Equal("00", game.txtTimer.text);
            Assert.Equal(game.Result.text, game.gamePlayHis[0].text);

            // The result clears within 20 s as the next round starts, by which time a room id is
            // shown.
            Assert.True(TestClient.RunUntil(() => game.Result.text == "", 20));
            Assert.NotEqual("", game.txtRoomID.text);
        }

        [Fact]
        public void TheOtherBoardlessGamesOpenThroughTheSameComponent()
        {
            TestClient.Start();
            TFC1.GameTFC game = TestClient.OpenGame<TFC1.GameTFC>("TFC1");
            Assert.Equal(Galnevio.GameController.Instance.balance.ToString(), game.balanceTxt.text);
        }
    }
}
