using UnityEngine;
using UnityEngine.UI;

public class ErrorDialog : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowDialog()
	{
		gameObject.SetActive(true);
	}

	public void ShowDialog(string msg)
	{
		// Sets the message before showing the dialog.
		transform.Find("baroon").Find("text").GetComponent<Text>().text = msg;
		ShowDialog();
	}

	public void CloseDialog()
	{
				gameObject.SetActive(false);
	}
}
