// Stands in for the Unity engine: UnityEngine.Texture, a size without pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }
}
