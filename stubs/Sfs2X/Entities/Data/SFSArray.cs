// Part of the SmartFox client replacement: SFSArray, a typed list; foreach yields the plain values.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Has only some of the real SFSArray's methods: bool, long and float values can be added but
    /// read back only through foreach, because the GetBool, GetLong and GetFloat of the real class
    /// are missing.
    /// </summary>
    public class SFSArray : ISFSArray
    {
        private readonly List<SFSDataWrapper> dataHolder = new List<SFSDataWrapper>();

        public static SFSArray NewInstance()
        {
            return new SFSArray();
        }

        public byte[] ToBinary()
        {
            return ByteArray.WriteArray(this);
        }

        internal IEnumerable<SFSDataWrapper> Entries
        {
            get { return dataHolder; }
        }

        internal void Add(SFSDataWrapper wrapper)
        {
            dataHolder.Add(wrapper);
        }

        // Like the real client: a value of another type throws InvalidCastException.
        private T GetValue<T>(int index)
        {
            return (T)dataHolder[index].Data;
        }

        public int Count
        {
            get { return dataHolder.Count; }
        }

        public int Size()
        {
            return dataHolder.Count;
        }

        public string GetDump()
        {
            return ByteArray.Dump(this, 1);
        }

        public IEnumerator GetEnumerator()
        {
            foreach (SFSDataWrapper wrapper in dataHolder)
            {
                yield return wrapper.Data;
            }
        }

        public int GetInt(int index) { return GetValue<int>(index); }
        public string GetUtfString(int index) { return GetValue<string>(index); }
        public string GetText(int index) { return GetValue<string>(index); }
        public ISFSArray GetSFSArray(int index) { return GetValue<ISFSArray>(index); }
        public ISFSObject GetSFSObject(int index) { return GetValue<ISFSObject>(index); }

        public void AddBool(bool val) { Add(new SFSDataWrapper(SFSDataType.BOOL, val)); }
        public void AddInt(int val) { Add(new SFSDataWrapper(SFSDataType.INT, val)); }
        public void AddLong(long val) { Add(new SFSDataWrapper(SFSDataType.LONG, val)); }
        public void AddFloat(float val) { Add(new SFSDataWrapper(SFSDataType.FLOAT, val)); }
        public void AddUtfString(string val) { Add(new SFSDataWrapper(SFSDataType.UTF_STRING, val)); }
        public void AddText(string val) { Add(new SFSDataWrapper(SFSDataType.TEXT, val)); }
        public void AddSFSArray(ISFSArray val) { Add(new SFSDataWrapper(SFSDataType.SFS_ARRAY, val)); }
        public void AddSFSObject(ISFSObject val) { Add(new SFSDataWrapper(SFSDataType.SFS_OBJECT, val)); }
    }
}
