// Stands in for the Unity engine: UnityEngine.BoxCollider2D.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }
}
