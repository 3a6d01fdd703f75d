// Stands in for the Unity engine: UnityEngine.AudioSource, silent: it keeps what plays and for how
// long. Playback runs on unscaled time (timeScale does not pause audio in Unity).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        bool playing;
        float startedAt;
        // The last clip started with PlayOneShot, and how many one-shots were started (for the host and tests).
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public bool isPlaying
        {
            get
            {
                // A clip that is not looping ends by itself.
                if (playing && !loop && (clip == null || Time.unscaledTime - startedAt >= clip.length)) playing = false;
                return playing;
            }
        }

        // The engine sends these as its object starts and stops running: it plays its clip each time
        // (play on awake, Unity's default), and a source that stops running stops playing.
        void OnEnable() { Play(); }
        void OnDisable() { Stop(); }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            lastOneShot = clip;
            oneShotCount++;
        }
    }
}
