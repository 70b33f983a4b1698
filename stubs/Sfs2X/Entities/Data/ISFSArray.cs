// Part of the SmartFox client replacement: the typed list interface (foreach yields the plain values).
using System.Collections;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray : IEnumerable
    {
        int Count { get; }
        int Size();
        string GetDump();
        byte[] ToBinary();

        int GetInt(int index);
        string GetUtfString(int index);
        string GetText(int index);
        ISFSArray GetSFSArray(int index);
        ISFSObject GetSFSObject(int index);

        void AddBool(bool val);
        void AddInt(int val);
        void AddLong(long val);
        void AddFloat(float val);
        void AddUtfString(string val);
        void AddText(string val);
        void AddSFSArray(ISFSArray val);
        void AddSFSObject(ISFSObject val);
    }
}
