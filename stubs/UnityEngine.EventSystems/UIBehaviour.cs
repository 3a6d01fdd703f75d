// Stands in for the Unity engine: UnityEngine.EventSystems.UIBehaviour, the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        // Active in the hierarchy and enabled.
        public virtual bool IsActive() { return enabled && gameObject.activeInHierarchy; }
    }
}
