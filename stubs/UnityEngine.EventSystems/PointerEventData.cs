// Stands in for the Unity engine: UnityEngine.EventSystems.PointerEventData, a pointer (mouse or touch) event.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position;
        public InputButton button;
        // The object the pointer is over.
        public GameObject pointerEnter;
    }
}
