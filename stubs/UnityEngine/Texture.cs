// Part of the Unity stand-in: base of texture assets.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }
}
