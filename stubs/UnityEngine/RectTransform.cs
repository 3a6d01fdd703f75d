// Stands in for the Unity engine: UnityEngine.RectTransform, a UI transform with a size.
// anchoredPosition is the local position's x and y; rect is a rectangle of sizeDelta around the
// centre (pivot 0.5, 0.5), as with anchors that meet at a point.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 sizeDeltaField;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return sizeDeltaField; } set { sizeDeltaField = value; } }

        public Rect rect { get { return new Rect(-sizeDeltaField.x / 2f, -sizeDeltaField.y / 2f, sizeDeltaField.x, sizeDeltaField.y); } }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            var r = source as RectTransform;
            if (r != null) sizeDeltaField = r.sizeDeltaField;
        }
    }
}
