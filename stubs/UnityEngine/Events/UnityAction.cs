// Part of the Unity stand-in: the parameterless listener delegate.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
