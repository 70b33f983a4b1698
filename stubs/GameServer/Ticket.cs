// Part of the stand-in game server: a saved ticket with its stakes and its outcome.
using System;
using System.Collections.Generic;

namespace GameServer
{
    internal class Ticket
    {
        public int Id;
        public UserAccount User;
        public string Game;
        public int GameId;
        public bool Grouped;
        public List<TicketBet> Bets = new List<TicketBet>();
        public DateTime Time;
        public string DrawTime;
        public long StartChips;
        public long EndChips;
        public string Lucky = "";
        public int Psv = 1;
        public bool Drawn;
        public bool Claimed;
        public bool Cancelled;

        public int Stake
        {
            get
            {
                int sum = 0;
                foreach (TicketBet b in Bets)
                {
                    sum += b.Stake;
                }
                return sum;
            }
        }

        public long Win
        {
            get
            {
                long sum = 0;
                if (!Cancelled)
                {
                    foreach (TicketBet b in Bets)
                    {
                        sum += b.Win;
                    }
                }
                return sum;
            }
        }

        public void Settle(string lucky, int psv)
        {
            Lucky = lucky;
            Psv = psv;
            Drawn = true;
            foreach (TicketBet b in Bets)
            {
                b.Settle(Game, lucky, psv);
            }
        }
    }
}
