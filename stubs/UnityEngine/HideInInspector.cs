// Part of the Unity stand-in: the HideInInspector attribute (no usage restriction, as in Unity).
namespace UnityEngine
{
    public sealed class HideInInspector : System.Attribute
    {
    }
}
