// Part of the Unity stand-in: base of the inspector attributes (order only).
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : System.Attribute
    {
        public int order { get; set; }
    }
}
