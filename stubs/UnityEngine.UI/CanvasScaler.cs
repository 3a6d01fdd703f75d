// Stands in for the Unity engine: UnityEngine.UI.CanvasScaler. No scaling is done: it holds its scale factor.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float scaleFactor = 1f;
    }
}
