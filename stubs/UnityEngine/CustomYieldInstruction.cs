// Stands in for the Unity engine: UnityEngine.CustomYieldInstruction. A coroutine that yields it
// resumes in the first later frame where keepWaiting is false.
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
}
