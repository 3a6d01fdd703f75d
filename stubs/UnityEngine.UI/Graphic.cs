// Stands in for the Unity engine: UnityEngine.UI.Graphic, the base of the drawn UI components. Nothing is drawn:
// it keeps the colour as state.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
}
