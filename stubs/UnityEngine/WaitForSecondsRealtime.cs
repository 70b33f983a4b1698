// Part of the Unity stand-in: waits on the real clock (the manual clock when tests drive frames).
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtime + seconds;
                if (Time.realtime < waitUntil) return true;
                waitUntil = -1f;
                return false;
            }
        }
    }
}
