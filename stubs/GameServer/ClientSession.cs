// Part of the stand-in game server: one TCP connection of the SmartFox-like client (4-byte big-endian length + SFSObject frames).
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace GameServer
{
    internal class ClientSession
    {
        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object writeGate = new object();
        public int UserId;
        public UserAccount User;
        public Room Room;
        public bool Closed;

        public ClientSession(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public string Label
        {
            get { return User != null ? User.Name + "#" + UserId : "conn"; }
        }

        public void Start()
        {
            Thread t = new Thread(ReadLoop);
            t.IsBackground = true;
            t.Start();
        }

        void ReadLoop()
        {
            try
            {
                ISFSObject msg;
                while ((msg = WireFrame.Read(stream)) != null)
                {
                    server.Handle(this, msg);
                }
            }
            catch (Exception e)
            {
                if (!Closed)
                {
                    Log.Line(Label + " read error: " + e.Message);
                }
            }
            Close();
            server.Remove(this);
        }

        /// <summary>Sends {a: action, p: params}.</summary>
        public void Send(string action, ISFSObject p)
        {
            ISFSObject msg = SFSObject.NewInstance();
            msg.PutUtfString("a", action);
            msg.PutSFSObject("p", p);
            byte[] frame = WireFrame.Frame(msg);
            try
            {
                lock (writeGate)
                {
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e)
            {
                if (!Closed)
                {
                    Log.Line(Label + " write error: " + e.Message);
                }
                Close();
                return;
            }
            if (action != "pong")
            {
                string cmd = action == "ext" ? " " + p.GetUtfString("c") + " " + Log.Flat(p.GetSFSObject("p")) : " " + Log.Flat(p);
                Log.Line("-> " + Label + " " + action + cmd);
            }
        }

        /// <summary>Sends an extension response {c: cmd, p: params}.</summary>
        public void SendExt(string cmd, ISFSObject p)
        {
            ISFSObject ext = SFSObject.NewInstance();
            ext.PutUtfString("c", cmd);
            ext.PutSFSObject("p", p);
            Send("ext", ext);
        }

        public void Close()
        {
            if (Closed)
            {
                return;
            }
            Closed = true;
            try
            {
                client.Close();
            }
            catch (IOException)
            {
            }
        }
    }
}
