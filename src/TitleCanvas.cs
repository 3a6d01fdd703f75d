/*
 * Runs the title screen: restores normal time scale, plays the title music, unlocks the
 * first-entry achievement and keeps the selection on one of three buttons, blinking the selected
 * one. The quit dialog on the overlay canvas remembers the prior selection and restores it when
 * dismissed with No.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TitleCanvas : MonoBehaviour {
	GameObject startButton;
	GameObject exitButton;
	GameObject optionButton;
	GameObject currentSelected;

	public AudioClip bgm;

	float blinkTime;

	void Awake() {
		GameManager gm = GameManager.Instance;
		// Resets time scale in case a previous scene left the game paused or slowed.
		Time.timeScale = 1;

		startButton = transform.Find("TapPanel").Find("StartButton").gameObject;
		exitButton = transform.Find("TapPanel").Find("ExitButton").gameObject;
		optionButton = transform.Find("TapPanel").Find("OptionButton").gameObject;
		blinkTime = 0;
	}
	
	// Use this for initialization
	void Start () {
		GameSound.Instance.playBgm(bgm, 0.4f);
		Util.selectGameObject(startButton);

		AchievementController.UnLockAchieve("FirstEnterGame");
	}
	
	// Update is called once per frame
	void Update () {
		// On any selection change all three buttons return to full opacity, so only the newly
		// selected one blinks.
		if( currentSelected != Util.getSelectedGameObject() ) {
			currentSelected = Util.getSelectedGameObject();
			blinkTime = 0;
			startButton.GetComponent<CanvasGroup>().alpha = 
			exitButton.GetComponent<CanvasGroup>().alpha =
			optionButton.GetComponent<CanvasGroup>().alpha = 
				1.0f;
		}

		// A lost selection falls back to the start button, restarting its blink.
		if ( currentSelected == null ) {
			Util.selectGameObject(startButton);
			currentSelected = startButton;
			blinkTime = 0;
			startButton.GetComponent<CanvasGroup>().alpha = 
			exitButton.GetComponent<CanvasGroup>().alpha =
			optionButton.GetComponent<CanvasGroup>().alpha =
				1.0f;
		}

		if ( currentSelected == startButton || currentSelected == exitButton || currentSelected == optionButton ) {
			// Alpha follows 0.5 + 0.5 * cos(5t), starting at 1 and reaching 0 after about 0.63
			// seconds.
			float a = 0.5f + 0.5f * Mathf.Cos(5f * blinkTime);
			currentSelected.GetComponent<CanvasGroup>().alpha = a;
		}

		blinkTime += Time.deltaTime;
	}

	public void goToOpening() {
		GameSound.Instance.playButton();
		SceneSwitcher switcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
		switcher.goTo("menu");
	}

	public void exit()
	{
		GameSound.Instance.playButton();
		showQuitDialog();
	}

	GameObject selectPrev;

	public void showQuitDialog()
	{
		GameObject quitDialog = GameObject.Find("OverlayCanvas").transform.Find("QuitDialog").gameObject;
		quitDialog.SetActive(true);

		// Kept so closeQuitDialog can give focus back to what was selected before the dialog
		// opened.
		selectPrev = EventSystem.current.currentSelectedGameObject;
		Util.selectGameObject(quitDialog.transform.Find("NoButton").gameObject);
	}

	public void closeQuitDialog(bool yes)
	{
		GameSound.Instance.playButton();
		if(yes)
		{
			Application.Quit();
		}
		else
		{
			GameObject quitDialog = GameObject.Find("OverlayCanvas").transform.Find("QuitDialog").gameObject;
			quitDialog.SetActive(false);

			Util.selectGameObject(selectPrev);
		}
	}
}
