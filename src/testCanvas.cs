using UnityEngine;
using UnityEngine.EventSystems;

public class testCanvas : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("Hello Unity!");
		GameManager gm = GameManager.Instance;
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public void hello(){
	}
	
	public void sorry(){
	}

	public void deselect(BaseEventData data) {
		Debug.Log("deselect");
	}
}
