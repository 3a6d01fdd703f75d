// Stands in for the Unity engine: UnityEngine.RuntimeAnimatorController, an animator controller
// asset known by name only; the host makes them with `new RuntimeAnimatorController { name = ... }`.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
