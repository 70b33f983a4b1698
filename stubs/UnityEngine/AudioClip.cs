// Part of the Unity stand-in: an audio clip asset (a blank value with a name).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }
    }
}
