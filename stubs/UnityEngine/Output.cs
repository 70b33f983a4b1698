// Part of the Unity stand-in: standard output for Debug.Log and the console, with capture for Player.Command.
using System;
using System.Text;

namespace UnityEngine
{
    internal static class Output
    {
        private static readonly object gate = new object();
        private static StringBuilder capture;

        internal static void WriteLine(string line)
        {
            lock (gate)
            {
                Console.Out.WriteLine(line);
                Console.Out.Flush();
                if (capture != null) capture.Append(line).Append('\n');
            }
        }

        internal static void BeginCapture()
        {
            lock (gate) capture = new StringBuilder();
        }

        internal static string EndCapture()
        {
            lock (gate)
            {
                string s = capture != null ? capture.ToString() : "";
                capture = null;
                return s;
            }
        }
    }
}
