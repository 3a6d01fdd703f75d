/*
 * Keeps UI focus from being lost: each frame it remembers the selected object, and when nothing is
 * selected it restores the last one. setEnabled(false) suspends this.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FocusFix : MonoBehaviour {
	
	private GameObject prevObj;
	private bool focusEnabled = true;

	// Use this for initialization
	void Start () {
		focusEnabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(!focusEnabled){ // これが無いとホームボタンでもどってもフォーカスがなぜかOKボタンになる。
			return;
		}

		GameObject obj = EventSystem.current.currentSelectedGameObject;
		if(obj == null){
			EventSystem.current.SetSelectedGameObject(prevObj);
		}else{
			prevObj = obj;
		}
	}

	public void setEnabled(bool enabled){
		focusEnabled = enabled;
	}
}
