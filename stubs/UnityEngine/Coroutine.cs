// Stands in for the Unity engine: UnityEngine.Coroutine, a routine started by
// MonoBehaviour.StartCoroutine. Yielding one waits until it has ended.
//
// What a routine may yield: null (the next frame), WaitForSeconds (scaled time), a
// CustomYieldInstruction such as WaitUntil, another Coroutine (until it ends), an AsyncOperation
// (until isDone), or an IEnumerator, which runs as a nested routine at once; the routine goes on when
// it ends. Anything else waits one frame. The engine resumes routines once a frame, after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly List<IEnumerator> stack = new List<IEnumerator>();
        object waitingFor;
        int yieldFrame;
        double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Add(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }

        // Whether what it yielded lets it go on now; never in the frame it yielded.
        internal bool Ready()
        {
            if (Time.frameCount <= yieldFrame) return false;
            try
            {
                if (waitingFor is WaitForSeconds) return Time.now + 1e-6 >= resumeAt;
                if (waitingFor is CustomYieldInstruction) return !((CustomYieldInstruction)waitingFor).keepWaiting;
                return true;
            }
            catch (Exception e)
            {
                Engine.Report(e);
                Stop();
                return false;
            }
        }

        // Runs the routine to its next yield. An exception ends it and is reported.
        internal void Advance()
        {
            while (!done)
            {
                var top = stack[stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.RemoveAt(stack.Count - 1);
                    if (stack.Count == 0) Stop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    stack.Add((IEnumerator)y);
                    continue;
                }
                waitingFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds) resumeAt = Time.now + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }
}
