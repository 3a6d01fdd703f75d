// Stands in for the Unity engine: UnityEngine.Collider2D, the base of the 2D collider shape.
// Physics2D.Step finds the overlaps and sends the trigger messages.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        // The nearest Rigidbody2D on this object or up its parents.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // The shape's centre in world space, and where a local axis points in world space (scaled
        // and turned with the transform).
        internal Vector2 WorldCenter { get { return transform.position; } }
        internal Vector2 WorldAxis(Vector3 local)
        {
            return transform.TransformPoint(local) - transform.TransformPoint(Vector3.zero);
        }
    }
}
