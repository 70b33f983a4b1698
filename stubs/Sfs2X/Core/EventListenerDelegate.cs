// Part of the SmartFox client replacement: the listener type of SmartFox events.
namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);
}
