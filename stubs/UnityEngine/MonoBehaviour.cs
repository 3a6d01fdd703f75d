// Stands in for the Unity engine: UnityEngine.MonoBehaviour, a script: it receives the engine's
// messages by name (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...; see
// Messages.cs) and runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        // Runs the routine up to its first yield at once, then once a frame after Update, as its
        // yields ask. It stops when the object is deactivated or destroyed (not when disabled).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.InScene || gameObject.dying || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            routines.Add(co);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            if (routines.Count == 0) return;
            foreach (var co in routines.ToArray()) co.Stop();
        }
    }
}
