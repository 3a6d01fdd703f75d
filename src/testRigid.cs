using UnityEngine;

public class testRigid : MonoBehaviour {
	
	Rigidbody2D rbody;

	// Use this for initialization
	void Start () {
		rbody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		// Sets a new random direction every frame at speed 15.
		rbody.velocity = 15 * Util.randomOnCircle(1.0f);
	}
}
