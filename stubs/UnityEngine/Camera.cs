// Stands in for the Unity engine: UnityEngine.Camera, an orthographic view looking down +z with no
// rotation: it maps world points to screen pixels and back.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get { return System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3((d.x / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                               (d.y / orthographicSize + 1f) / 2f * Screen.height, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                               c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
        }

        // The part of the world the camera shows, in x and y.
        internal Rect ViewRect
        {
            get
            {
                Vector3 c = transform.position;
                float h = orthographicSize, w = orthographicSize * aspect;
                return new Rect(c.x - w, c.y - h, 2f * w, 2f * h);
            }
        }
    }
}
