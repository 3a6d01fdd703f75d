// Stands in for the Unity engine: UnityEngine.ParticleSystem, without particles: it keeps whether it
// plays, is paused or stopped, on scaled time. A system that does not loop stops by itself once its
// duration and then its particles' lifetime have passed (checked lazily from Time.time).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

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
            public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value.constant; } }
            public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
        }

        [SerializeField] float duration = 5f;
        [SerializeField] bool looping = true;
        [SerializeField] bool playOnAwake = true;
        [SerializeField] float startLifetime = 5f;
        [SerializeField] float simulationSpeed = 1f;

        enum State { Stopped, Playing, Paused }
        State state;
        float startedAt, pausedAt;
        float aliveUntil = float.NegativeInfinity;

        public MainModule main { get { return new MainModule(this); } }

        float Elapsed { get { return ((state == State.Paused ? pausedAt : Time.time) - startedAt) * simulationSpeed; } }

        void Refresh()
        {
            if (state == State.Playing && !looping && Elapsed >= duration + startLifetime) state = State.Stopped;
        }

        public bool isPlaying { get { Refresh(); return state == State.Playing; } }
        public bool isPaused { get { return state == State.Paused; } }
        public bool isStopped { get { Refresh(); return state == State.Stopped && !IsAlive(false); } }

        public float time
        {
            get
            {
                Refresh();
                if (state == State.Stopped || duration <= 0f) return 0f;
                return looping ? Elapsed % duration : Mathf.Min(Elapsed, duration);
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Refresh();
                if (ps.state != State.Stopped || Time.time < ps.aliveUntil) return true;
            }
            return false;
        }

        // The engine sends these as its object starts and stops running: playOnAwake plays the system
        // each time, and a system that stops running stops and loses its particles.
        void OnEnable() { if (playOnAwake) Play(false); }
        void OnDisable() { Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear); }

        // Playing an already playing system does nothing; a paused one resumes.
        public void Play(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Refresh();
                if (ps.state == State.Paused) ps.startedAt += Time.time - ps.pausedAt;
                else if (ps.state == State.Stopped) ps.startedAt = Time.time;
                ps.state = State.Playing;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (!ps.isPlaying) continue;
                ps.state = State.Paused;
                ps.pausedAt = Time.time;
            }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren))
            {
                // Stopping emission leaves the particles already out to live their lifetime.
                bool emitted = ps.isPlaying || ps.isPaused;
                ps.state = State.Stopped;
                ps.aliveUntil = emitted && stopBehavior == ParticleSystemStopBehavior.StopEmitting
                    ? Time.time + ps.startLifetime / Mathf.Max(ps.simulationSpeed, 0.0001f) : float.NegativeInfinity;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren)) ps.aliveUntil = float.NegativeInfinity;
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
