// Part of the stand-in game server: the REST paths (ticket histories and today's results) over HttpListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    internal class RestService
    {
        readonly Server server;
        readonly HttpListener http = new HttpListener();

        public RestService(Server server, int port)
        {
            this.server = server;
            http.Prefixes.Add("http://" + Server.Host + ":" + port + "/");
        }

        public void Start()
        {
            http.Start();
            Thread t = new Thread(Loop);
            t.IsBackground = true;
            t.Start();
        }

        public void Stop()
        {
            try
            {
                http.Stop();
                http.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Loop()
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = http.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                try
                {
                    Serve(ctx);
                }
                catch (Exception e)
                {
                    Log.Line("-> http error: " + e.Message);
                }
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string raw = ctx.Request.RawUrl;
            Log.Line("<- http GET " + raw);
            int q = raw.IndexOf('?');
            string path = q < 0 ? raw : raw.Substring(0, q);
            Dictionary<string, string> query = Query(q < 0 ? "" : raw.Substring(q + 1));
            string body;
            int status = 200;
            lock (server.Sync)
            {
                if (path.EndsWith("/printerGameResultREST/printerGameResultREST/index"))
                {
                    body = PrinterHistory(query);
                }
                else if (path.EndsWith("/printerGameResultREST/index") || path.EndsWith("/playerGamesNew"))
                {
                    body = History(query, path.EndsWith("/playerGamesNew"));
                }
                else if (path.EndsWith("/listTodayGames"))
                {
                    body = Results(query);
                }
                else
                {
                    status = 404;
                    body = "{\"error\":\"not found\"}";
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
            Log.Line("-> http " + status + " " + (body.Length > 400 ? body.Substring(0, 400) + "...(" + body.Length + " chars)" : body));
        }

        /// <summary>Parses the query as the client builds it, including "time=&lt;ms&gt;offset=&lt;n&gt;" with no '&amp;'.</summary>
        static Dictionary<string, string> Query(string qs)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string pair in qs.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                string key = pair.Substring(0, eq);
                string value = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                int off = value.IndexOf("offset=", StringComparison.Ordinal);
                if (off >= 0)
                {
                    d["offset"] = value.Substring(off + 7);
                    value = value.Substring(0, off);
                }
                d[key] = value;
            }
            return d;
        }

        static string Get(Dictionary<string, string> q, string key)
        {
            string v;
            return q.TryGetValue(key, out v) ? v : "";
        }

        static long Num(Dictionary<string, string> q, string key)
        {
            long v;
            return long.TryParse(Get(q, key), out v) ? v : 0;
        }

        /// <summary>The game code a request means: STW1 stands for both spin games, an unknown code for the user's room.</summary>
        string Game(string user, string game)
        {
            Room current = server.RoomOf(user);
            if (game == "STW1" && current != null && current.Name == "STW2")
            {
                return "STW2";
            }
            if (server.FindRoom(game) == null && current != null)
            {
                return current.Name;
            }
            return game;
        }

        List<Ticket> Select(string user, string game, long from, long to)
        {
            List<Ticket> list = new List<Ticket>();
            for (int i = server.Tickets.Count - 1; i >= 0; i--)
            {
                Ticket t = server.Tickets[i];
                if (t.User.Name == user && (game == null || t.Game == game) && TicketDesk.InDays(t.Time, from, to))
                {
                    list.Add(t);
                }
            }
            return list;
        }

        /// <summary>R1: {"data":[...]} for the games' own LoadHistory (numbers as numbers, doubles with a '.').</summary>
        string PrinterHistory(Dictionary<string, string> q)
        {
            string user = Get(q, "username");
            List<Ticket> list = Select(user, Game(user, Get(q, "game")), Num(q, "fromDate"), Num(q, "toDate"));
            StringBuilder sb = new StringBuilder("{\"data\":[");
            for (int i = 0; i < list.Count; i++)
            {
                Ticket t = list[i];
                sb.Append(i == 0 ? "{" : ",{");
                sb.Append("\"ticketId\":").Append(t.Id);
                sb.Append(",\"playedChips\":").Append(t.Stake);
                sb.Append(",\"winChips\":").Append(D(t.Win));
                Common(sb, t);
                sb.Append(",\"bonusSpin\":").Append(t.Psv > 1 ? "true" : "false");
                sb.Append(",\"startChips\":").Append(D(t.StartChips));
                sb.Append(",\"endChips\":").Append(D(t.EndChips));
                Bets(sb, t);
                sb.Append("}");
            }
            return sb.Append("]}").ToString();
        }

        /// <summary>R2/R3: {"totalCount":n,"data":[...]} for InfoPanel (playedChips and winChips as strings), 200 rows from offset.</summary>
        string History(Dictionary<string, string> q, bool allGames)
        {
            string user = Get(q, "username");
            List<Ticket> list = allGames
                ? Select(user, null, 0, 0)
                : Select(user, Game(user, Get(q, "game")), Num(q, "fromDate"), Num(q, "toDate"));
            int offset = (int)Math.Max(0, Math.Min(Num(q, "offset"), list.Count));
            StringBuilder sb = new StringBuilder("{\"totalCount\":").Append(list.Count).Append(",\"data\":[");
            for (int i = offset; i < list.Count && i < offset + 200; i++)
            {
                Ticket t = list[i];
                sb.Append(i == offset ? "{" : ",{");
                sb.Append("\"ticketId\":").Append(t.Id);
                sb.Append(",\"playedChips\":").Append(S(t.Stake.ToString()));
                sb.Append(",\"winChips\":").Append(S(t.Win.ToString()));
                Common(sb, t);
                sb.Append(",\"spinTime\":").Append(S(t.DrawTime));
                Bets(sb, t);
                sb.Append("}");
            }
            return sb.Append("]}").ToString();
        }

        static void Common(StringBuilder sb, Ticket t)
        {
            sb.Append(",\"claimed\":").Append(t.Claimed ? "true" : "false");
            sb.Append(",\"gameId\":").Append(t.GameId);
            sb.Append(",\"stokezPoints\":").Append(D(0));
            sb.Append(",\"luckyNo\":").Append(S(t.Lucky));
            sb.Append(",\"bonusSpinVal\":").Append(t.Psv);
            sb.Append(",\"ticketTime\":").Append(S(t.Time.ToString("yyyy-MM-dd HH:mm:ss")));
            sb.Append(",\"cancelled\":").Append(t.Cancelled ? "true" : "false");
        }

        /// <summary>"bets" (flat tickets) and "groupBets" (grouped tickets), one row per stake: its seats comma-joined, the whole stake.</summary>
        static void Bets(StringBuilder sb, Ticket t)
        {
            StringBuilder rows = new StringBuilder();
            foreach (TicketBet b in t.Bets)
            {
                rows.Append(rows.Length == 0 ? "{" : ",{");
                if (t.Grouped)
                {
                    rows.Append("\"group\":").Append(S(b.GroupId)).Append(",");
                }
                rows.Append("\"seatNo\":").Append(S(b.SeatList));
                rows.Append(",\"chips\":").Append(b.Stake);
                rows.Append(",\"prize\":").Append(D(t.Cancelled ? 0 : b.Win));
                rows.Append("}");
            }
            sb.Append(",\"bets\":[").Append(t.Grouped ? "" : rows.ToString()).Append("]");
            sb.Append(",\"groupBets\":[").Append(t.Grouped ? rows.ToString() : "").Append("]");
        }

        /// <summary>R4: a top-level array of today's draws of the game, newest first.</summary>
        string Results(Dictionary<string, string> q)
        {
            string user = Get(q, "username");
            Room room = server.FindRoom(Game(user, Get(q, "game")));
            StringBuilder sb = new StringBuilder("[");
            if (room != null)
            {
                bool first = true;
                foreach (DrawRecord d in room.Draws)
                {
                    if (d.Time.Date != DateTime.Today)
                    {
                        continue;
                    }
                    sb.Append(first ? "{" : ",{");
                    first = false;
                    sb.Append("\"spinTime\":").Append(S(d.TimeText));
                    sb.Append(",\"luckyNo\":").Append(S(d.Lucky));
                    sb.Append(",\"bonusSpinVal\":").Append(d.Psv);
                    sb.Append("}");
                }
            }
            return sb.Append("]").ToString();
        }

        static string D(double v)
        {
            return v.ToString("0.0###############", CultureInfo.InvariantCulture);
        }

        static string S(string v)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in v ?? "")
            {
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.Append('"').ToString();
        }
    }
}
