// Part of the stand-in game server: the extension requests (spawn, bets, claims, cancel, auto-claim).
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace GameServer
{
    internal class TicketDesk
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1);
        readonly Server server;

        public TicketDesk(Server server)
        {
            this.server = server;
        }

        /// <summary>Runs one extension request (called under Server.Sync).</summary>
        public void Handle(ClientSession s, Room room, string cmd, ISFSObject p)
        {
            switch (cmd)
            {
                case "PRINTER_SPAWN_ME":
                    if (room == null)
                    {
                        Log.Line("   ignored: no room joined");
                        return;
                    }
                    s.SendExt("init", room.Init(s));
                    break;
                case "PRINTER_BET":
                case "bet":
                    Bet(s, room, p);
                    break;
                case "PRINTER_CLAIM_TICKET":
                    Claim(s, p);
                    break;
                case "PRINTER_DELETE":
                    Delete(s, p);
                    break;
                case "PRINTER_AUTO_CLAIM":
                    s.User.AutoClaim = Bool(p, "auto_claim");
                    ISFSObject a = SFSObject.NewInstance();
                    a.PutBool("auto_claim", s.User.AutoClaim);
                    s.SendExt("auto_claim", a);
                    break;
                case "PRINTER_CLAIM_TODAY_TICKETS":
                    ClaimToday(s, room, p);
                    break;
                case "paySlip":
                    s.SendExt("paySlip", SFSObject.NewInstance());
                    break;
                default:
                    // current_time and anything else: the client has no handler for a reply.
                    Log.Line("   no reply for " + cmd);
                    break;
            }
        }

        void Bet(ClientSession s, Room room, ISFSObject p)
        {
            ISFSArray arr = p.ContainsKey("bets") ? p.GetSFSArray("bets") : null;
            if (arr == null || arr.Size() == 0)
            {
                Log.Line("   empty bets: no reply");
                return;
            }
            Ticket t = new Ticket();
            t.User = s.User;
            t.Time = DateTime.Now;
            for (int i = 0; i < arr.Size(); i++)
            {
                ISFSObject o = arr.GetSFSObject(i);
                TicketBet b = new TicketBet();
                b.Stake = Int(o, "bet");
                if (o.ContainsKey("seats"))
                {
                    t.Grouped = true;
                    b.GroupId = Str(o, "group_id") ?? "";
                    ISFSArray seats = o.GetSFSArray("seats");
                    for (int j = 0; j < seats.Size(); j++)
                    {
                        string seat = Str(seats.GetSFSObject(j), "seat");
                        if (!string.IsNullOrEmpty(seat))
                        {
                            b.Seats.Add(seat);
                        }
                    }
                }
                else
                {
                    string seat = Str(o, "seat");
                    if (!string.IsNullOrEmpty(seat))
                    {
                        b.Seats.Add(seat);
                    }
                }
                if (b.Seats.Count > 0 && b.Stake > 0)
                {
                    t.Bets.Add(b);
                }
            }

            bool ok = room != null && room.Betting && t.Bets.Count > 0 && t.Stake <= s.User.Balance;
            if (room != null)
            {
                t.Game = room.Name;
                t.GameId = room.GameId;
                t.DrawTime = room.NextSpin;
            }
            if (ok)
            {
                t.Id = server.NextTicketId();
                t.StartChips = s.User.Balance;
                s.User.Balance -= t.Stake;
                t.EndChips = s.User.Balance;
                server.Tickets.Add(t);
            }
            else
            {
                Log.Line("   bet refused: " + (room == null ? "no room" : !room.Betting ? "betting closed" : t.Bets.Count == 0 ? "no stakes" : "not enough balance"));
            }

            ISFSObject data = SFSObject.NewInstance();
            data.PutInt("game_id", t.GameId);
            data.PutLong("ticket_id", t.Id);
            data.PutText("next_spin", t.DrawTime ?? "");
            data.PutText("ticket_time", t.Time.ToString("yyyy-MM-dd HH:mm:ss"));
            ISFSArray echo = SFSArray.NewInstance();
            foreach (TicketBet b in t.Bets)
            {
                ISFSObject o = SFSObject.NewInstance();
                o.PutText("seat", b.SeatList);
                o.PutFloat("chips", b.Stake);
                o.PutText("groupId", b.GroupId);
                echo.AddSFSObject(o);
            }
            data.PutSFSArray("seats", echo);
            ISFSObject r = SFSObject.NewInstance();
            r.PutSFSObject("bet_data", data);
            r.PutLong("ticket_id", t.Id);
            r.PutLong("balance", s.User.Balance);
            r.PutText("next_spin", t.DrawTime ?? "");
            s.SendExt("bet_saved", r);
        }

        void Claim(ClientSession s, ISFSObject p)
        {
            long id = Long(p, "ticket_id");
            Ticket t = server.Tickets.Find(x => x.Id == id);
            ISFSObject r = SFSObject.NewInstance();
            if (t != null && t.User == s.User && t.Drawn && !t.Cancelled && !t.Claimed && t.Win > 0)
            {
                t.Claimed = true;
                s.User.Balance += t.Win;
                r.PutLong("ticket_id", t.Id);
            }
            else
            {
                Log.Line("   claim refused");
                r.PutLong("ticket_id", 0);
            }
            r.PutLong("balance", s.User.Balance);
            s.SendExt("claim_ticket", r);
        }

        void Delete(ClientSession s, ISFSObject p)
        {
            long id = Long(p, "ticket_id");
            Ticket t = server.Tickets.Find(x => x.Id == id);
            Room room = t != null ? server.FindRoom(t.Game) : null;
            ISFSObject r = SFSObject.NewInstance();
            if (t != null && t.User == s.User && !t.Cancelled && !t.Drawn && room != null && room.Betting && room.GameId == t.GameId)
            {
                t.Cancelled = true;
                s.User.Balance += t.Stake;
                r.PutLong("ticket_id", t.Id);
            }
            else
            {
                Log.Line("   cancel refused");
                r.PutLong("ticket_id", 0);
            }
            r.PutLong("balance", s.User.Balance);
            s.SendExt("delete", r);
        }

        void ClaimToday(ClientSession s, Room room, ISFSObject p)
        {
            long from = Long(p, "from_date");
            long to = Long(p, "to_date");
            foreach (Ticket t in server.Tickets)
            {
                if (t.User == s.User && (room == null || t.Game == room.Name) && t.Drawn && !t.Cancelled && !t.Claimed
                    && t.Win > 0 && InDays(t.Time, from, to))
                {
                    t.Claimed = true;
                    s.User.Balance += t.Win;
                }
            }
            ISFSObject r = SFSObject.NewInstance();
            r.PutLong("balance", s.User.Balance);
            s.SendExt("claim_today_tickets", r);
        }

        /// <summary>True when t falls on the days from..to, given as local-midnight epoch ms (0 = no bound).</summary>
        internal static bool InDays(DateTime t, long fromMs, long toMs)
        {
            if (fromMs > 0 && t < Epoch.AddMilliseconds(fromMs).Date)
            {
                return false;
            }
            if (toMs > 0 && t >= Epoch.AddMilliseconds(toMs).Date.AddDays(1))
            {
                return false;
            }
            return true;
        }

        static string Str(ISFSObject o, string key)
        {
            if (!o.ContainsKey(key))
            {
                return null;
            }
            try
            {
                string v = o.GetText(key);
                if (v != null)
                {
                    return v;
                }
            }
            catch (Exception)
            {
            }
            try
            {
                return o.GetUtfString(key);
            }
            catch (Exception)
            {
                return null;
            }
        }

        static int Int(ISFSObject o, string key)
        {
            if (!o.ContainsKey(key))
            {
                return 0;
            }
            try
            {
                return o.GetInt(key);
            }
            catch (Exception)
            {
                return (int)o.GetLong(key);
            }
        }

        static long Long(ISFSObject o, string key)
        {
            if (!o.ContainsKey(key))
            {
                return 0;
            }
            try
            {
                return o.GetLong(key);
            }
            catch (Exception)
            {
                return o.GetInt(key);
            }
        }

        static bool Bool(ISFSObject o, string key)
        {
            return o.ContainsKey(key) && o.GetBool(key);
        }
    }
}
