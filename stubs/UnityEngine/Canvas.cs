// Part of the Unity stand-in: the UI root marker component.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
