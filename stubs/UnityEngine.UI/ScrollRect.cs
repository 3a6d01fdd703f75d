// Stands in for the Unity engine: UnityEngine.UI.ScrollRect. No layout is done: it holds its parts, and the
// scrollbars hold the scroll position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public Scrollbar horizontalScrollbar;
        public Scrollbar verticalScrollbar;
    }
}
