// Stands in for the Unity engine: UnityEngine.Physics2D. Once a frame the engine loop calls Step:
// each live Rigidbody2D moves by its velocity, then every pair of enabled circle colliders on active
// objects that overlap gets OnTriggerEnter2D in the first frame and OnTriggerStay2D in the next ones,
// on both sides, by SendMessage (no script here handles OnTriggerExit2D, so none is sent). A pair one
// of whose colliders an earlier message of the step disabled or hid gets no more messages and counts
// as parted. As in Unity a pair needs a Rigidbody2D on at least one side (not the same one) and a
// trigger on at least one side. Colliders are visited in creation order, so the order is fixed.
using System.Collections.Generic;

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

            var before = new HashSet<(Collider2D, Collider2D)>(contacts);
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
            var ca = (CircleCollider2D)a; var cb = (CircleCollider2D)b;
            return (ca.WorldCenter - cb.WorldCenter).magnitude < ca.WorldRadius + cb.WorldRadius;
        }
    }
}
