// Stands in for the Unity engine: UnityEngine.WaitForSeconds. A coroutine that yields it resumes in the
// first frame whose scaled Time.time is at least that many seconds after the yield.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
