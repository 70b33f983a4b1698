// Part of the stand-in game server: one line per request or response on stdout.
using System;
using System.Text.RegularExpressions;
using Sfs2X.Entities.Data;

namespace GameServer
{
    internal static class Log
    {
        static readonly object gate = new object();

        public static void Line(string text)
        {
            lock (gate)
            {
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
            }
        }

        public static string Flat(ISFSObject o)
        {
            if (o == null)
            {
                return "{}";
            }
            return Regex.Replace(o.GetDump(), @"\s+", " ").Trim();
        }
    }
}
