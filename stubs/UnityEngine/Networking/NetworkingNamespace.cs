// Part of the Unity stand-in: keeps the UnityEngine.Networking namespace present (imported, nothing used).
namespace UnityEngine.Networking
{
    internal static class NetworkingNamespace
    {
    }
}
