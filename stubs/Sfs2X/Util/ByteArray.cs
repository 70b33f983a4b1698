// Part of the SmartFox client replacement: the typed wire form of SFSObject/SFSArray and their dumps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    // Layout (all numbers big-endian): object = 18, short count, count x (short key length, UTF-8 key,
    // value); value = type byte + body: NULL none, BOOL 1 byte, INT 4, LONG 8, FLOAT 4, DOUBLE 8,
    // UTF_STRING short length + UTF-8, TEXT int length + UTF-8, UTF_STRING_ARRAY short count + UTF
    // strings, SFS_ARRAY short count + values, SFS_OBJECT as an object.
    internal static class ByteArray
    {
        /// <summary>
        /// Unlike the real Sfs2X.Util.ByteArray, a public byte buffer with its own position and
        /// read and write methods, this is an internal static serializer, so code that uses the
        /// real class's instance members will not compile against it.
        /// </summary>
        public static byte[] WriteObject(SFSObject obj)
        {
            MemoryStream ms = new MemoryStream();
            WriteValue(ms, new SFSDataWrapper(SFSDataType.SFS_OBJECT, obj));
            return ms.ToArray();
        }

        public static byte[] WriteArray(SFSArray arr)
        {
            MemoryStream ms = new MemoryStream();
            WriteValue(ms, new SFSDataWrapper(SFSDataType.SFS_ARRAY, arr));
            return ms.ToArray();
        }

        public static SFSObject ReadObject(byte[] data)
        {
            int pos = 0;
            if (data.Length == 0 || data[0] != (byte)SFSDataType.SFS_OBJECT)
            {
                throw new InvalidDataException("Not an SFSObject");
            }
            SFSDataWrapper wrapper = ReadValue(data, ref pos);
            return (SFSObject)wrapper.Data;
        }

        private static void WriteValue(Stream s, SFSDataWrapper wrapper)
        {
            SFSDataType type = wrapper.Data == null ? SFSDataType.NULL : wrapper.Type;
            s.WriteByte((byte)type);
            switch (type)
            {
                case SFSDataType.NULL:
                    break;
                case SFSDataType.BOOL:
                    s.WriteByte((bool)wrapper.Data ? (byte)1 : (byte)0);
                    break;
                case SFSDataType.INT:
                    WriteBig(s, BitConverter.GetBytes((int)wrapper.Data));
                    break;
                case SFSDataType.LONG:
                    WriteBig(s, BitConverter.GetBytes((long)wrapper.Data));
                    break;
                case SFSDataType.FLOAT:
                    WriteBig(s, BitConverter.GetBytes((float)wrapper.Data));
                    break;
                case SFSDataType.DOUBLE:
                    WriteBig(s, BitConverter.GetBytes((double)wrapper.Data));
                    break;
                case SFSDataType.UTF_STRING:
                    WriteUtf(s, (string)wrapper.Data);
                    break;
                case SFSDataType.TEXT:
                    byte[] text = Encoding.UTF8.GetBytes((string)wrapper.Data);
                    WriteBig(s, BitConverter.GetBytes(text.Length));
                    s.Write(text, 0, text.Length);
                    break;
                case SFSDataType.UTF_STRING_ARRAY:
                    string[] strings = (string[])wrapper.Data;
                    WriteShort(s, strings.Length);
                    foreach (string str in strings)
                    {
                        WriteUtf(s, str);
                    }
                    break;
                case SFSDataType.SFS_ARRAY:
                    SFSArray arr = (SFSArray)wrapper.Data;
                    WriteShort(s, arr.Count);
                    foreach (SFSDataWrapper item in arr.Entries)
                    {
                        WriteValue(s, item);
                    }
                    break;
                case SFSDataType.SFS_OBJECT:
                    SFSObject obj = (SFSObject)wrapper.Data;
                    WriteShort(s, obj.Size());
                    foreach (KeyValuePair<string, SFSDataWrapper> pair in obj.Entries)
                    {
                        WriteUtf(s, pair.Key);
                        WriteValue(s, pair.Value);
                    }
                    break;
            }
        }

        private static SFSDataWrapper ReadValue(byte[] d, ref int pos)
        {
            SFSDataType type = (SFSDataType)d[pos++];
            switch (type)
            {
                case SFSDataType.NULL:
                    return new SFSDataWrapper(SFSDataType.NULL, null);
                case SFSDataType.BOOL:
                    return new SFSDataWrapper(type, d[pos++] != 0);
                case SFSDataType.INT:
                    return new SFSDataWrapper(type, BitConverter.ToInt32(ReadBig(d, ref pos, 4), 0));
                case SFSDataType.LONG:
                    return new SFSDataWrapper(type, BitConverter.ToInt64(ReadBig(d, ref pos, 8), 0));
                case SFSDataType.FLOAT:
                    return new SFSDataWrapper(type, BitConverter.ToSingle(ReadBig(d, ref pos, 4), 0));
                case SFSDataType.DOUBLE:
                    return new SFSDataWrapper(type, BitConverter.ToDouble(ReadBig(d, ref pos, 8), 0));
                case SFSDataType.UTF_STRING:
                    return new SFSDataWrapper(type, ReadUtf(d, ref pos));
                case SFSDataType.TEXT:
                    int textLen = BitConverter.ToInt32(ReadBig(d, ref pos, 4), 0);
                    string text = Encoding.UTF8.GetString(d, pos, textLen);
                    pos += textLen;
                    return new SFSDataWrapper(type, text);
                case SFSDataType.UTF_STRING_ARRAY:
                    string[] strings = new string[ReadShort(d, ref pos)];
                    for (int i = 0; i < strings.Length; i++)
                    {
                        strings[i] = ReadUtf(d, ref pos);
                    }
                    return new SFSDataWrapper(type, strings);
                case SFSDataType.SFS_ARRAY:
                    SFSArray arr = new SFSArray();
                    int arrCount = ReadShort(d, ref pos);
                    for (int i = 0; i < arrCount; i++)
                    {
                        arr.Add(ReadValue(d, ref pos));
                    }
                    return new SFSDataWrapper(type, arr);
                case SFSDataType.SFS_OBJECT:
                    SFSObject obj = new SFSObject();
                    int objCount = ReadShort(d, ref pos);
                    for (int i = 0; i < objCount; i++)
                    {
                        string key = ReadUtf(d, ref pos);
                        obj.Put(key, ReadValue(d, ref pos));
                    }
                    return new SFSDataWrapper(type, obj);
                default:
                    throw new InvalidDataException("Unknown type code " + (int)type);
            }
        }

        private static void WriteBig(Stream s, byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            s.Write(bytes, 0, bytes.Length);
        }

        private static byte[] ReadBig(byte[] d, ref int pos, int n)
        {
            byte[] bytes = new byte[n];
            Array.Copy(d, pos, bytes, 0, n);
            pos += n;
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        private static void WriteShort(Stream s, int n)
        {
            if (n > ushort.MaxValue)
            {
                throw new ArgumentException("Too many entries: " + n);
            }
            s.WriteByte((byte)(n >> 8));
            s.WriteByte((byte)n);
        }

        private static int ReadShort(byte[] d, ref int pos)
        {
            int n = (d[pos] << 8) | d[pos + 1];
            pos += 2;
            return n;
        }

        private static void WriteUtf(Stream s, string str)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            WriteShort(s, bytes.Length);
            s.Write(bytes, 0, bytes.Length);
        }

        private static string ReadUtf(byte[] d, ref int pos)
        {
            int len = ReadShort(d, ref pos);
            string str = Encoding.UTF8.GetString(d, pos, len);
            pos += len;
            return str;
        }

        public static string Dump(SFSObject obj, int depth)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, SFSDataWrapper> pair in obj.Entries)
            {
                DumpValue(sb, pair.Key, pair.Value, depth);
            }
            return sb.ToString();
        }

        public static string Dump(SFSArray arr, int depth)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SFSDataWrapper item in arr.Entries)
            {
                DumpValue(sb, null, item, depth);
            }
            return sb.ToString();
        }

        private static void DumpValue(StringBuilder sb, string key, SFSDataWrapper wrapper, int depth)
        {
            SFSDataType type = wrapper.Data == null ? SFSDataType.NULL : wrapper.Type;
            sb.Append('\t', depth).Append('(').Append(type.ToString().ToLowerInvariant()).Append(')');
            if (key != null)
            {
                sb.Append(' ').Append(key).Append(':');
            }
            switch (type)
            {
                case SFSDataType.SFS_OBJECT:
                    sb.Append('\n').Append(Dump((SFSObject)wrapper.Data, depth + 1));
                    break;
                case SFSDataType.SFS_ARRAY:
                    sb.Append('\n').Append(Dump((SFSArray)wrapper.Data, depth + 1));
                    break;
                case SFSDataType.UTF_STRING_ARRAY:
                    sb.Append(" [").Append(string.Join(", ", (string[])wrapper.Data)).Append("]\n");
                    break;
                case SFSDataType.NULL:
                    sb.Append(" null\n");
                    break;
                case SFSDataType.BOOL:
                    sb.Append(' ').Append((bool)wrapper.Data ? "true" : "false").Append('\n');
                    break;
                case SFSDataType.FLOAT:
                    sb.Append(' ').Append(((float)wrapper.Data).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
                    break;
                case SFSDataType.DOUBLE:
                    sb.Append(' ').Append(((double)wrapper.Data).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
                    break;
                default:
                    sb.Append(' ').Append(wrapper.Data).Append('\n');
                    break;
            }
        }
    }
}
