// Part of the stand-in game server: the entry tests start in-process (TCP for the SmartFox-like client, HTTP for REST, the round clocks).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Server
    {
        internal readonly object Sync = new object();
        internal readonly int RoundSeconds;
        internal readonly int PauseSeconds;
        internal readonly int StopSec;
        internal readonly Random Rnd = new Random();
        // One draw in PowerSpinOdds is a power spin (psv 2); 0 makes none.
        public int PowerSpinOdds = 5;
        internal Dictionary<string, UserAccount> Users;
        internal readonly List<Room> Rooms = new List<Room>();
        internal readonly List<Ticket> Tickets = new List<Ticket>();
        readonly List<ClientSession> sessions = new List<ClientSession>();
        readonly int tcpPort;
        readonly int httpPort;
        readonly TicketDesk desk;
        TcpListener listener;
        RestService rest;
        volatile bool running;
        int lastUserId;
        int lastGameId = 1000000;
        int lastTicketId = 100000;

        public Server(int tcpPort, int httpPort, int roundSeconds)
        {
            this.tcpPort = tcpPort;
            this.httpPort = httpPort;
            RoundSeconds = roundSeconds;
            // The spin pause after the draw: the clients' wheels turn for up to about 12 s.
            PauseSeconds = 12;
            // stop_betting before the client's 5-second mark.
            StopSec = Math.Min(8, roundSeconds - 1);
            desk = new TicketDesk(this);
        }

        // The address it listens on: the clients' GAME_SERVER_HOST setting, 127.0.0.1 when unset.
        internal static readonly string Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "127.0.0.1";

        public void Start()
        {
            string dir = Path.GetDirectoryName(typeof(Server).Assembly.Location);
            string file = Path.Combine(dir, "users.txt");
            if (!File.Exists(file))
            {
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.txt");
            }
            Users = UserAccount.Load(file);
            foreach (string code in GameRules.Codes)
            {
                Room r = new Room(this, Rooms.Count + 1, code);
                r.NewRound();
                Rooms.Add(r);
            }
            running = true;
            listener = new TcpListener(IPAddress.Parse(Host), tcpPort);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            rest = new RestService(this, httpPort);
            rest.Start();
            StartThread(AcceptLoop);
            StartThread(ClockLoop);
            Log.Line("game server: tcp " + Host + ":" + tcpPort + ", http " + Host + ":" + httpPort + ", round " + RoundSeconds
                + " s, stop_betting at " + StopSec + " s, spin pause " + PauseSeconds + " s (S2W " + GameRules.SpinSeconds("STW1") + " s), " + Users.Count + " users");
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
            rest.Stop();
            lock (Sync)
            {
                foreach (ClientSession s in sessions)
                {
                    s.Close();
                }
                sessions.Clear();
            }
        }

        static void StartThread(ThreadStart body)
        {
            Thread t = new Thread(body);
            t.IsBackground = true;
            t.Start();
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient c;
                try
                {
                    c = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                ClientSession s = new ClientSession(this, c);
                lock (Sync)
                {
                    sessions.Add(s);
                }
                Log.Line("connection from " + c.Client.RemoteEndPoint);
                s.Start();
            }
        }

        void ClockLoop()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long ticks = 0;
            while (running)
            {
                ticks++;
                long wait = ticks * 1000 - clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep((int)wait);
                }
                if (!running)
                {
                    break;
                }
                lock (Sync)
                {
                    foreach (Room r in Rooms)
                    {
                        r.Tick();
                    }
                }
            }
        }

        internal void Remove(ClientSession s)
        {
            lock (Sync)
            {
                sessions.Remove(s);
            }
            Log.Line(s.Label + " disconnected");
        }

        internal List<ClientSession> Members(Room room)
        {
            List<ClientSession> list = new List<ClientSession>();
            foreach (ClientSession s in sessions)
            {
                if (s.Room == room && s.User != null && !s.Closed)
                {
                    list.Add(s);
                }
            }
            return list;
        }

        /// <summary>The room a user is in now (latest session), or null.</summary>
        internal Room RoomOf(string userName)
        {
            Room found = null;
            foreach (ClientSession s in sessions)
            {
                if (s.User != null && s.User.Name == userName && s.Room != null)
                {
                    found = s.Room;
                }
            }
            return found;
        }

        internal Room FindRoom(string name)
        {
            foreach (Room r in Rooms)
            {
                if (r.Name == name)
                {
                    return r;
                }
            }
            return null;
        }

        internal List<Ticket> TicketsOfRound(string game, int gameId)
        {
            List<Ticket> list = new List<Ticket>();
            foreach (Ticket t in Tickets)
            {
                if (t.Game == game && t.GameId == gameId)
                {
                    list.Add(t);
                }
            }
            return list;
        }

        internal int NextGameId()
        {
            return ++lastGameId;
        }

        internal int NextTicketId()
        {
            return ++lastTicketId;
        }

        /// <summary>One client message {a, p}: login, join, ext, ping, logout.</summary>
        internal void Handle(ClientSession s, ISFSObject msg)
        {
            string action = msg.GetUtfString("a");
            ISFSObject p = msg.GetSFSObject("p") ?? SFSObject.NewInstance();
            if (action == "ext")
            {
                Log.Line("<- " + s.Label + " ext " + p.GetUtfString("c") + " " + Log.Flat(p.GetSFSObject("p")));
            }
            else if (action != "ping")
            {
                Log.Line("<- " + s.Label + " " + action + " " + Log.Flat(action == "login" ? Masked(p) : p));
            }
            lock (Sync)
            {
                switch (action)
                {
                    case "login":
                        Login(s, p);
                        break;
                    case "join":
                        Join(s, p);
                        break;
                    case "ext":
                        if (s.User == null)
                        {
                            Log.Line("   ignored: not logged in");
                            break;
                        }
                        Room room = s.Room;
                        if (p.ContainsKey("r") && p.GetInt("r") > 0)
                        {
                            room = Rooms.Find(r => r.Id == p.GetInt("r")) ?? room;
                        }
                        desk.Handle(s, room, p.GetUtfString("c"), p.GetSFSObject("p") ?? SFSObject.NewInstance());
                        break;
                    case "ping":
                        ISFSObject pong = SFSObject.NewInstance();
                        pong.PutLong("t", p.ContainsKey("t") ? p.GetLong("t") : 0);
                        s.Send("pong", pong);
                        break;
                    case "logout":
                        s.User = null;
                        s.Room = null;
                        break;
                    default:
                        Log.Line("   ignored: unknown action");
                        break;
                }
            }
        }

        static ISFSObject Masked(ISFSObject p)
        {
            ISFSObject m = SFSObject.NewInstance();
            m.PutUtfString("un", p.GetUtfString("un"));
            m.PutUtfString("zn", p.GetUtfString("zn"));
            return m;
        }

        void Login(ClientSession s, ISFSObject p)
        {
            string name = p.GetUtfString("un") ?? "";
            string pw = p.GetUtfString("pw") ?? "";
            ISFSObject r = SFSObject.NewInstance();
            UserAccount u;
            if (!Users.TryGetValue(name, out u) || u.Password != pw)
            {
                r.PutBool("ok", false);
                r.PutInt("uid", 0);
                r.PutUtfString("un", name);
                r.PutUtfString("err", u == null ? "Unknown user name" : "Wrong password");
                r.PutSFSObject("d", SFSObject.NewInstance());
                s.Send("login", r);
                return;
            }
            s.User = u;
            s.UserId = ++lastUserId;
            s.Room = null;
            ISFSObject d = SFSObject.NewInstance();
            d.PutInt("balance", (int)u.Balance);
            ISFSArray games = SFSArray.NewInstance();
            foreach (string g in u.Games)
            {
                games.AddUtfString(g);
            }
            d.PutSFSArray("games", games);
            r.PutBool("ok", true);
            r.PutInt("uid", s.UserId);
            r.PutUtfString("un", u.Name);
            r.PutUtfString("err", "");
            r.PutSFSObject("d", d);
            s.Send("login", r);
        }

        void Join(ClientSession s, ISFSObject p)
        {
            string name = p.GetUtfString("n") ?? "";
            Room room = FindRoom(name);
            ISFSObject r = SFSObject.NewInstance();
            if (s.User == null || room == null)
            {
                r.PutBool("ok", false);
                r.PutInt("rid", -1);
                r.PutUtfString("rn", name);
                r.PutUtfString("err", s.User == null ? "Not logged in" : "No such room: " + name);
                s.Send("join", r);
                return;
            }
            s.Room = room;
            r.PutBool("ok", true);
            r.PutInt("rid", room.Id);
            r.PutUtfString("rn", room.Name);
            r.PutUtfString("err", "");
            s.Send("join", r);
        }
    }
}
