// Stands in for the Unity engine: the UnityEngine.EventSystems handler interfaces. The EventSystem (and the
// host, for pointer events) calls them on every enabled component of the target object that has them.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
    public interface ISubmitHandler { void OnSubmit(BaseEventData eventData); }
}
