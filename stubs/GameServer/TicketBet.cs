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

        /// <summary>The seats as the client sent them, comma-joined (one seat for a single bet).</summary>
        public string SeatList
        {
            get { return string.Join(",", Seats); }
        }

        public void Settle(string game, string lucky, int psv)
        {
            Win = 0;
            WinSeatLength = 0;
            foreach (string seat in Seats)
            {
                if (GameRules.Matches(game, seat, lucky))
                {
                    Win = (long)Stake * GameRules.Multiplier * psv;
                    WinSeatLength = seat.Length;
                    return;
                }
            }
        }
    }
}
