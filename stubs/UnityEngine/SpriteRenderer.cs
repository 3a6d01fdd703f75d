// Stands in for the Unity engine: UnityEngine.SpriteRenderer, a sprite and a tint as state.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's extent moved, scaled and turned with the transform (as an axis-aligned box).
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 lo = sprite.bounds.min, hi = sprite.bounds.max;
                Vector3 min = transform.TransformPoint(lo), max = min;
                foreach (var corner in new[] { new Vector3(hi.x, lo.y, 0f), new Vector3(lo.x, hi.y, 0f), hi })
                {
                    Vector3 p = transform.TransformPoint(corner);
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds((min + max) / 2f, max - min);
            }
        }
    }
}
