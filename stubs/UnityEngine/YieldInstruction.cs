// Stands in for the Unity engine: UnityEngine.YieldInstruction, the base of what a coroutine can yield.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
