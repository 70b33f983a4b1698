// Part of the Unity stand-in: application paths, version and OpenURL (printed: there is no browser).
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                string dir = entry != null ? Path.GetDirectoryName(entry.Location) : AppDomain.CurrentDomain.BaseDirectory;
                return dir.TrimEnd('/', '\\').Replace('\\', '/');
            }
        }

        /// <summary>
        /// Fixed here; Unity returns the project's player-settings values for version and
        /// identifier.
        /// </summary>
        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.terminal.client"; }
        }

        public static void OpenURL(string url)
        {
            Output.WriteLine("OpenURL: " + url);
        }
    }
}
