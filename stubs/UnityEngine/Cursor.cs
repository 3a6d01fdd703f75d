// Stands in for the Unity engine: UnityEngine.Cursor and CursorMode, as state.
namespace UnityEngine
{
    public enum CursorMode { ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        // The cursor image last set (null is the system arrow).
        public static Texture2D texture;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }
    }
}
