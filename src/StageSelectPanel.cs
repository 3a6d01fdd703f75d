/*
 * Drives a stage-select page of seven stage buttons, where each slot maps to a stage number offset
 * by the static clear-medal page. Awake caches the buttons. Start shows the unlocked slots and
 * places the pulsing New label, then either plays a reveal sequence for a newly unlocked stage or
 * selects the highest slot after a delay. Update follows the EventSystem selection to move the
 * cursor and refresh the balloon text. incrementMedal pages through medal levels and rebuilds the
 * button states.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class StageSelectPanel : MonoBehaviour {

	public Texture2D[] numbers;
	GameObject contPanel;

	GameObject[] buttons;
	GameObject cursor;
	GameObject newLabel;
	GameObject selectedObj;
	
	SceneSwitcher switcher;
	int selectStage;

	/// <summary>
	/// Static, so the chosen medal page outlives this panel and is used again when the scene
	/// reloads; incrementMedal keeps it between 0 and data.stages / (Stage.lastStageNumber + 1).
	/// </summary>
	public static int clearMedal = 0;

	public GameObject debugButton;

	public AudioClip seFirstNextStage;
	public AudioClip seExplodeFirstNextStage;

	/// <summary>
	/// Each medal page spans lastStageNumber + 1 stages, so slot 2 on page 1 maps to stage 2 +
	/// (lastStageNumber + 1).
	/// </summary>
	public int getStageNumber(int index) {
		return index + clearMedal * ( Stage.lastStageNumber + 1 );
	}

	// Use this for initialization
	void Awake () {

		buttons = new GameObject[7];
		buttons[0] = transform.Find("Stage1Button").gameObject;
		buttons[1] = transform.Find("Stage2Button").gameObject;
		buttons[2] = transform.Find("Stage3Button").gameObject;
		buttons[3] = transform.Find("Stage4Button").gameObject;
		buttons[4] = transform.Find("Stage5Button").gameObject;
		buttons[5] = transform.Find("Stage6Button").gameObject;
		buttons[6] = transform.Find("Stage7Button").gameObject;

		switcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();

		setEnabledFocusFix(false);

	}

	void setEnabledFocusFix(bool enabled) {
		GameObject.Find("FocusFix").GetComponent<FocusFix>().setEnabled(enabled);
	}
	
	// Use this for initialization
	void Start () {
		GameSound.Instance.playBgm(GameSound.Instance.bgmStatus, 0.5f);
		
		// data.stages is the frontier stage: lower numbers count as cleared, equal as current and
		// higher as locked, so a slot is shown only when its mapped stage is at or below it.
		int lastStage = GameManager.Instance.data.stages;

		for (int i=0; i<7; ++i) {
			buttons[i].SetActive( getStageNumber(i) <= lastStage );
		}

		// The last unlocked stage's slot on this page, clamped to slot 6 because the unlocked stage
		// count can exceed the seven slots.
		Util.setHorizontalNavi(
			buttons[Mathf.Min(6,lastStage - getStageNumber(0))].GetComponent<Button>(),
			transform.Find("UpgradeButton").GetComponent<Button>());

		selectStage = 0;

		Transform debugTrans = transform.Find("Debug");
		// The debug grid is built only when the Debug child is active: 7 columns by 5 rows, 210
		// and 90 units apart. Labels are one-based while stage and substage stay zero-based, so
		// "1-1" carries stage 0, substage 0.
		if (debugTrans.gameObject.activeInHierarchy) {
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 5; j++)
				{
					float posX = 250 + i * 210;
					float posY = 600 - j * 90;

					GameObject buttonObj = Instantiate(debugButton, new Vector3(posX, posY, 0), Quaternion.identity);
					buttonObj.transform.Find("Text").GetComponent<Text>().text = "" + (i+1) + "-" + (j+1);
					DebugStageButton button = buttonObj.GetComponent<DebugStageButton>();
					button.stage = i;
					button.substage = j;
					buttonObj.transform.parent = debugTrans;
				}
			}
		}

		if (clearMedal > 0) {
			Transform medalTrans = transform.Find("ClearMedal");
			if (medalTrans != null) {
				medalTrans.gameObject.GetComponent<ClearMedal>().setNumber(clearMedal);
				medalTrans.gameObject.SetActive(true);
			}
		}

		cursor = transform.Find("Cursor").gameObject;
		cursor.SetActive(false);
		GameObject newObject = null;

		newLabel = transform.Find("New").gameObject;
		// The New label appears only when the frontier stage falls on or before this page's last
		// slot, and sits 75 units above that button; the modulo turns the global stage number back
		// into a slot index.
		if ( GameManager.Instance.data.stages <= getStageNumber(6) ) {
			int index = GameManager.Instance.data.stages % (Stage.lastStageNumber+1);
			newLabel.SetActive(true);
			newObject = buttons[index];

			RectTransform trans = newObject.GetComponent<RectTransform>();
			RectTransform labelTrans = newLabel.GetComponent<RectTransform>();
			labelTrans.localPosition = trans.localPosition + new Vector3(0, 75, 0);
		} else {
			newLabel.SetActive(false);
		}

		// newObject stays null when the frontier lies beyond this page, so the reveal plays only
		// if its button is on the shown page; otherwise the highest active slot is selected after
		// a pause.
		if ( GameManager.Instance.data.firstNewStage && newObject != null ) {
			StartCoroutine(firstNextStageUpdate(newObject));
		} else {
			StartCoroutine(waitSelectNew());
		}

		Util.deselectGameObject();
	}

	IEnumerator waitSelectNew() {
		yield return new WaitForSeconds(1.5f);
		selectNew();
		setEnabledFocusFix(true);
		updateBaroonText();
	}

	/// <summary>
	/// Shows every slot and marks it from data.stages: Boss0 on the frontier stage, Boss1 on
	/// cleared ones and the lock on later ones. Locked slots keep their visibility but have their
	/// Button disabled; this runs on each medal page change.
	/// </summary>
	public void updateContinueButtonEnabled()
	{
		int lastStage = GameManager.Instance.data.stages;

		for (int i = 0; i < 7; i++) {
			GameObject boss = buttons[i].transform.Find("Boss0").gameObject;
			GameObject clearedBoss = buttons[i].transform.Find("Boss1").gameObject;
			GameObject lockObj = buttons[i].transform.Find("lock").gameObject;

			int stageNum = getStageNumber(i);

			buttons[i].SetActive(true);
			boss.SetActive(lastStage == stageNum);
			clearedBoss.SetActive(stageNum < lastStage);
			lockObj.SetActive(stageNum > lastStage);

			buttons[i].GetComponent<Button>().enabled = stageNum <= lastStage;
		}
	}



	/// <summary>
	/// Keeps the button and New label hidden for 2 seconds, plays charge particles at the button's
	/// Boss child for 2 more, then the blast as both reappear. firstNewStage is cleared and saved
	/// only at the end, so if the coroutine stops early the flag stays set.
	/// </summary>
	public IEnumerator firstNextStageUpdate(GameObject newButton) {
		Util.deselectGameObject();
		newLabel.SetActive(false);
		newButton.SetActive(false);

		yield return new WaitForSeconds(2);
		GameSound.Instance.playSe(seFirstNextStage);
		
		GameObject pcl = transform.Find("PclFirstNextStage").gameObject;
		GameObject pclBlast = transform.Find("PclFirstNextStageBlast").gameObject;

		GameObject boss = newButton.transform.Find("Boss").gameObject;
		
		{
			Vector3 v = boss.transform.position;
			pclBlast.transform.position = v;
			pcl.transform.position = v;
		}
		
		pcl.SetActive(true);
		
		yield return new WaitForSeconds(2);
		GameSound.Instance.playSe(seExplodeFirstNextStage);
		pclBlast.SetActive(true);
		
		newLabel.SetActive(true);
		newButton.SetActive(true);

		yield return new WaitForSeconds(1);

		Destroy(pcl, 10);
		Destroy(pclBlast, 10);

		Util.selectGameObject(newButton);
		
		setEnabledFocusFix(true);
		updateBaroonText();
		AchievementController.UnLockAchieve(switcher.GetStageSceneName(GameManager.Instance.data.stages%(Stage.lastStageNumber+1)));
		GameManager.Instance.data.firstNewStage = false;
		GameManager.Instance.data.save();
	}

	/// <summary>
	/// Cycles the page through 0..max and wraps to 0, where max counts full runs of lastStageNumber
	/// + 1 stages; data.stages = 2 * (lastStageNumber + 1) + 3 gives max 2 and the cycle 0, 1, 2,
	/// 0.
	/// </summary>
	public void incrementMedal() {
		GameSound.Instance.playButton();
		clearMedal++;
		int max = GameManager.Instance.data.stages / (Stage.lastStageNumber+1);
		if ( clearMedal > max ) {
			clearMedal = 0;
		}
		transform.Find("ClearMedal").GetComponent<ClearMedal>().setNumber(clearMedal);

		updateContinueButtonEnabled();

		Image back = transform.Find("Background").GetComponent<Image>();
		// Page 0 is white; higher pages tint by clearMedal % 3, so page 1 takes the second colour
		// and page 3 the first.
		if ( clearMedal == 0 ) {
			back.color = Color.white;
		} else {
			Color[] colors = new Color[3] {
				new Color(221f/255, 153f/255, 229f/255, 1f),
				new Color(153f/255, 182f/255, 229f/255, 1f),
				new Color(229f/255, 227f/255, 153f/255, 1f) };

			back.color = colors[clearMedal % 3];
		}
	}

	/// <summary>
	/// Checks stage slots first, then the three named buttons; any other selection leaves the
	/// current text unchanged.
	/// </summary>
	public void updateBaroonText() {
		for (int i = 0; i < 7; i++) {
			if ( selectedObj == buttons[i] ) {
				setStageBaroonText(i);
				return;
			}
		}

		GameObject obj = transform.Find("UpgradeButton").gameObject;
		if ( obj == selectedObj ) {
			setBaroonText(LanguageManager.GetLocalize(EnumText.TEXT_078.ToInt()));
			return;
		}

		obj = transform.Find("StatusButton").gameObject;
		if ( obj == selectedObj ) {
			setBaroonText(LanguageManager.GetLocalize(EnumText.TEXT_079.ToInt()));
			return;
		}

		obj = transform.Find("ReturnButton").gameObject;
		if ( obj == selectedObj ) {
			setBaroonText(LanguageManager.GetLocalize(EnumText.TEXT_080.ToInt()));
			return;
		}
	}

	public void setStageBaroonText(int i) {
		string[] texts =LanguageManager.GetLocalizeArray(EnumText.TEXT_081.ToInt());
		setBaroonText( texts[i] );
	}


	public void setBaroonText(string text) {
		Transform trans = transform.Find("Baroon");
	
		if ( trans != null ) {
			trans.Find("Text").GetComponent<Text>().text = text;
		}
	}

	/// <summary>
	/// Searches from slot 6 down, so the highest visible slot wins, which after Start is the newest
	/// unlocked stage on this page; with no active slot nothing is selected.
	/// </summary>
	public void selectNew() {
		for (int i = 6; i >= 0 ; i--) {
			if ( buttons[i].activeInHierarchy ) {
				Util.selectGameObject(buttons[i]);
				return;
			}
		}
	}

	void setStageButtonEnabled(bool enabled) {
		int lastStage = GameManager.Instance.data.stages;

		for (int i = 0; i < 7; i++) {
			if ( i <= lastStage ) {
				buttons[i].GetComponent<Button>().enabled = enabled;
			}
		}
	}


	// Update is called once per frame
	void Update () {

		if ( newLabel.activeInHierarchy ) {
			RectTransform trans = newLabel.GetComponent<RectTransform>();
			float scale = 1f + 0.05f * Mathf.Cos(20f*Time.time);
			trans.localScale = new Vector3(scale, scale, 1);
		}


		// With no selection the cursor hides. Otherwise the balloon and cursor update only on the
		// frame the selection changes, so the cursor's scale is computed once per selection rather
		// than animated.
		GameObject obj = EventSystem.current.currentSelectedGameObject;
		if ( obj == null ) {
			cursor.SetActive(false);
			return;
		}

		if ( selectedObj != obj ) {
			selectedObj = obj;
			updateBaroonText();
		} else {
			return;
		}

		foreach (var item in buttons) {
			if ( selectedObj == item ) {
				RectTransform trans = cursor.GetComponent<RectTransform>();
				RectTransform itemTrans = item.GetComponent<RectTransform>();
				// The cursor sits 100 units left of and above the selected stage button;
				// selections outside the stage slots hide it.
				trans.localPosition = itemTrans.localPosition + new Vector3(-100, 100, 0);

				float scale = 1f + 0.1f * Mathf.Cos(10f*Time.time);
				trans.localScale = new Vector3(scale, scale, 1);

				cursor.SetActive(true);
				return;
			}
		}
		cursor.SetActive(false);
	}

	// buttons

	public void pushStage(int i)
	{
		GameSound.Instance.playButton();
		switcher.goToStage( getStageNumber(i), 0 );
	}



	public void toTitle()
	{
		GameSound.Instance.playButton();
		switcher.goTo("menu");
	}

	public void showUpgradePanel()
	{
		GameSound.Instance.playButton();
		UpgradePanel panel = transform.Find("WinUpgradePanel").GetComponent<UpgradePanel>();
		panel.prevBgm = GameSound.Instance.bgmStatus;
		panel.prevBgmVolume = 0.5f;
		panel.showPanel();
	}

	public void showStatusPanel(bool visible) {
		GameSound.Instance.playButton();
		GameObject panel = transform.Find("StatusPanel").gameObject;

		// Life and power are multiplied by 10 and truncated, so a getLife() of 3.27 shows "32 (Lv.
		// n)". Opening selects the close button; closing returns selection to StatusButton.
		if ( visible ) {
			string life = "" + (int)(10f*GameManager.Instance.data.getLife()) +
				" (Lv. " + GameManager.Instance.data.lifeLevel + ")";
			panel.transform.Find("background").Find("lifeNum").GetComponent<Text>().text = life;

			string attack = "" + (int)(10f*GameManager.Instance.data.getPower()) +
				" (Lv. " + GameManager.Instance.data.powerLevel + ")";
			panel.transform.Find("background").Find("powerNum").GetComponent<Text>().text = attack;

			panel.transform.Find("background").Find("soulNum").GetComponent<Text>().text = ""+GameManager.Instance.data.souls;
			panel.transform.Find("background").Find("killNum").GetComponent<Text>().text = ""+GameManager.Instance.data.killCount;

			panel.SetActive(true);
			Util.selectGameObject(panel.transform.Find("close").gameObject);
		} else {
			panel.SetActive(false);
			Util.selectGameObject(transform.Find("StatusButton").gameObject);
		}
	}
}
