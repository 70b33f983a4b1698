// Part of the SmartFox client replacement: one typed value held by an SFSObject or SFSArray.
namespace Sfs2X.Entities.Data
{
    internal class SFSDataWrapper
    {
        public SFSDataType Type;
        public object Data;

        public SFSDataWrapper(SFSDataType type, object data)
        {
            Type = type;
            Data = data;
        }
    }
}
