// Stands in for the Unity engine: UnityEngine.CanvasGroup. alpha is state.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
