// Part of the Unity stand-in: the handle of a scene load or unload.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal AsyncOperation()
        {
        }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }
    }
}
