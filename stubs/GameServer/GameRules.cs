// Part of the stand-in game server: the plain rule shared by every game, and each game's lucky-number format.
// Payout: a stake on the drawn seat, or on a group holding the drawn seat, wins stake x Multiplier (9)
// x the round's power-spin value (psv), in every game. TC1/TC2/DC1/AB1 seats match the end of the
// drawn digits (single = last digit, double = last two, triple = all three); every other game matches
// the seat exactly (RT1 "37" is "00").
// The win is reported as single/double/triple by the length (1/2/3+) of the seat that matched.
using System;

namespace GameServer
{
    internal static class GameRules
    {
        public const int Multiplier = 9;
        public const int SingleLimit = 5000;
        public const int DoubleLimit = 5000;
        public const int TripleLimit = 5000;
        public const string Rules = "Stand-in rules: a stake on the drawn seat, or on a group holding it, wins 9 times the stake, twice that on a power spin.";

        public static readonly string[] Codes =
            { "TC1", "TC2", "STW1", "STW2", "DC1", "JJ1", "JJ2", "JJ3", "SC1", "FC1", "RT1", "ABC1", "TFC1", "HR1", "AB1" };

        /// <summary>Draws a lucky number in the game's format; psv is the power-spin value (2 one draw in powerSpinOdds, else 1).</summary>
        public static string Draw(string game, Random rnd, int powerSpinOdds, out int psv)
        {
            psv = powerSpinOdds > 0 && rnd.Next(powerSpinOdds) == 0 ? 2 : 1;
            switch (game)
            {
                case "TC1":
                case "TC2":
                    return rnd.Next(1000).ToString("D3");
                case "DC1":
                case "AB1":
                    return rnd.Next(100).ToString("D2");
                case "STW1":
                case "STW2":
                    return rnd.Next(10).ToString();
                case "JJ1":
                case "JJ2":
                case "JJ3":
                    return rnd.Next(3).ToString() + rnd.Next(4);
                case "SC1":
                    return rnd.Next(4).ToString() + rnd.Next(4);
                case "FC1":
                    return rnd.Next(4).ToString() + rnd.Next(13);
                case "RT1":
                    int n = rnd.Next(38);
                    return n == 37 ? "00" : n.ToString();
                case "ABC1":
                    return rnd.Next(2).ToString() + rnd.Next(4) + rnd.Next(13);
                case "TFC1":
                    return rnd.Next(6).ToString() + rnd.Next(4);
                default:
                    return (rnd.Next(8) + 1).ToString();
            }
        }

        /// <summary>How long the game's spin shows after the draw, where it outlasts the spin pause:
        /// the Spin2Win wheel (STW1/STW2) shows its win 13 s after the draw and ends at 16 s.</summary>
        public static int SpinSeconds(string game)
        {
            return game == "STW1" || game == "STW2" ? 16 : 0;
        }

        public static bool Matches(string game, string seat, string lucky)
        {
            if (string.IsNullOrEmpty(seat) || string.IsNullOrEmpty(lucky))
            {
                return false;
            }
            switch (game)
            {
                case "TC1":
                case "TC2":
                case "DC1":
                case "AB1":
                    return seat.Length <= lucky.Length && lucky.EndsWith(seat, StringComparison.Ordinal);
                case "RT1":
                    return seat == lucky || (seat == "37" && lucky == "00");
                default:
                    return seat == lucky;
            }
        }
    }
}
