// Stands in for the Unity engine: UnityEngine.Physics2D. Once a frame the engine loop calls Step:
// each live Rigidbody2D moves by its velocity, then every pair of enabled colliders on active objects
// that overlap (circles, and boxes turned with their transform) gets OnTriggerEnter2D in the first
// frame, OnTriggerStay2D in the next ones and OnTriggerExit2D when they part, on both sides, by
// SendMessage. A pair one of whose colliders an earlier message of the step disabled or hid gets no
// more messages and counts as parted. As in Unity a pair needs a Rigidbody2D on at least one side
// (not the same one) and a trigger on at least one side. Colliders are visited in creation order, so
// the order is fixed.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        static List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();

        internal static void Step(float dt)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(dt);

            var colliders = new List<Collider2D>(Object.FindObjectsOfType<Collider2D>()).FindAll(c => c.enabled);
            var bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }

            var before = new HashSet<(Collider2D, Collider2D)>(contacts, new PairComparer());
            var touching = new List<(Collider2D, Collider2D)>();
            foreach (var (a, b) in now)
            {
                // As in Unity, a collider disabled or hidden by an earlier message of this step has left its contacts.
                if (!Live(a) || !Live(b)) continue;
                touching.Add((a, b));
                string message = before.Contains((a, b)) || before.Contains((b, a)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a, b, message);
                Send(b, a, message);
            }
            var after = new HashSet<(Collider2D, Collider2D)>(touching, new PairComparer());
            foreach (var (a, b) in contacts)
            {
                if (after.Contains((a, b)) || after.Contains((b, a))) continue;
                Send(a, b, "OnTriggerExit2D");
                Send(b, a, "OnTriggerExit2D");
            }
            contacts = touching;
        }

        static bool Live(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        // To the collider's object, and to its rigidbody's object when that is another one.
        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self == null || !self.gameObject.activeInHierarchy) return;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var ca = a as CircleCollider2D;
            var cb = b as CircleCollider2D;
            if (ca != null && cb != null)
                return (ca.WorldCenter - cb.WorldCenter).magnitude < ca.WorldRadius + cb.WorldRadius;
            if (ca != null) return CircleBox(ca, (BoxCollider2D)b);
            if (cb != null) return CircleBox(cb, (BoxCollider2D)a);
            return BoxBox((BoxCollider2D)a, (BoxCollider2D)b);
        }

        // A box as its centre and its two half-axis vectors in world space.
        static void Box(BoxCollider2D box, out Vector2 center, out Vector2 u, out Vector2 v)
        {
            center = box.WorldCenter;
            u = box.WorldAxis(Vector3.right) * (box.size.x / 2f);
            v = box.WorldAxis(Vector3.up) * (box.size.y / 2f);
        }

        static bool CircleBox(CircleCollider2D circle, BoxCollider2D box)
        {
            Vector2 c, u, v;
            Box(box, out c, out u, out v);
            Vector2 d = circle.WorldCenter - c;
            // The box point nearest the circle's centre.
            Vector2 nearest = c + Clamp(d, u) + Clamp(d, v);
            return (circle.WorldCenter - nearest).magnitude < circle.WorldRadius;
        }

        // The part of d along the half axis h, clamped to the box.
        static Vector2 Clamp(Vector2 d, Vector2 h)
        {
            float len = h.magnitude;
            if (len == 0f) return Vector2.zero;
            return h / len * Mathf.Clamp(Vector2.Dot(d, h) / len, -len, len);
        }

        // Separating axes: the normals of both boxes' edges.
        static bool BoxBox(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ca, ua, va, cb, ub, vb;
            Box(a, out ca, out ua, out va);
            Box(b, out cb, out ub, out vb);
            foreach (var edge in new[] { ua, va, ub, vb })
            {
                var n = new Vector2(-edge.y, edge.x);
                if (n.magnitude == 0f) continue;
                n = n.normalized;
                float ra = Mathf.Abs(Vector2.Dot(ua, n)) + Mathf.Abs(Vector2.Dot(va, n));
                float rb = Mathf.Abs(Vector2.Dot(ub, n)) + Mathf.Abs(Vector2.Dot(vb, n));
                if (Mathf.Abs(Vector2.Dot(cb - ca, n)) >= ra + rb) return false;
            }
            return true;
        }

        class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }
            public int GetHashCode((Collider2D, Collider2D) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}
