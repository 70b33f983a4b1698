// Part of the SmartFox client replacement: join a room by name ("join").
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public class JoinRoomRequest : IRequest, IWireRequest
    {
        private readonly ISFSObject wireParams = new SFSObject();

        public JoinRoomRequest(string roomName)
        {
            wireParams.PutUtfString("n", roomName);
        }

        string IWireRequest.Action { get { return "join"; } }

        ISFSObject IWireRequest.Params { get { return wireParams; } }
    }
}
