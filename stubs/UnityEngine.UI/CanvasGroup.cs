// Stands in for the Unity engine: UnityEngine.CanvasGroup. alpha is state; interactable false makes the
// Selectables under it non-interactable.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
