// Part of the Unity stand-in: a sprite asset (a blank value with a name).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
