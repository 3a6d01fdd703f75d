using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Writes a log message whenever the object is selected.
/// </summary>
public class SelectTrigger : EventTrigger {

    public override void OnSelect(BaseEventData data)
    {
        Debug.Log("OnSelect called.");
    }

}
