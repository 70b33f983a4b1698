// Part of the Unity stand-in: the game clock of the player loop.
namespace UnityEngine
{
    public static class Time
    {
        internal static float currentTime;
        internal static float currentDelta;
        internal static float realtime;

        public static float time
        {
            get { return currentTime; }
        }

        public static float deltaTime
        {
            get { return currentDelta; }
        }
    }
}
