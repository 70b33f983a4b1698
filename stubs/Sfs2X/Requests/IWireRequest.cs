// Part of the SmartFox client replacement: how a request becomes a wire message {a, p}.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    internal interface IWireRequest
    {
        string Action { get; }

        ISFSObject Params { get; }
    }
}
