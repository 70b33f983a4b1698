// Part of the stand-in game server: one TCP connection of the SmartFox-like client (4-byte big-endian length + SFSObject frames).
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;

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
                byte[] head = new byte[4];
                while (ReadFully(head))
                {
                    int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    byte[] payload = new byte[len];
                    if (!ReadFully(payload))
                    {
                        break;
                    }
                    ISFSObject msg = SFSObject.NewFromBinaryData(payload);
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

        bool ReadFully(byte[] buf)
        {
            int off = 0;
            while (off < buf.Length)
            {
                int n = stream.Read(buf, off, buf.Length - off);
                if (n <= 0)
                {
                    return false;
                }
                off += n;
            }
            return true;
        }

        /// <summary>Sends {a: action, p: params}.</summary>
        public void Send(string action, ISFSObject p)
        {
            ISFSObject msg = SFSObject.NewInstance();
            msg.PutUtfString("a", action);
            msg.PutSFSObject("p", p);
            byte[] payload = msg.ToBinary();
            byte[] frame = new byte[payload.Length + 4];
            frame[0] = (byte)(payload.Length >> 24);
            frame[1] = (byte)(payload.Length >> 16);
            frame[2] = (byte)(payload.Length >> 8);
            frame[3] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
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
