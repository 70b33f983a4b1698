// Part of the SmartFox client replacement: SFSObject, a typed key/value store with its own wire form.
using System.Collections.Generic;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    /// <summary>
    /// Covers only part of the real SFSObject: there are no byte, short or numeric-array accessors
    /// and no IsNull, PutNull or RemoveElement, so code calling them will not compile against this
    /// stub.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        private readonly Dictionary<string, SFSDataWrapper> dataHolder = new Dictionary<string, SFSDataWrapper>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        public static SFSObject NewFromBinaryData(byte[] data)
        {
            return ByteArray.ReadObject(data);
        }

        public byte[] ToBinary()
        {
            return ByteArray.WriteObject(this);
        }

        internal IEnumerable<KeyValuePair<string, SFSDataWrapper>> Entries
        {
            get { return dataHolder; }
        }

        internal void Put(string key, SFSDataWrapper wrapper)
        {
            dataHolder[key] = wrapper;
        }

        // Like the real client: a missing key reads as the type's default (0, false, null);
        // a value of another type throws InvalidCastException.
        private T GetValue<T>(string key)
        {
            SFSDataWrapper wrapper;
            if (!dataHolder.TryGetValue(key, out wrapper))
            {
                return default(T);
            }
            return (T)wrapper.Data;
        }

        public bool ContainsKey(string key)
        {
            return dataHolder.ContainsKey(key);
        }

        public string[] GetKeys()
        {
            string[] keys = new string[dataHolder.Count];
            dataHolder.Keys.CopyTo(keys, 0);
            return keys;
        }

        public int Size()
        {
            return dataHolder.Count;
        }

        public string GetDump()
        {
            return ByteArray.Dump(this, 1);
        }

        public bool GetBool(string key) { return GetValue<bool>(key); }
        public int GetInt(string key) { return GetValue<int>(key); }
        public long GetLong(string key) { return GetValue<long>(key); }
        public float GetFloat(string key) { return GetValue<float>(key); }
        public double GetDouble(string key) { return GetValue<double>(key); }
        public string GetUtfString(string key) { return GetValue<string>(key); }
        public string GetText(string key) { return GetValue<string>(key); }
        public string[] GetUtfStringArray(string key) { return GetValue<string[]>(key); }
        public ISFSArray GetSFSArray(string key) { return GetValue<ISFSArray>(key); }
        public ISFSObject GetSFSObject(string key) { return GetValue<ISFSObject>(key); }

        public void PutBool(string key, bool val) { Put(key, new SFSDataWrapper(SFSDataType.BOOL, val)); }
        public void PutInt(string key, int val) { Put(key, new SFSDataWrapper(SFSDataType.INT, val)); }
        public void PutLong(string key, long val) { Put(key, new SFSDataWrapper(SFSDataType.LONG, val)); }
        public void PutFloat(string key, float val) { Put(key, new SFSDataWrapper(SFSDataType.FLOAT, val)); }
        public void PutDouble(string key, double val) { Put(key, new SFSDataWrapper(SFSDataType.DOUBLE, val)); }
        public void PutUtfString(string key, string val) { Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING, val)); }
        public void PutText(string key, string val) { Put(key, new SFSDataWrapper(SFSDataType.TEXT, val)); }
        public void PutUtfStringArray(string key, string[] val) { Put(key, new SFSDataWrapper(SFSDataType.UTF_STRING_ARRAY, val)); }
        public void PutSFSArray(string key, ISFSArray val) { Put(key, new SFSDataWrapper(SFSDataType.SFS_ARRAY, val)); }
        public void PutSFSObject(string key, ISFSObject val) { Put(key, new SFSDataWrapper(SFSDataType.SFS_OBJECT, val)); }
    }
}
