// Part of the stand-in game server: a user from users.txt with the balance and auto-claim state of this run.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    internal class UserAccount
    {
        public string Name;
        public string Password;
        public long Balance;
        public List<string> Games = new List<string>();
        public bool AutoClaim;

        /// <summary>Reads name,password,balance,games lines; blank lines and lines starting with '#' are skipped.</summary>
        public static Dictionary<string, UserAccount> Load(string path)
        {
            Dictionary<string, UserAccount> users = new Dictionary<string, UserAccount>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] parts = line.Split(',');
                UserAccount u = new UserAccount();
                u.Name = parts[0].Trim();
                u.Password = parts.Length > 1 ? parts[1].Trim() : "";
                u.Balance = parts.Length > 2 ? long.Parse(parts[2].Trim()) : 0;
                if (parts.Length > 3)
                {
                    u.Games.AddRange(parts[3].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                }
                users[u.Name] = u;
            }
            return users;
        }
    }
}
