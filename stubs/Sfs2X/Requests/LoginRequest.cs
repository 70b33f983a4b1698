// Part of the SmartFox client replacement: login with user name, password and zone ("login").
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class LoginRequest : IRequest, IWireRequest
    {
        private readonly ISFSObject wireParams = new SFSObject();

        public LoginRequest(string userName, string password, string zoneName)
        {
            wireParams.PutUtfString("un", userName);
            wireParams.PutUtfString("pw", password);
            wireParams.PutUtfString("zn", zoneName);
        }

        string IWireRequest.Action { get { return "login"; } }

        ISFSObject IWireRequest.Params { get { return wireParams; } }
    }
}
