// Part of the SmartFox client replacement: log out of the zone ("logout").
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class LogoutRequest : IRequest, IWireRequest
    {
        private readonly ISFSObject wireParams = new SFSObject();

        string IWireRequest.Action { get { return "logout"; } }

        ISFSObject IWireRequest.Params { get { return wireParams; } }
    }
}
