// Part of the stand-in game server: a game room (named by its game code) with its round clock and draws.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameServer
{
    internal class Room
    {
        readonly Server server;
        public readonly int Id;
        public readonly string Name;
        public int Sec;
        public bool Betting;
        public int PauseLeft;
        public int GameId;
        public int SpinNo;
        public string NextSpin;
        public List<DrawRecord> Draws = new List<DrawRecord>();

        public Room(Server server, int id, string name)
        {
            this.server = server;
            Id = id;
            Name = name;
        }

        public void NewRound()
        {
            GameId = server.NextGameId();
            SpinNo++;
            Sec = server.RoundSeconds;
            Betting = true;
            NextSpin = DateTime.Now.AddSeconds(Sec).ToString("HH:mm:ss");
        }

        /// <summary>One second of the clock: stop_betting at StopSec, the draw at 0, reset after the spin pause.</summary>
        public void Tick()
        {
            if (Betting)
            {
                Sec--;
                if (Sec == server.StopSec)
                {
                    foreach (ClientSession s in server.Members(this))
                    {
                        s.SendExt("stop_betting", SFSObject.NewInstance());
                    }
                }
                if (Sec <= 0)
                {
                    Sec = 0;
                    Betting = false;
                    PauseLeft = Math.Max(server.PauseSeconds, GameRules.SpinSeconds(Name));
                    Draw();
                }
            }
            else if (--PauseLeft <= 0)
            {
                NewRound();
                foreach (ClientSession s in server.Members(this))
                {
                    ISFSObject r = SFSObject.NewInstance();
                    r.PutText("rules", GameRules.Rules);
                    r.PutInt("single_bet_limit", GameRules.SingleLimit);
                    r.PutInt("double_bet_limit", GameRules.DoubleLimit);
                    r.PutInt("triple_bet_limit", GameRules.TripleLimit);
                    r.PutInt("spin_no", SpinNo);
                    r.PutInt("sec", Sec);
                    r.PutLong("game_id", GameId);
                    r.PutText("next_spin", NextSpin);
                    s.SendExt("reset", r);
                }
            }
        }

        void Draw()
        {
            int psv;
            DrawRecord d = new DrawRecord();
            d.GameId = GameId;
            d.Time = DateTime.Now;
            d.TimeText = NextSpin;
            d.Lucky = GameRules.Draw(Name, server.Rnd, server.PowerSpinOdds, out psv);
            d.Psv = psv;
            Draws.Insert(0, d);
            Log.Line("draw " + Name + " game " + GameId + " lucky " + d.Lucky + " psv " + psv);

            // Settle the round's tickets; auto-claim users are credited at once.
            List<Ticket> round = server.TicketsOfRound(Name, GameId);
            foreach (Ticket t in round)
            {
                t.Settle(d.Lucky, psv);
                if (!t.Cancelled && t.Win > 0 && t.User.AutoClaim)
                {
                    t.User.Balance += t.Win;
                    t.Claimed = true;
                }
            }

            foreach (ClientSession s in server.Members(this))
            {
                ISFSObject p = SFSObject.NewInstance();
                p.PutInt("psv", psv);
                p.PutText("tc", d.Lucky);
                long single = 0, dbl = 0, triple = 0;
                foreach (Ticket t in round)
                {
                    if (t.User != s.User || t.Cancelled)
                    {
                        continue;
                    }
                    foreach (TicketBet b in t.Bets)
                    {
                        if (b.WinSeatLength == 1)
                        {
                            single += b.Win;
                        }
                        else if (b.WinSeatLength == 2)
                        {
                            dbl += b.Win;
                        }
                        else
                        {
                            triple += b.Win;
                        }
                    }
                }
                if (single + dbl + triple > 0)
                {
                    p.PutInt("win", (int)(single + dbl + triple));
                    p.PutInt("single_bet_won", (int)single);
                    p.PutInt("double_bet_won", (int)dbl);
                    p.PutInt("triple_bet_won", (int)triple);
                    p.PutInt("balance", (int)s.User.Balance);
                }
                p.PutInt("gid", GameId);
                p.PutSFSArray("lucky_nos", History());
                s.SendExt("lucky", p);
            }
        }

        /// <summary>The newest draws (at most 6), newest first, as {time, lucky_no, bonus}.</summary>
        public ISFSArray History()
        {
            ISFSArray a = SFSArray.NewInstance();
            for (int i = 0; i < Draws.Count && i < 6; i++)
            {
                ISFSObject o = SFSObject.NewInstance();
                o.PutText("time", Draws[i].TimeText);
                o.PutText("lucky_no", Draws[i].Lucky);
                o.PutInt("bonus", Draws[i].Psv);
                a.AddSFSObject(o);
            }
            return a;
        }

        public ISFSObject Init(ClientSession s)
        {
            ISFSObject p = SFSObject.NewInstance();
            p.PutInt("id", s.UserId);
            p.PutInt("balance", (int)s.User.Balance);
            p.PutInt("inPlay", 0);
            p.PutInt("sec", Sec);
            p.PutInt("spin_no", SpinNo);
            p.PutSFSArray("result", History());
            p.PutText("rules", GameRules.Rules);
            p.PutInt("single_bet_limit", GameRules.SingleLimit);
            p.PutInt("double_bet_limit", GameRules.DoubleLimit);
            p.PutInt("triple_bet_limit", GameRules.TripleLimit);
            p.PutBool("power_spin_mode", false);
            p.PutInt("power_spin_value", 1);
            ISFSArray prizes = SFSArray.NewInstance();
            for (int section = 1; section <= 3; section++)
            {
                ISFSObject o = SFSObject.NewInstance();
                o.PutInt("prize", GameRules.Multiplier);
                o.PutInt("section", section);
                prizes.AddSFSObject(o);
            }
            p.PutSFSArray("prize_chips", prizes);
            p.PutLong("game_id", GameId);
            p.PutBool("started", true);
            p.PutText("next_spin", NextSpin);
            p.PutBool("auto_claim", s.User.AutoClaim);
            return p;
        }
    }
}
