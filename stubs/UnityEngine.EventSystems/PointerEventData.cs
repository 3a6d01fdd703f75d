// Stands in for the Unity engine: UnityEngine.EventSystems.PointerEventData, a pointer (mouse or touch) event: the left button's.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
