// Part of the Unity stand-in: a texture asset (a blank value with a name).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }
}
