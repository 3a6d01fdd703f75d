// Stands in for the Unity engine: UnityEngine.UI.Navigation, how a Selectable hands the selection on. Only
// Explicit mode moves it here (to selectOnUp/Down/Left/Right); Unity's automatic search by layout is not done.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct Navigation
    {
        public enum Mode { Automatic = 3, Explicit = 4 }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;

        public static Navigation defaultNavigation
        {
            get { var n = new Navigation(); n.mode = Mode.Automatic; return n; }
        }
    }
}
