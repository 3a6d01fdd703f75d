// Stands in for the Unity engine: UnityEngine.UI.ScrollRect. No layout is done: it holds its horizontal
// scrollbar, which holds the scroll position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public Scrollbar horizontalScrollbar;
    }
}
