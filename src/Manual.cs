/*
 * Switches between manual images each time the manual input is pressed and keeps the choice in
 * game data. With disappearable set, a third step hides both images.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manual : MonoBehaviour {

	public bool disappearable;
	GameObject image0;
	GameObject image1;

	// Use this for initialization
	void Start () {
		image0 = transform.Find("image0").gameObject;
		image1 = transform.Find("image1").gameObject;

		setIndex(GameManager.Instance.data.manualIndex);
		InitManualSprite();

	}

	void InitManualSprite()
	{
		Sprite image = Resources.Load<Sprite>("manual_" + LanguageManager.CurrentLanguage);
		if (image != null)
		{
			image1.GetComponent<Image>().sprite = image;
		}
	}

	void setIndex(int i){
		// Wraps the index: for example, 2 becomes 0 when disappearable is off, but hides both
		// images when it is on.
		i %= disappearable ? 3 : 2;
		image0.SetActive(i == 0);
		image1.SetActive(i == 1);
		GameManager.Instance.data.manualIndex = i;
	}

	// Update is called once per frame
	void Update () {
		if(InputManagerExtension.PlayerActions.Manual.WasPressed){
			setIndex(GameManager.Instance.data.manualIndex + 1);
		}
	}
}
