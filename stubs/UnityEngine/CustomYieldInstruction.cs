// Stands in for the Unity engine: UnityEngine.CustomYieldInstruction. A coroutine that yields it
// resumes in the first later frame where keepWaiting is false.
namespace UnityEngine
{
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
