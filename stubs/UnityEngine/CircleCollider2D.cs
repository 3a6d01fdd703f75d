// Stands in for the Unity engine: UnityEngine.CircleCollider2D.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        // The radius scales with the larger of the object's x and y scale, as in Unity.
        internal float WorldRadius
        {
            get { return radius * Mathf.Max(WorldAxis(Vector3.right).magnitude, WorldAxis(Vector3.up).magnitude); }
        }
    }
}
