// Part of the Unity stand-in: the one-argument listener delegate.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
