// Stands in for the Unity engine: UnityEngine.Renderer, without pixels. At the end of each frame the
// engine loop calls UpdateVisibility: a renderer on an active object is visible while its
// bounds overlap the main camera's view, and OnBecameVisible / OnBecameInvisible are sent to its
// object by SendMessage when that changes (a renderer starts invisible, without a message).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool isVisible;
        Material materialField;
        public Material material { get { return materialField ?? (materialField = new Material()); } }

        static HashSet<Renderer> shown = new HashSet<Renderer>();

        // The object's position with its scale as the size; a SpriteRenderer uses its sprite's size.
        public virtual Bounds bounds
        {
            get
            {
                Vector3 scale = transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero);
                return new Bounds(transform.position, new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            }
        }

        internal static void UpdateVisibility()
        {
            Camera camera = Camera.main;
            Rect view = camera != null ? camera.ViewRect : new Rect();
            var now = new HashSet<Renderer>();
            foreach (var renderer in FindObjectsOfType<Renderer>())
            {
                bool visible = false;
                if (camera != null)
                {
                    Bounds b = renderer.bounds;
                    visible = b.max.x >= view.xMin && b.min.x <= view.xMax && b.max.y >= view.yMin && b.min.y <= view.yMax;
                }
                if (visible) now.Add(renderer);
                if (visible == renderer.isVisible) continue;
                renderer.isVisible = visible;
                renderer.gameObject.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
            }
            // A renderer whose object was deactivated or destroyed is no longer seen; it gets no message.
            foreach (var renderer in shown)
                if (!now.Contains(renderer)) renderer.isVisible = false;
            shown = now;
        }
    }
}
