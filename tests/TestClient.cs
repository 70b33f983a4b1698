using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The stand-in game server on 127.0.0.1, started once for all tests, with short rounds.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const int RoundSeconds = 20;
        public readonly GameServer.Server Server = new GameServer.Server(9933, 9097, RoundSeconds);

        public ServerFixture()
        {
            if (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") == null)
            {
                Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
            }
            // Power spins only where a test asks for one, so that the other rounds' wins are known.
            Server.PowerSpinOdds = 0;
            Server.Start();
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    /// <summary>
    /// The client as the start joins it, driven frame by frame in real time.
    /// </summary>
    public static class TestClient
    {
        public static void Start()
        {
            if (Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") == null)
            {
                Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", System.IO.Path.GetTempFileName());
            }
            Player.Reset();
            Program.Setup();
            RunFor(0.2);
        }

        public static void RunFor(double seconds)
        {
            RunUntil(() => false, seconds);
        }

        public static bool RunUntil(Func<bool> done, double timeoutSeconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            while (clock.Elapsed.TotalSeconds < timeoutSeconds)
            {
                Thread.Sleep(10);
                double now = clock.Elapsed.TotalSeconds;
                Player.Frame((float)(now - last));
                last = now;
                if (done())
                {
                    return true;
                }
            }
            return done();
        }

        public static string Cmd(string line)
        {
            return Player.Command(line);
        }

        public static void LogIn(string name, string password)
        {
            Cmd("type Main Camera/nameInput " + name);
            Cmd("type Main Camera/passInput " + password);
            Cmd("key Return");
        }

        public static bool LogInToLobby(string name, string password)
        {
            LogIn(name, password);
            return RunUntil(() => UIManager.Instance.header.gameObject.activeSelf, 10);
        }

        /// <summary>
        /// Opens a game from the lobby and waits for its init.
        /// </summary>
        public static T OpenGame<T>(string room) where T : Component
        {
            Assert.True(LogInToLobby("demo", "demo"));
            Cmd("call Canvas/lobby gamePlayBtnPressed " + room);
            T game = null;
            Assert.True(RunUntil(() => (game = UnityEngine.Object.FindObjectOfType<T>()) != null
                && Galnevio.GameController.Instance.spinID != null && Galnevio.GameController.Instance.spinID != "", 10));
            return game;
        }
        /// <summary>
        /// Waits for a round with time enough to bet before stop_betting.
        /// </summary>
        public static void WaitForBetting(Func<int> gameTime)
        {
            Assert.True(RunUntil(() => gameTime() >= 14, 45));
        }

        /// <summary>
        /// What the client prints (Debug.Log, tickets) while `run` runs.
        /// </summary>
        public static string Printed(Action run)
        {
            System.IO.TextWriter console = Console.Out;
            System.IO.StringWriter copy = new System.IO.StringWriter();
            Console.SetOut(System.IO.TextWriter.Synchronized(copy));
            try
            {
                run();
            }
            finally
            {
                Console.SetOut(console);
            }
            return copy.ToString();
        }

        public static bool AlertShows(string text)
        {
            return UIManager.Instance.alertDialog.activeSelf
                && UIManager.Instance.alertDialog.GetComponent<AlertDialog>().messageTxt.text == text;
        }
    }
}
