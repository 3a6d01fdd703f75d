// Stands in for the Unity engine: UnityEngine.UI.ToggleGroup, which keeps at most one of its enabled Toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// There is no allowSwitchOff here: the group always acts as Unity's default (false) and keeps
    /// its last toggle on.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
                if (other != toggle) other.isOn = false;
        }

        internal bool AnyOtherToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles)
                if (other != toggle && other.isOn) return true;
            return false;
        }
    }
}
