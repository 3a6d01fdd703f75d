// Stands in for the Unity engine: UnityEngine.PlayerPrefs. The game reads prefs but never writes any,
// so none exist here: every key gives its default.
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) { return defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return defaultValue; }

        public static void DeleteAll() { }
    }
}
