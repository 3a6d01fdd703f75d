// Stands in for the Unity engine: UnityEngine.Material, a colour as state (no shader).
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        internal Material() { }

    }
}
