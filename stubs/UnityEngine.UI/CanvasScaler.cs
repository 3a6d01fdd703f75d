// Stands in for the Unity engine: UnityEngine.UI.CanvasScaler. No scaling is done: it holds its settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float scaleFactor = 1f;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}
