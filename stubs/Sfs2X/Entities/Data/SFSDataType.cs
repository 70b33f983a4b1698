// Part of the SmartFox client replacement: the type codes of typed values (the real SFS2X codes).
namespace Sfs2X.Entities.Data
{
    internal enum SFSDataType
    {
        NULL = 0,
        BOOL = 1,
        INT = 4,
        LONG = 5,
        FLOAT = 6,
        DOUBLE = 7,
        UTF_STRING = 8,
        UTF_STRING_ARRAY = 16,
        SFS_ARRAY = 17,
        SFS_OBJECT = 18,
        TEXT = 20
    }
}
