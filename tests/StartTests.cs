/*
 * Exercises the session flow from program start: the login panel, login success and refusal,
 * remember-me persistence, opening rooms, and the two routes back to login (lag and server loss).
 * Each test restarts the client through TestClient.Start, and all of them read the visible state
 * through UIManager and the show command's output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The session jobs from the program's start: login panel, log in, remember me, sign up,
    /// open a game, lag and server stop back to login, quit.
    /// </summary>
    [Collection("server")]
    public class StartTests
    {
        /// <summary>
        /// The check is true only while the alert dialog is active with exactly this message.
        /// </summary>
        private static bool AlertSays(string text)
        {
            return UIManager.Instance.alertDialog.activeSelf
                && UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt.text == text;
        }

        [Fact]
        public void StartShowsLoginWithVersionAndSignUpOpensItsPanel()
        {
            TestClient.Start();
            UIManager ui = UIManager.Instance;
            Assert.True(ui.login.activeSelf);
            Assert.False(ui.header.gameObject.activeSelf);
            // show Canvas dumps the canvas fields as name: value text, so the version label is
            // matched as a substring.
            Assert.Contains("gameVersion0: V " + Application.version, TestClient.Cmd("show Canvas"));

            Assert.False(ui.signupPanel.activeSelf);
            TestClient.Cmd("call Canvas/login OnSignUp");
            Assert.True(ui.signupPanel.activeSelf);
        }

        [Fact]
        public void LogInOpensTheLobbyWithOnlyTheAssignedGames()
        {
            TestClient.Start();
            // The header must show the upper-case name and a balance of 5000.
            Assert.True(TestClient.LogInToLobby("player1", "1234"));
            TestClient.RunFor(0.2);

            Assert.False(UIManager.Instance.login.activeSelf);
            string header = TestClient.Cmd("show Canvas/header");
            Assert.Contains("PLAYER1", header);
            Assert.Contains("5000", header);
            LobbyCS lobby = UIManager.Instance.lobby.GetComponent<LobbyCS>();
            // Only active buttons are kept, in their hierarchy order, so both the set of assigned
            // games and their order are checked.
            Assert.Equal(new[] { "TC1", "STW1", "STW2", "DC1", "RT1" },
                lobby.gameButtons.Where(b => b.activeSelf).Select(b => b.name).ToArray());
        }

        [Fact]
        public void RefusedLogInShowsTheReasonAndKeepsTheLoginPanel()
        {
            TestClient.Start();
            // LogIn does not wait, so the alert is polled for instead.
            TestClient.LogIn("player1", "wrong");
            Assert.True(TestClient.RunUntil(() => AlertSays("Wrong password"), 10));
            Assert.True(UIManager.Instance.login.activeSelf);
            Assert.False(UIManager.Instance.header.gameObject.activeSelf);
        }

        [Fact]
        public void RememberMeFillsTheFieldsAtTheNextStartOnlyWhenToggledAndKeepsNoPlainPassword()
        {
            // Clearing the prefs removes any remember-me data left by earlier tests.
            PlayerPrefs.DeleteAll();
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("player1", "1234"));
            // Without the toggle, the restart leaves the name field empty.
            TestClient.Start();
            Assert.Contains("nameInput: \n", TestClient.Cmd("show Main Camera"));

            // The toggle is called by its method name as it stands.
            TestClient.Cmd("call Canvas RemeberToggle");
            Assert.True(TestClient.LogInToLobby("player1", "1234"));
            TestClient.Start();
            string fields = TestClient.Cmd("show Main Camera");
            Assert.Contains("nameInput: player1", fields);
            Assert.Contains("passInput: 1234", fields);
            Assert.True(UIManager.Instance.rememberMeT.isOn);
            // The password is restored, yet the prefs file does not hold it in plain text.
            Assert.DoesNotContain(",1234,", File.ReadAllText(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")));
        }

        [Fact]
        public void OpenGameReceivesInitAndAnUnknownRoomIsRefused()
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("demo", "demo"));
            // An unknown room is refused with an alert.
            TestClient.Cmd("call Canvas/lobby gamePlayBtnPressed XX9");
            Assert.True(TestClient.RunUntil(() => AlertSays("You are not authorized to join this room..."), 10));

            DC1.GameDC game = TestClient.OpenGame<DC1.GameDC>("DC1");
            string shown = TestClient.Cmd("show Canvas/GameDC");
            Assert.Contains("balanceTxt: " + Galnevio.GameController.Instance.balance, shown);
            // The timer text must be exactly two digits.
            Assert.Matches("txtTimer: \\d\\d", shown);
            Assert.True(game.singleBetLimit > 0);
        }

        [Fact]
        public void LagOverFiveSecondsDuringAGameGoesBackToLogin()
        {
            TestClient.Start();
            DC1.GameDC game = TestClient.OpenGame<DC1.GameDC>("DC1");
            // Waiting for a running countdown puts the lag into a game that is actually in
            // progress.
            Assert.True(TestClient.RunUntil(() => game.gameTime > 0, 40));

            // As the ping event would: SFSConnect.onPingPong -> GameController.OnPingPong.
            Galnevio.GameController.Instance.OnPingPong(6000);
            AssertBackToLogin();
        }

        [Fact]
        public void ServerStopGoesBackToLogin()
        {
            // A separate server on its own ports can be stopped without affecting the shared
            // fixture server. The client's port is redirected to it before logging in.
            GameServer.Server server = new GameServer.Server(9934, 9098, ServerFixture.RoundSeconds);
            server.Start();
            TestClient.Start();
            Galnevio.SFSConnect.Instance.port = 9934;
            Assert.True(TestClient.LogInToLobby("demo", "demo"));

            server.Stop();
            // The client's output is captured while waiting for the alert, so the absence of
            // exceptions can be checked afterwards.
            string printed = TestClient.Printed(() => Assert.True(TestClient.RunUntil(() => AlertSays("Unable to connect server..."), 10)));
            AssertBackToLogin();
            // In the lobby no game is open to be told, and nothing throws.
            Assert.DoesNotContain("Exception", printed);
        }

        [Fact]
        public void QuitFromTheLobbyLeavesNoException()
        {
            TestClient.Start();
            Assert.True(TestClient.LogInToLobby("player1", "1234"));
            TextWriter stdout = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                // Resetting the player serves as quitting here, and its output is captured so that
                // no exception text may appear in it.
                Player.Reset();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.DoesNotContain("Exception", log.ToString());
        }

        /// <summary>
        /// Both the lag test and the server-stop test must end on the login panel, with the lobby
        /// and header hidden and the connection alert shown.
        /// </summary>
        private static void AssertBackToLogin()
        {
            UIManager ui = UIManager.Instance;
            Assert.True(ui.login.activeSelf);
            Assert.False(ui.lobby.activeSelf);
            Assert.False(ui.header.gameObject.activeSelf);
            Assert.True(AlertSays("Unable to connect server..."));
        }
    }
}
