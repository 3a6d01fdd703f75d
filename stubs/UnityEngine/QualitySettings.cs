// Stands in for the Unity engine: UnityEngine.QualitySettings, as state.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }
}
