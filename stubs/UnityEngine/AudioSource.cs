// Part of the Unity stand-in: an audio source that keeps its clip and play state; no sound.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip currentClip;
        private bool playing;

        public AudioClip clip
        {
            get { return currentClip; }
            set { currentClip = value; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
