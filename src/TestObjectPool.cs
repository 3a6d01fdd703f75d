using UnityEngine;
using Lv1;

public class TestObjectPool : MonoBehaviour {

	public GameObject pclPrefab;

	// Use this for initialization
	void Start () {
		Debug.Log(pclPrefab.CountPooled());
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(Camera.main.aspect);
	}
}
