// Stands in for the Unity engine: UnityEngine.AudioSource, silent: it keeps what plays and for how
// long. Playback runs on unscaled time (timeScale does not pause audio in Unity).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool playing, paused;
        float startedAt, pausedAt;
        // The last clip started with PlayOneShot, and how many one-shots were started (for the host and tests).
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        float Elapsed { get { return ((paused ? pausedAt : Time.unscaledTime) - startedAt) * Mathf.Abs(pitch); } }

        public bool isPlaying
        {
            get
            {
                // A clip that is not looping ends by itself.
                if (playing && !paused && !loop && (clip == null || Elapsed >= clip.length)) playing = false;
                return playing && !paused;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying && !paused || clip == null || clip.length <= 0f) return 0f;
                return loop ? Elapsed % clip.length : Mathf.Min(Elapsed, clip.length);
            }
        }

        // The engine sends these as its object starts and stops running: playOnAwake plays the clip
        // each time, and a source that stops running stops playing.
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            startedAt += Time.unscaledTime - pausedAt;
            paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            lastOneShot = clip;
            oneShotCount++;
        }
    }
}
