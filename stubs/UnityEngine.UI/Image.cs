// Stands in for the Unity engine: UnityEngine.UI.Image, a UI picture (its sprite and colour as state).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
