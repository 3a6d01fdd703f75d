using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises OnEnter with its own object when the pointer enters it. Get adds it to an object that
/// lacks one.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerEnterHandler
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate OnEnter;

	public static EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null) listener = go.AddComponent<EventTriggerListener>();
		return listener;
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (OnEnter != null) OnEnter(gameObject);
	}
}
