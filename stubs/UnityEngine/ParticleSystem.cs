// Part of the Unity stand-in: a particle system that keeps its play state; no particles.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool playing;

        public void Play()
        {
            playing = true;
        }
    }
}
