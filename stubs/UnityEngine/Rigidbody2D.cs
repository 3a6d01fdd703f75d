// Stands in for the Unity engine: UnityEngine.Rigidbody2D. Physics2D.Step moves its object by its
// velocity once a frame; AddForce changes the velocity at the next step. No gravity, no collision response.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float drag;
        public Vector2 velocity { get; set; }
        Vector2 force;

        public void AddForce(Vector2 force) { this.force += force; }

        internal void Step(float dt)
        {
            var v = velocity + force * dt;
            force = Vector2.zero;
            v *= 1f / (1f + drag * dt);
            velocity = v;
            transform.position += (Vector3)(v * dt);
        }
    }
}
