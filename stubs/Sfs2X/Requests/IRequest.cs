// Part of the SmartFox client replacement: a request handed to SmartFox.Send.
namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }
}
