// Part of the Unity stand-in: Debug.Log writes to standard output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Output.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
