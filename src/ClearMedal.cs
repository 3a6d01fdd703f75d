using UnityEngine;
using UnityEngine.UI;

public class ClearMedal : MonoBehaviour {

	public Texture2D[] numTex;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setNumber(int num){
		// Two digit images show values up to 99, e.g. 37 shows num1 = 3 and num0 = 7.
		num = Mathf.Clamp(num, 0, 99);
		int n0 = num % 10;
		int n1 = num / 10;

		Image image0 = transform.Find("num0").GetComponent<Image>();
		Image image1 = transform.Find("num1").GetComponent<Image>();
		Util.setImageSprite(image0, numTex[n0]);
		Util.setImageSprite(image1, numTex[n1]);	
	}
}
