// Stands in for the Unity engine: UnityEngine.AsyncOperation, here a scene load from
// SceneManager.LoadSceneAsync. At the end of a frame the scene is ready (progress 0.9); the load
// happens at the end of the first frame in which allowSceneActivation is true, and then isDone.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;

        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }

        public bool allowSceneActivation { get; set; } = true;
    }
}
