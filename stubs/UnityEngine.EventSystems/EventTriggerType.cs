// Stands in for the Unity engine: UnityEngine.EventSystems.EventTriggerType, the events an EventTrigger entry can answer (the one the host wires).
namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { Select }
}
