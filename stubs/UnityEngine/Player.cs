// Part of the Unity stand-in: the player loop (stand-in-only API used by the start and the tests).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        private const float FrameSeconds = 1f / 60f;
        private static bool running;
        private static bool quitRequested;
        private static float waitUntil;

        public static void Run()
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();

            running = true;
            quitRequested = false;
            waitUntil = 0f;
            Stopwatch clock = Stopwatch.StartNew();
            double startReal = Time.realtime;
            double lastFrame = 0;
            try
            {
                while (!quitRequested)
                {
                    double now = clock.Elapsed.TotalSeconds;
                    Time.realtime = (float)(startReal + now);
                    if (Time.realtime >= waitUntil)
                    {
                        string line;
                        if (lines.TryTake(out line))
                        {
                            ConsoleCommands.Execute(line);
                        }
                        else if (lines.IsCompleted)
                        {
                            break;
                        }
                    }
                    if (quitRequested) break;
                    RunFrame((float)(now - lastFrame));
                    lastFrame = now;
                    double sleep = lastFrame + FrameSeconds - clock.Elapsed.TotalSeconds;
                    if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
                Quit();
            }
            finally
            {
                running = false;
            }
        }

        public static void Frame(float seconds)
        {
            Time.realtime += seconds;
            RunFrame(seconds);
        }

        public static string Command(string line)
        {
            Output.BeginCapture();
            try
            {
                ConsoleCommands.Execute(line);
            }
            finally
            {
                line = Output.EndCapture();
            }
            return line;
        }

        public static void Reset()
        {
            Engine.DestroyAllNow();
            Scheduler.Clear();
            SceneManagement.SceneManager.Clear();
            EventSystems.EventSystem.Clear();
            PlayerPrefs.ClearCache();
            Input.Clear();
            Time.currentTime = 0f;
            Time.currentDelta = 0f;
            Time.realtime = 0f;
            waitUntil = 0f;
            quitRequested = false;
        }

        internal static void RunFrame(float seconds)
        {
            Scheduler.frameCount++;
            Time.currentDelta = seconds;
            Time.currentTime += seconds;
            Input.BeginFrame();
            Engine.RunStarts();
            Engine.RunUpdates();
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            Engine.ProcessDestroys();
        }

        internal static void Wait(float seconds)
        {
            if (running)
            {
                waitUntil = Time.realtime + seconds;
                return;
            }
            float elapsed = 0f;
            while (elapsed < seconds - 1e-6f)
            {
                float step = Math.Min(FrameSeconds, seconds - elapsed);
                Frame(step);
                elapsed += step;
            }
        }

        internal static void RequestQuit()
        {
            quitRequested = true;
        }

        private static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.DestroyAllNow();
        }
    }
}
