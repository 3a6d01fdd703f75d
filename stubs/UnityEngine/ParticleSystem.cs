// Stands in for the Unity engine: UnityEngine.ParticleSystem, without particles: it keeps whether it
// plays, on scaled time. A system that does not loop stops by itself once its duration and then its
// particles' lifetime have passed (checked lazily from Time.time).
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        // The main module: a view onto the system's settings, assignable like Unity's.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.looping; } set { system.looping = value; } }
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
        }

        [SerializeField] float duration = 5f;
        [SerializeField] bool looping = true;
        [SerializeField] float startLifetime = 5f;

        bool playing;
        float startedAt;

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying
        {
            get
            {
                if (playing && !looping && Time.time - startedAt >= duration + startLifetime) playing = false;
                return playing;
            }
        }

        // The engine sends these as its object starts and stops running: it plays each time (play on
        // awake, Unity's default), and a system that stops running stops.
        void OnEnable() { Play(false); }
        void OnDisable() { playing = false; }

        // Playing an already playing system does nothing.
        public void Play(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!ps.isPlaying) ps.startedAt = Time.time;
                ps.playing = true;
            }
        }

        List<ParticleSystem> Systems(bool withChildren)
        {
            var list = new List<ParticleSystem>();
            if (withChildren) list.AddRange(GetComponentsInChildren<ParticleSystem>());
            if (!list.Contains(this)) list.Insert(0, this);
            return list;
        }
    }
}
