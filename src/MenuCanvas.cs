/*
 * Drives the main menu. On wake it records a new high score, clears the run score and unpauses. It
 * then wires hover descriptions to the five menu buttons and hides stage select until it is
 * unlocked. Half a second after start, the button panel slides in from the left through iTween
 * callbacks; on first run the title tutorial opens instead. Each frame the description follows the
 * focused button, and the push methods play a sound, then switch scenes or open the quit dialog.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MenuCanvas : MonoBehaviour {

	// descriebe
	Text descText;
	string[] texts;
	GameObject currentSelected;
	GameObject[] buttons;
	SceneSwitcher switcher;
	GameObject selectPrev;

	void Awake() {
		// ハイスコア更新
		if(GameManager.Instance.data.highscore < Stage.score){
			GameManager.Instance.data.highscore = Stage.score;
			GameManager.Instance.data.save();
		}
		Stage.resetScore();

		Transform buttonPanel = transform.Find("ButtonPanel");
		buttonPanel.Find("Frame").Find("HighScoreText").GetComponent<Text>().text = "High Score " + GameManager.Instance.data.highscore;
		
		Time.timeScale = 1; // ポーズ解除
		
		// initialize
		descText = transform.Find("ButtonPanel").Find("DescText").GetComponent<Text>();
		
		Transform layout = buttonPanel.Find("Frame").Find("Layout");
		buttons = new GameObject[]{
			layout.Find("NewGameButton").gameObject,
			layout.Find("StageSelectButton").gameObject,
			layout.Find("StatusButton").gameObject,
			layout.Find("ReplayButton").gameObject,
			layout.Find("ExitButton").gameObject,
		};
		
		// The localized array is indexed in button order, so it needs at least one entry per
		// button.
		texts = LanguageManager.GetLocalizeArray(191);
		switcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
		currentSelected = null;
		
		// ステージセクすが未解禁なら開始してまもなくは開かない
		if (!GameManager.Instance.data.enabledStageSelect) {
			buttons[1].SetActive(false);
		}
		
		foreach(GameObject button in buttons){
			// Hovering a button both shows its description and selects it, so updateDesc then sees
			// the same button as focused.
			EventTriggerListener.Get(button).OnEnter += delegate(GameObject hovered) {
				int index = buttons.ToList().IndexOf(hovered);
				descText.text = texts[index];
				Util.selectGameObject(hovered);
			};
		}
	}
	
	// Use this for initialization
	void Start () {
		GameSound.Instance.playBgm(GameSound.Instance.bgmStageSelect, 0.5f);
		StartCoroutine(showPanelCr());
	}
	
	void updateDesc () {
		// Rescans the buttons only when focus has left the remembered object, so the text is not
		// rewritten every frame.
		if(!Util.isSelectedGameObject(currentSelected)){
			currentSelected = Util.getSelectedGameObject();
			
			for(int i = 0; i < buttons.Length; i++){
				if(Util.isSelectedGameObject(buttons[i])){
					descText.text = texts[i];
					break;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
		updateDesc();
	}

	IEnumerator showPanelCr(){
		yield return new WaitForSeconds(0.5f);
		showPanel();
	}

	void showPanel(){
		// On first run the tutorial opens and the panel is shown in place, with no slide and no
		// focus step.
		if(GameManager.Instance.data.tutorialTitle){
			// 初回起動ならチュートリアルを表示する
			GameObject obj = transform.Find("TutorialPanel").gameObject;
			obj.SetActive(true);
			obj.GetComponent<TutorialPanel>().startTitleTutorial();
		}
		
		int width = Screen.width;
		GameObject panel = transform.Find("ButtonPanel").gameObject;
		if(!GameManager.Instance.data.tutorialTitle){
			panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(-width, 0);
			iTween.ValueTo (gameObject, iTween.Hash (
				"from", -width,
				"to", 0,
				"time", 0.5f,
				"easeType", iTween.EaseType.easeOutQuad,
				"onupdate", "buttonPosUpdate",
				"oncomplete", "buttonPosComplete"
			));
		}
		panel.SetActive(true);
	}
	
	public void buttonPosUpdate (float x) {
		GameObject panel = transform.Find("ButtonPanel").gameObject;
		// Applies the tweened x with a fixed y of -50, not the 0 used for the starting position.
		panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, -50);
	}
	
	public void buttonPosComplete () {
		if(!GameManager.Instance.data.tutorialTitle){
			if(GameManager.Instance.data.enabledStageSelect){
				Util.selectGameObject("StageSelectButton");
			}else{
				Util.selectGameObject("NewGameButton");
				// With stage select hidden, passes the new game and status buttons to
				// Util.setHorizontalNavi, which skips the hidden button.
				Util.setHorizontalNavi(buttons[0].GetComponent<Button>(), buttons[2].GetComponent<Button>());
			}
		}
	}

	void goToNewGame(){
		StoryData.nextScene = StoryData.NextScene.StageSelect;
		switcher.goTo("storyOpening", true);
	}
	
	void goToStageSelect(){
		// Integer division counts full passes through all stages, e.g. a stages value of 25 with
		// lastStageNumber 11 gives 2.
		StageSelectPanel.clearMedal = GameManager.Instance.data.stages / (Stage.lastStageNumber + 1);
		switcher.goTo("stageSelect", true);
	}
	
	void goToTitle(){
		switcher.goTo("title", true);
	}

	public void pushNewGame () {
		GameSound.Instance.playButton();
		goToNewGame();
	}
	
	public void pushStageSelect () {
		GameSound.Instance.playButton();
		goToStageSelect();
	}
	
	public void pushStatus () {
		GameSound.Instance.playButton();
		switcher.goTo("status", false);
	}
	
	/// <summary>
	/// Opens the quit dialog rather than any shop.
	/// </summary>
	public void pushShop () {
		GameSound.Instance.playButton();
		showQuitDialog();
	}

	public void pushReplay () {
		GameSound.Instance.playButton();
		switcher.goTo("replay", false);
	}
	
	public void pushMe () {
		GameSound.Instance.playSe(GameSound.Instance.seStartButton);
		showPanel();
	}

	public void showQuitDialog(){
		GameObject dialog = transform.Find("QuitDialog").gameObject;
		dialog.SetActive(true);
		
		// Remembers the focused object so that declining the dialog can return focus to it.
		selectPrev = EventSystem.current.currentSelectedGameObject;
		Util.selectGameObject(dialog.transform.Find("NoButton").gameObject);
	}

	public void closeQuitDialog(bool yes){
		GameSound.Instance.playButton();
		if(yes){
			GameManager.Instance.data.save();
			transform.Find("QuitDialog").gameObject.SetActive(false);
			goToTitle();
		}else{
			transform.Find("QuitDialog").gameObject.SetActive(false);
			Util.selectGameObject(selectPrev);
		}
	}
}
