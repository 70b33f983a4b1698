// Part of the SmartFox client replacement: the frame of the wire form, shared with the stand-in
// game server (4-byte big-endian payload length, then SFSObject.ToBinary()).
using System;
using System.IO;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    public static class WireFrame
    {
        public static byte[] Frame(ISFSObject message)
        {
            byte[] payload = message.ToBinary();
            byte[] frame = new byte[4 + payload.Length];
            frame[0] = (byte)(payload.Length >> 24);
            frame[1] = (byte)(payload.Length >> 16);
            frame[2] = (byte)(payload.Length >> 8);
            frame[3] = (byte)payload.Length;
            Buffer.BlockCopy(payload, 0, frame, 4, payload.Length);
            return frame;
        }

        /// <summary>The next message on the stream, or null when the stream ends.</summary>
        public static SFSObject Read(Stream s)
        {
            byte[] header = ReadExactly(s, 4);
            if (header == null)
            {
                return null;
            }
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            byte[] payload = ReadExactly(s, length);
            if (payload == null)
            {
                return null;
            }
            return SFSObject.NewFromBinaryData(payload);
        }

        private static byte[] ReadExactly(Stream s, int n)
        {
            byte[] buffer = new byte[n];
            int read = 0;
            while (read < n)
            {
                int got = s.Read(buffer, read, n - read);
                if (got <= 0)
                {
                    return null;
                }
                read += got;
            }
            return buffer;
        }
    }
}
