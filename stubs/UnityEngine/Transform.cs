// Stands in for the Unity engine: UnityEngine.Transform, position, rotation and scale in a tree.
// A point goes from local to world space by scale, then rotation, then position, up the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPositionField;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
        public Quaternion localRotation { get { return localRotationField; } set { localRotationField = value; } }
        public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }

        public Vector3 position
        {
            get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            // This stub multiplies the parents' scales axis by axis and ignores their rotation.
            // Unity's lossyScale takes a rotated parent into account, so under a turned,
            // non-uniformly scaled parent the two give different results.
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
            return parentField == null ? p : parentField.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentField != null) point = parentField.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotationField) * (point - localPositionField);
            return new Vector3(Divide(p.x, localScaleField.x), Divide(p.y, localScaleField.y), Divide(p.z, localScaleField.z));
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        // Moves along the object's own axes (Space.Self), without its scale.
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t.parentField != null) t = t.parentField;
                return t;
            }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        // worldPositionStays keeps the world position, rotation and scale; otherwise the local values stay.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == parentField) return;
            for (var t = parent; t != null; t = t.parentField)
                if (t == this) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 s = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, s.x), Divide(worldScale.y, s.y), Divide(worldScale.z, s.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.RefreshTree(gameObject);
        }

        // Links into the tree as the last child, with no other change.
        internal void Attach(Transform parent)
        {
            if (parentField != null) parentField.children.Remove(this);
            parentField = parent;
            if (parent != null) parent.children.Add(this);
        }

        // Puts a new transform in this one's place (AddComponent<RectTransform> on a plain object).
        internal Transform ReplaceWith(Transform replacement)
        {
            replacement.CopyFrom(this);
            if (parentField != null) parentField.children[parentField.children.IndexOf(this)] = replacement;
            replacement.parentField = parentField;
            foreach (var child in children) child.parentField = replacement;
            replacement.children.AddRange(children);
            children.Clear();
            parentField = null;
            gameObject.ReplaceTransform(this, replacement);
            replacement.gameObject = gameObject;
            Engine.components.Add(replacement);
            destroyed = true;
            return replacement;
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
        /// where Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        // A child by name, or a path "a/b" down through children, inactive ones included.
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal override void CopyFrom(Component source)
        {
            var t = (Transform)source;
            localPositionField = t.localPositionField;
            localRotationField = t.localRotationField;
            localScaleField = t.localScaleField;
        }
    }
}
