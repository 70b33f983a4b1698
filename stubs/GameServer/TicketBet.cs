// Part of the stand-in game server: one stake of a ticket, on a single seat or on a group of seats.
using System.Collections.Generic;

namespace GameServer
{
    internal class TicketBet
    {
        public string GroupId = "";
        public List<string> Seats = new List<string>();
        public int Stake;
        public long Win;
        public int WinSeatLength;

        /// <summary>The stake spread over the seats in whole chips (the first seats take the remainder).</summary>
        public int Share(int index)
        {
            int n = Seats.Count;
            return Stake / n + (index < Stake % n ? 1 : 0);
        }

        public long Prize(int index)
        {
            return Win > 0 ? (long)Share(index) * GameRules.Multiplier : 0;
        }

        public void Settle(string game, string lucky)
        {
            Win = 0;
            WinSeatLength = 0;
            foreach (string seat in Seats)
            {
                if (GameRules.Matches(game, seat, lucky))
                {
                    Win = (long)Stake * GameRules.Multiplier;
                    WinSeatLength = seat.Length;
                    return;
                }
            }
        }
    }
}
