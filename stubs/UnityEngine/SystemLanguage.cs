// Stands in for the Unity engine: UnityEngine.SystemLanguage (the languages the game names), with Unity's values.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10, Japanese = 22, Russian = 30, ChineseTraditional = 41
    }
}
