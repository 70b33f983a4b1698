// Part of the SmartFox client replacement: the SmartFox event types the client raises.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    /// <summary>
    /// Defines only a few event type names; the real SFSEvent has many more, such as LOGOUT and
    /// PUBLIC_MESSAGE.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PING_PONG = "pingPong";
        public const string USER_EXIT_ROOM = "userExitRoom";

        public SFSEvent(string type, IDictionary<string, object> data) : base(type, data)
        {
        }
    }
}
