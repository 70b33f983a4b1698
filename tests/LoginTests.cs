using Xunit;

namespace Tests
{
    [Collection("server")]
    public class LoginTests
    {
        [Fact]
        public void LogInOpensTheLobbyWithUserAndBalance()
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("demo", "demo"));
            string header = TestClient.Cmd("show Canvas/header");
            Assert.Contains("DEMO", header);
            Assert.Contains("100000", header);
        }
    }
}
