using UnityEngine;

public class DebugStageButton : MonoBehaviour {
	
	public int stage;
	public int substage;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public void onClick(){
		GameManager.Instance.loadStage(stage, substage);
	}
}
