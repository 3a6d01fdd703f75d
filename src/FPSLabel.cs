using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FPSLabel : MonoBehaviour {

	Text text;
	float deltaSum;
	List<float> deltas;
	float waitTime;

	/// <summary>
	/// Averages frame times over the last 16 frames.
	/// </summary>
	float deltaCount = 16;

	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();

		deltaSum = 0;
		deltas = new List<float>();
		for(int i = 0; i < deltaCount; i++){
			// Each slot starts at one frame's time at 60 FPS until real frame times replace them.
			deltas.Add(1.0f / 60);
			deltaSum += 1.0f / 60;
		}
		waitTime = 0;
	}
	
	// Update is called once per frame
	void Update () {
		float delta = Time.deltaTime;

		// Keeps a running sum: the oldest value is taken out and the newest added, so there is no
		// full re-sum.
		deltaSum -= deltas[0];
		deltaSum += delta;

		deltas.RemoveAt(0);
		deltas.Add(delta);

		waitTime -= delta;
		if(waitTime <= 0){
			// FPS is frames over total seconds, e.g. 16 frames in 0.32 s gives 50.
			float fps = deltaCount / deltaSum;
			text.text = "FPS " + (int)fps;
			// The label is refreshed once a second.
			waitTime = 1.0f;
		}
	}
}
