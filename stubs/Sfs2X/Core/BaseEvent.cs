// Part of the SmartFox client replacement: an event with its type and parameters.
using System.Collections.Generic;

namespace Sfs2X.Core
{
    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; set; }

        public IDictionary<string, object> Params { get; set; }
    }
}
