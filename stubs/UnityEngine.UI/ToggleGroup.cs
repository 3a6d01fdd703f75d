// Stands in for the Unity engine: UnityEngine.UI.ToggleGroup, which keeps at most one of its enabled Toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        readonly List<Toggle> toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle other in toggles.ToArray())
                if (other != toggle) other.Set(false, sendCallback);
        }

        internal bool AnyOtherToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles)
                if (other != toggle && other.isOn) return true;
            return false;
        }
    }
}
