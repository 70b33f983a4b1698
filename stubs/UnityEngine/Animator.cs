// Part of the Unity stand-in: an animator that only remembers the state it was told to play.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string currentState;

        public void Play(string stateName)
        {
            currentState = stateName;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            currentState = stateName;
        }
    }
}
