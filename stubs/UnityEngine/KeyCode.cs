// Stands in for the Unity engine: UnityEngine.KeyCode (the keys the game and the host use), with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13, Escape = 27, Space = 32, K = 107, M = 109,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
