// Stands in for the Unity engine: UnityEngine.Canvas, the root of a UI tree. Nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
