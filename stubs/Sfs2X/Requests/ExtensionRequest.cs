// Part of the SmartFox client replacement: an extension command with its parameters ("ext").
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    /// <summary>
    /// Packs the command as "c", its parameters as "p" (empty when null) and the room id as "r" (-1
    /// without a room) into an "ext" wire message.
    /// </summary>
    public class ExtensionRequest : IRequest, IWireRequest
    {
        private readonly ISFSObject wireParams = new SFSObject();

        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
        {
            wireParams.PutUtfString("c", extCmd);
            wireParams.PutSFSObject("p", parameters ?? new SFSObject());
            wireParams.PutInt("r", room != null ? room.Id : -1);
        }

        string IWireRequest.Action { get { return "ext"; } }

        ISFSObject IWireRequest.Params { get { return wireParams; } }
    }
}
