// Part of the SmartFox client replacement: the client, talking the team's wire protocol over TCP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    // Frames are a 4-byte big-endian payload length and SFSObject.ToBinary() of {a: action, p: params}.
    // A reader thread queues incoming events; ProcessEvents hands them to listeners on the caller's thread.
    public class SmartFox
    {
        private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        private readonly Queue<Action> eventQueue = new Queue<Action>();
        private readonly object sendLock = new object();
        private readonly Queue<int> lagValues = new Queue<int>();
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private volatile TcpClient connectedClient;
        private volatile NetworkStream stream;
        private Timer lagTimer;
        private int lagQueueSize;

        public SmartFox()
        {
            UserManager = new UserManager();
        }

        public bool IsConnected
        {
            get { return connectedClient != null; }
        }

        public User MySelf { get; set; }

        public Room LastJoinedRoom { get; set; }

        public UserManager UserManager { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            List<EventListenerDelegate> list;
            if (!listeners.TryGetValue(eventType, out list))
            {
                list = new List<EventListenerDelegate>();
                listeners[eventType] = list;
            }
            list.Add(listener);
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        public void Connect(string host, int port)
        {
            TcpClient tcp = new TcpClient();
            Thread reader = new Thread(() => Run(tcp, host, port));
            reader.IsBackground = true;
            reader.Start();
        }

        public void Disconnect()
        {
            TcpClient tcp = connectedClient;
            if (tcp != null)
            {
                Close(tcp, "manual");
            }
        }

        public void Send(IRequest request)
        {
            // Any IRequest that does not also implement IWireRequest fails this cast with
            // InvalidCastException, whereas the real Send takes every request class.
            IWireRequest wire = (IWireRequest)request;
            NetworkStream s = stream;
            if (s == null)
            {
                return;
            }
            SFSObject message = new SFSObject();
            message.PutUtfString("a", wire.Action);
            message.PutSFSObject("p", wire.Params);
            WriteFrame(s, message);
        }

        public void EnableLagMonitor(bool enabled, int interval, int queueSize)
        {
            if (lagTimer != null)
            {
                lagTimer.Dispose();
                lagTimer = null;
            }
            if (!enabled)
            {
                return;
            }
            lagQueueSize = queueSize;
            lock (lagValues)
            {
                lagValues.Clear();
            }
            lagTimer = new Timer(_ => SendPing(), null, interval * 1000, interval * 1000);
        }

        public void ProcessEvents()
        {
            while (true)
            {
                Action next;
                lock (eventQueue)
                {
                    if (eventQueue.Count == 0)
                    {
                        return;
                    }
                    next = eventQueue.Dequeue();
                }
                next();
            }
        }

        private void Enqueue(Action before, string type, Dictionary<string, object> args)
        {
            lock (eventQueue)
            {
                eventQueue.Enqueue(() =>
                {
                    if (before != null)
                    {
                        before();
                    }
                    Dispatch(new SFSEvent(type, args));
                });
            }
        }

        private void Dispatch(BaseEvent evt)
        {
            List<EventListenerDelegate> list;
            if (!listeners.TryGetValue(evt.Type, out list))
            {
                return;
            }
            foreach (EventListenerDelegate listener in list.ToArray())
            {
                listener(evt);
            }
        }

        private void Run(TcpClient tcp, string host, int port)
        {
            try
            {
                tcp.Connect(host, port);
                stream = tcp.GetStream();
                connectedClient = tcp;
            }
            catch (Exception)
            {
                Enqueue(null, SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", false } });
                return;
            }
            Enqueue(null, SFSEvent.CONNECTION, new Dictionary<string, object> { { "success", true } });
            try
            {
                while (true)
                {
                    SFSObject message = WireFrame.Read(tcp.GetStream());
                    if (message == null)
                    {
                        break;
                    }
                    Handle(message.GetUtfString("a"), message.GetSFSObject("p"));
                }
            }
            catch (Exception)
            {
            }
            Close(tcp, "unknown");
        }

        private void Close(TcpClient tcp, string reason)
        {
            lock (sendLock)
            {
                if (connectedClient != tcp)
                {
                    return;
                }
                connectedClient = null;
                stream = null;
                if (lagTimer != null)
                {
                    lagTimer.Dispose();
                    lagTimer = null;
                }
                tcp.Close();
            }
            Enqueue(() =>
            {
                MySelf = null;
                LastJoinedRoom = null;
                UserManager.Clear();
            }, SFSEvent.CONNECTION_LOST, new Dictionary<string, object> { { "reason", reason } });
        }

        /// <summary>
        /// Only login, join, extension and pong replies become events. Unlike in the real client, a
        /// LogoutRequest never yields a LOGOUT event, and USER_EXIT_ROOM and other room or user
        /// updates are never raised.
        /// </summary>
        private void Handle(string action, ISFSObject p)
        {
            switch (action)
            {
                case "login":
                    if (p.GetBool("ok"))
                    {
                        User user = new User(p.GetInt("uid"), p.GetUtfString("un"));
                        Enqueue(() =>
                        {
                            MySelf = user;
                            UserManager.AddUser(user);
                        }, SFSEvent.LOGIN, new Dictionary<string, object> { { "user", user }, { "data", p.GetSFSObject("d") } });
                    }
                    else
                    {
                        // The real LOGIN_ERROR also carries an errorCode; here only errorMessage
                        // is set, so reading Params["errorCode"] throws KeyNotFoundException.
                        Enqueue(null, SFSEvent.LOGIN_ERROR, new Dictionary<string, object> { { "errorMessage", p.GetUtfString("err") } });
                    }
                    break;
                case "join":
                    if (p.GetBool("ok"))
                    {
                        Room room = new Room(p.GetInt("rid"), p.GetUtfString("rn"));
                        // Joining only records LastJoinedRoom, unlike the real client, where the
                        // joined room also lists its users and is kept by a room manager.
                        Enqueue(() => LastJoinedRoom = room, SFSEvent.ROOM_JOIN, new Dictionary<string, object> { { "room", room } });
                    }
                    else
                    {
                        // No errorCode is set here either, unlike the real ROOM_JOIN_ERROR.
                        Enqueue(null, SFSEvent.ROOM_JOIN_ERROR, new Dictionary<string, object> { { "errorMessage", p.GetUtfString("err") } });
                    }
                    break;
                case "ext":
                    Enqueue(null, SFSEvent.EXTENSION_RESPONSE, new Dictionary<string, object> { { "cmd", p.GetUtfString("c") }, { "params", p.GetSFSObject("p") } });
                    break;
                case "pong":
                    int lag = (int)(NowMs() - p.GetLong("t"));
                    int average;
                    lock (lagValues)
                    {
                        lagValues.Enqueue(lag);
                        while (lagValues.Count > Math.Max(1, lagQueueSize))
                        {
                            lagValues.Dequeue();
                        }
                        long sum = 0;
                        foreach (int value in lagValues)
                        {
                            sum += value;
                        }
                        average = (int)(sum / lagValues.Count);
                    }
                    Enqueue(null, SFSEvent.PING_PONG, new Dictionary<string, object> { { "lagValue", average } });
                    break;
            }
        }

        private void SendPing()
        {
            NetworkStream s = stream;
            if (s == null)
            {
                return;
            }
            SFSObject p = new SFSObject();
            p.PutLong("t", NowMs());
            SFSObject message = new SFSObject();
            message.PutUtfString("a", "ping");
            message.PutSFSObject("p", p);
            WriteFrame(s, message);
        }

        private static long NowMs()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        private void WriteFrame(NetworkStream s, SFSObject message)
        {
            byte[] frame = WireFrame.Frame(message);
            // Like the real client, a send on a broken socket does not throw; the reader thread
            // reports the lost connection.
            try
            {
                lock (sendLock)
                {
                    s.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
