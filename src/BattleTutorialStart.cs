using UnityEngine;

public class BattleTutorialStart : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameObject.Find("TutorialPanel").GetComponent<TutorialPanel>().startBattleTutorial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
