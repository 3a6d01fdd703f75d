/*
 * Runs the loading screen between scenes. It fades in from black, then starts an async scene load
 * held back from activating, and after a fixed two seconds fades back to black; only then does it
 * let the new scene activate. The tutorial flag selects the tutorial scene and resets the stage
 * counters; otherwise the stage number picks the scene. Substage 0 shows the stage title screen,
 * and other substages show a plain loading text with animated dots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingCanvas : MonoBehaviour {

	// front
	SpriteRenderer black;
	Text text;
	Text stageTitle;

	AsyncOperation asyncOp;

	float limitTime;
	bool inFadeOut;
	
	GameObject firstStage;
	GameObject loading;
	public Texture2D[] backTextures;

	void Awake() {
		firstStage = transform.Find("FirstStage").gameObject;
		loading    = transform.Find("Loading").gameObject;
		
		text = loading.transform.Find("Text2").GetComponent<Text> ();
		stageTitle = GameObject.Find ("StageTitle").GetComponent<Text> ();
		black = GameObject.Find("black").GetComponent<SpriteRenderer>();
		// Starts fully black so the fade-in begins from an opaque screen.
		setBlackAlpha(1);
		limitTime = 2.0f;
		inFadeOut = false;
	}

	void setLoadingScreen(bool isFirstStage){
		firstStage.SetActive(isFirstStage);
		stageTitle.gameObject.SetActive(isFirstStage);
		loading.SetActive(isFirstStage == false);
	}

	void Start () {
		if(GameManager.Instance.data.tutorialTitle){
			setLoadingScreen(false);
			StartCoroutine(loadTutorialStage());
		}else{
			setLoadingScreen(Stage.subStageNumber == 0);
			StartCoroutine(loadStage());
		}
		StartCoroutine(startFadeIn());
	}

	void setBlackAlpha(float alpha){
		Color color = black.color;
		color.a = alpha;
		black.color = color;
	}

	IEnumerator startFadeIn(){
		float fadeInTime = 1.0f;
		float t = 0;
		while(t <= fadeInTime){
			setBlackAlpha(1.0f - t / fadeInTime);
			t += Time.unscaledDeltaTime;
			yield return null;
		}
		setBlackAlpha(0);
	}

	IEnumerator startFadeOut(){
		float fadeOutTime = 1.0f;
		float t = 0;
		while(t <= fadeOutTime){
			setBlackAlpha(t / fadeOutTime);
			t += Time.unscaledDeltaTime;
			yield return null;
		}
		setBlackAlpha(1);
		// Activation is released only once the screen is fully black, so the scene switch happens
		// behind the cover.
		asyncOp.allowSceneActivation = true;
	}

	// Update is called once per frame
	void Update () {
		// Steps the dots five times a second in unscaled time, so the animation also runs when the
		// time scale is zero.
		switch((int)(Time.unscaledTime * 5)%4){
			case 0: text.text = ""; break;
			case 1: text.text = "."; break;
			case 2: text.text = ".."; break;
			case 3: text.text = "..."; break;
		}

		limitTime -= Time.unscaledDeltaTime;
		if(!inFadeOut && limitTime <= 0){
			StartCoroutine(startFadeOut());
			inFadeOut = true;
		}
	}

	IEnumerator loadStage(){
		yield return new WaitForSeconds(1.0f);

		// Wraps the stage number onto the seven scenes, e.g. stage 9 loads the desert scene.
		int stageIndex = Stage.stageNumber % 7;
		string[] stages = new string[]{ "stageSea", "stageGrass", "stageDesert", "stageMine", "stageBlueMine", "stageSnow", "stageHell" };
		asyncOp = SceneManager.LoadSceneAsync(stages[stageIndex]);
		asyncOp.allowSceneActivation = false;

		string[] stageTitles = new string[]{ "Sea Stage", "Grass Stage", "Desert Stage", "Mine Stage", "Blue Mine Stage", "Snow Stage", "Hell Stage" };
		stageTitle.text = stageTitles [stageIndex];
	}
	
	IEnumerator loadTutorialStage(){
		yield return new WaitForSeconds(1.0f);

		// 最初から始める
		Stage.stageNumber = 0;
		Stage.subStageNumber = 0;
		asyncOp = SceneManager.LoadSceneAsync("stageTutorial");
		asyncOp.allowSceneActivation = false;
	}
}
