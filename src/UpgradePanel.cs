/*
 * Runs the upgrade screen. It has three horizontal lists of shot, bullet and skill panels, life
 * and power level-up buttons, and an unlock confirmation dialog. `Start` builds the lists once
 * from `GameManager`, chains navigation through them and opens the shot list. `setListNode_`
 * switches the visible list and tints the tabs. Each frame, `Update` refreshes the description
 * text, lets the player jump back up to the active tab and animates the scrollbar that `scrollTo`
 * started. Every change to souls or levels goes through `updateSoul`, which refreshes the panels,
 * the level-up buttons and the soul counters on this screen, the header and any result panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UpgradePanel : MonoBehaviour {
	public GameObject shotPanelObj;
	public GameObject bulletPanelObj;
	public GameObject skillPanelObj;
	public GameObject lifeUp;
	public GameObject powerUp;
	public Text lifeLevelText;
	public Text powerLevelText;
	public bool returnToMenu;
	public GameObject selectedClose;
	public GameObject unlockDialog;
	private float shotWidth;
	private float bulletWidth;
	private float skillWidth;
	/// <summary>
	/// Index of the list whose items may hold focus. It is -1 once focus has moved to a tab.
	/// </summary>
	private int listIndex;
	public float scrollSpeed;
	private ScrollRect scroll;
	/// <summary>
	/// Progress of the scroll animation from 0 to 1. A value of -1 means no scroll is running.
	/// </summary>
	private float scrollTime;
	private float scrollBeg;
	private float scrollEnd;
	private EquipPanel selectedEquipPanel;
	/// <summary>
	/// The selection held before the unlock dialog opened, restored when it closes.
	/// </summary>
	private GameObject selectedPrev;
	public AudioClip prevBgm;
	public float prevBgmVolume = 1.0f;
	private Text descText;
	private GameObject currentSelected;
	private SceneSwitcher switcher;

	/// <summary>
	/// Matches the current selection in a fixed order: the level-up buttons, the title button, the
	/// three tabs, then any `EquipPanel`. The first match sets the text and returns.
	/// </summary>
	void updateDescText() {
		currentSelected = Util.getSelectedGameObject();

		if (currentSelected == null)
			return;

		if (currentSelected == lifeUp) {
			descText.text = LanguageManager.GetLocalize (263);
			return;
		}
		if (currentSelected == powerUp) {
			descText.text = LanguageManager.GetLocalize (264);
			return;
		}
		if (currentSelected == GameObject.Find ("TitleButton")) {
			descText.text = LanguageManager.GetLocalize (265);
			return;
		}
		if (currentSelected == getListTab (0)) {
			descText.text = LanguageManager.GetLocalize (266);
			return;
		}
		if (currentSelected == getListTab (1)) {
			descText.text = LanguageManager.GetLocalize (267);
			return;
		}
		if (currentSelected == getListTab (2)) {
			descText.text = LanguageManager.GetLocalize (268);
			return;
		}

		var equip = currentSelected.GetComponent<EquipPanel> ();
		// Equipment text depends on its state: equipped, unlocked, unlockable, or locked and not
		// unlockable. Each case adds a different localized suffix to the name.
		if (equip) {
			if (equip.isUnlocked()) {
				if (equip.isEquipped()) {
					descText.text = "「" + equip.equipName + LanguageManager.GetLocalize (269);
				}
				else {
					descText.text = "「" + equip.equipName + LanguageManager.GetLocalize (270);
				}
			}
			else if (equip.canUnlock()) {
				descText.text = "「" + equip.equipName + LanguageManager.GetLocalize (271);
			}
			else {
				descText.text = "「" + equip.equipName + LanguageManager.GetLocalize (272);
			}
		}
		else {
			// A selection that matches none of the cases shows "???".
			descText.text = "???";
		}
	}

	void SetParentAndReset(RectTransform rect, Transform parent) {
		// Resets scale and position after reparenting, so each instance starts at unit scale at
		// the parent's origin before `anchoredPosition` is set.
		rect.SetParent(parent);
		rect.localScale = Vector3.one;
		rect.localPosition = Vector3.zero;
	}

	void SetRectWidth(RectTransform rect, float width) {
		var size = rect.sizeDelta;
		size.x = width;
		rect.sizeDelta = size;
	}

	/// <summary>
	/// Indices 0, 1 and 2 are shot, bullet and skill. Any other index returns null.
	/// </summary>
	ScrollRect getScroll(int index) {
		switch (index) {
		case 0:
			return transform.Find("ShotScrollView").GetComponent<ScrollRect>();
		case 1:
			return transform.Find("BulletScrollView").GetComponent<ScrollRect>();
		case 2:
			return transform.Find("SkillScrollView").GetComponent<ScrollRect>();
		}
		return null;
	}

	GameObject getScrollContent(int index) {
		return getScroll (index).transform.Find ("Viewport").Find ("Content").gameObject;
	}

	GameObject getListTab(int index) {
		switch (index) {
		case 0:
			return GameObject.Find("ChangeShotButton").gameObject;
		case 1:
			return GameObject.Find("ChangeBulletButton").gameObject;
		case 2:
			return GameObject.Find("ChangeSkillButton").gameObject;
		}
		return null;
	}

	void Awake() {
		descText = GameObject.Find("DescText").GetComponent<Text>();
		unlockDialog = transform.Find("UnlockDialog").gameObject;
		// Unlocked bullets, skills and guns are reported to `AchievementController` again each
		// time this panel wakes.
		switcher = GameObject.Find ("SceneSwitcher").GetComponent<SceneSwitcher>();

		DataManager.GameData.unlockedBullets.ForEach (t => {
			AchievementController.UnLockAchieve (t);
		});
		DataManager.GameData.unlockedSkills.ForEach (t => {
			AchievementController.UnLockAchieve (t);
		});
		DataManager.GameData.unlockedGuns.ForEach (t => {
			AchievementController.UnLockAchieve (t);
		});
	}

	void Start() {
		float padding = 50.0f;
		float x = padding;

		Button prevButton = null;
		Button button = null;
		scrollTime = -1;
		scrollBeg = 0;
		scrollEnd = 0;
		// Lays panels left to right with 50 px gaps. For 200 px panels, x goes 50, 300, 550 and
		// ends at 800, which becomes the content width.
		foreach (var shot in GameManager.Instance.shots) {
			GameObject panelObj = Instantiate(shotPanelObj);
			RectTransform panelRect = panelObj.GetComponent<RectTransform>();
			SetParentAndReset(panelRect, getScrollContent(0).transform);
			panelRect.anchoredPosition = new Vector3(x, 0, 0);
			x += panelRect.rect.width + padding;
			ShotPanel panel = panelObj.GetComponent<ShotPanel>();
			panel.upgradePanel = this;
			panel.initShot(shot.GetComponent<Gun>());
			button = panelObj.GetComponent<Button>();
			if (prevButton != null) {
				Util.setHorizontalNavi(prevButton, button);
			}
			// `prevButton` carries across all three loops, so horizontal navigation links the last
			// shot to the first bullet, and the last bullet to the first skill.
			prevButton = button;
		}
		shotWidth = x;
		SetRectWidth(getScrollContent(0).GetComponent<RectTransform>(), shotWidth);

		x = padding;
		foreach (var bullet in GameManager.Instance.bullets) {
			GameObject panelObj = Instantiate(bulletPanelObj);
			RectTransform panelRect = panelObj.GetComponent<RectTransform>();
			SetParentAndReset(panelRect, getScrollContent(1).transform);
			panelRect.anchoredPosition = new Vector3(x, 0, 0);
			x += panelRect.rect.width + padding;
			BulletPanel panel = panelObj.GetComponent<BulletPanel>();
			panel.upgradePanel = this;
			panel.initBullet(bullet.GetComponent<Bullet>());
			button = panelObj.GetComponent<Button>();
			if (prevButton != null) {
				Util.setHorizontalNavi(prevButton, button);
			}
			prevButton = button;
		}
		bulletWidth = x;
		SetRectWidth(getScrollContent(1).GetComponent<RectTransform>(), bulletWidth);

		x = padding;
		foreach (var skill in GameManager.Instance.skills) {
			GameObject panelObj = Instantiate(skillPanelObj);
			RectTransform panelRect = panelObj.GetComponent<RectTransform>();
			SetParentAndReset(panelRect, getScrollContent(2).transform);
			panelRect.anchoredPosition = new Vector3(x, 0, 0);
			x += panelRect.rect.width + padding;
			SkillPanel panel = panelObj.GetComponent<SkillPanel>();
			panel.upgradePanel = this;
			panel.initSkill(skill.GetComponent<Skill>());
			button = panelObj.GetComponent<Button>();
			if (prevButton != null) {
				Util.setHorizontalNavi(prevButton, button);
			}
			prevButton = button;
		}
		skillWidth = x;
		SetRectWidth(getScrollContent(2).GetComponent<RectTransform>(), skillWidth);

		setListNode_(0);
		updateSoul();

		// Sized while the header can still be found: `GameObject.Find` returns only active
		// objects, and a child named "HeaderPanel" is deactivated just below.
		adjustBackgroundSize();
		var header = transform.Find ("HeaderPanel");
		if (header != null) {
			header.gameObject.SetActive (false);
		}
	}

	public void selectFirst() {
		if (GameManager.Instance.data.tutorialTitle) {
			Util.deselectGameObject();
		}
		else {
			Util.selectGameObject (getListTab (0));
			// -1 marks focus as being on a tab, so `Update` stops jumping to a tab.
			listIndex = -1;
		}
	}

	public void adjustBackgroundSize() {
		var header = GameObject.Find ("HeaderPanel");
		if (header == null)
			return;

		// ヘッダーの高さを求める
		float height = header.GetComponent<RectTransform> ().rect.height;

		var bg = transform.Find ("background").GetComponent<RectTransform> ();
		// ヘッダーの分だけ縮小する
		bg.anchoredPosition = new Vector2 (0, -0.5f * height);
		// A header 100 tall gives position (0,-50) and size change (0,-100). The background loses
		// that height and shifts down by half of it, so the strip freed at the top is left for the
		// header.
		bg.sizeDelta = new Vector2 (0, -1 * height);
	}

	void setListNode_(int i) {
		listIndex = i;
		scroll = getScroll (i);

		transform.Find("ShotScrollView").gameObject.SetActive(i == 0);
		transform.Find("BulletScrollView").gameObject.SetActive(i == 1);
		transform.Find("SkillScrollView").gameObject.SetActive(i == 2);

		Color activeColor = new Color(0.8f, 0.8f, 0.8f);
		Color inactiveColor = new Color(0.4f, 0.4f, 0.4f);

		GameObject.Find("ChangeShotButton").GetComponent<Image>().color = (i == 0) ? activeColor : inactiveColor;
		GameObject.Find("ChangeBulletButton").GetComponent<Image>().color = (i == 1) ? activeColor : inactiveColor;
		GameObject.Find("ChangeSkillButton").GetComponent<Image>().color = (i == 2) ? activeColor : inactiveColor;

		// During the title tutorial, or the status tutorial when returning to the menu, the first
		// item is not selected.
		if (GameManager.Instance.data.tutorialTitle) return;
		if (GameManager.Instance.data.tutorialStatus && returnToMenu) return;

		GameObject content = getScrollContent(i);
		// Focuses the first panel of the list, so that list must hold at least one panel.
		Util.selectGameObject(content.transform.GetChild(0).gameObject);
	}

	public void setListNode(int i) {
		GameSound.Instance.playButton();
		setListNode_(i);
	}

	void Update() {
		// While the unlock dialog is open, description updates, tab jumps and scroll animation all
		// pause.
		if (unlockDialog.activeInHierarchy)
			return;

		updateDescText();
		// A vertical axis of 0.75 or more while an item has focus moves focus to that list's tab.
		if (listIndex >= 0 && Input.GetAxis("Vertical") >= 0.75f) {
			Util.selectGameObject(getListTab(listIndex));
			listIndex = -1;
		}

		if (scrollTime < 0) return;

		// Progress advances by UI delta × `scrollSpeed`. With `scrollSpeed` 2, the scroll takes
		// about half a second.
		scrollTime += GameTime.Instance.ui.delta * scrollSpeed;
		if (scrollTime >= 1) {
			scroll.horizontalScrollbar.value = scrollEnd;
			scrollTime = -1;
		}
		else {
			// `SmoothStep` eases in and out between the start and target scrollbar values.
			scroll.horizontalScrollbar.value = Mathf.SmoothStep(scrollBeg, scrollEnd, scrollTime);
		}
	}

	public void updateSoul() {
		var shotScroll = getScrollContent(0);
		var bulletScroll = getScrollContent(1);
		var skillScroll = getScrollContent(2);
		foreach (Transform shot in shotScroll.transform) {
			shot.gameObject.GetComponent<ShotPanel>().updateState();
		}
		foreach (Transform bullet in bulletScroll.transform) {
			bullet.gameObject.GetComponent<BulletPanel>().updateState();
		}
		foreach (Transform skill in skillScroll.transform) {
			skill.gameObject.GetComponent<SkillPanel>().updateState();
		}

		updateLevelUpButton();

		var soulText = transform.Find ("SoulNum").Find("Num").Find ("Text").GetComponent<Text> ();
		// Refreshed after `updateLevelUpButton`, so the counter and the enabled buttons show the
		// same soul total.
		soulText.text = "" + GameManager.Instance.data.souls;

		var header = GameObject.Find ("HeaderPanel");
		if (header != null) {
			var panel = header.GetComponent<HeaderPanel> ();
			panel.updateHeader ();
		}

		var resultPanel = GameObject.Find ("ResultPanel");
		if (resultPanel != null) {
			var text = resultPanel.transform.Find ("TotalSoul").Find("SoulNum").GetComponent<Text> ();
			text.text = "" + GameManager.Instance.data.souls;
		}
	}

	public void closePanel() {
		GameSound.Instance.playButton();

		if (returnToMenu) {
			switcher.goTo("menu", false);
		}
		else {
			gameObject.SetActive(false);
			GameSound.Instance.playBgm(prevBgm, prevBgmVolume);
			Util.selectGameObject(selectedClose);
		}
	}

	public void updateLevelUpButton() {
		var data = GameManager.Instance.data;

		lifeLevelText.text = "Lv." + data.lifeLevel;
		powerLevelText.text = "Lv." + data.powerLevel;

		lifeUp.transform.Find("Text").GetComponent<Text>().text = "" + data.getLifeUpCost();
		powerUp.transform.Find("Text").GetComponent<Text>().text = "" + data.getPowerUpCost();

		// A button the player cannot afford is disabled and darkened. If it held focus, focus
		// moves via `selectFirst`, because a disabled button cannot be used.
		if (data.souls < data.getLifeUpCost()) {
			lifeUp.GetComponent<Button>().enabled = false;
			lifeUp.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f);
			if (EventSystem.current.currentSelectedGameObject == lifeUp) {
				selectFirst();
			}
		}
		else {
			lifeUp.GetComponent<Button>().enabled = true;
			lifeUp.transform.Find("Image").gameObject.GetComponent<Image>().color = Color.white;
		}
		if (data.souls < data.getPowerUpCost()) {
			powerUp.GetComponent<Button>().enabled = false;
			powerUp.transform.Find("Image").gameObject.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f);
			if (EventSystem.current.currentSelectedGameObject == powerUp) {
				selectFirst();
			}
		}
		else {
			powerUp.GetComponent<Button>().enabled = true;
			powerUp.transform.Find("Image").gameObject.GetComponent<Image>().color = Color.white;
		}

		// Navigation is rebuilt after the enabled states change, because it depends on them.
		updateLevelUpNavi();
	}

	public void updateLevelUpNavi() {
		Button lifeUpButton = lifeUp.GetComponent<Button>();
		Button powerUpButton = powerUp.GetComponent<Button>();
		Button homeButton = transform.Find ("TitleButton").GetComponent<Button> ();
		Button shotButton = transform.Find ("ChangeShotButton").GetComponent<Button> ();
		Button bulletButton = transform.Find ("ChangeBulletButton").GetComponent<Button> ();
		Button skillButton = transform.Find ("ChangeSkillButton").GetComponent<Button> ();

		// 配置
		// life  power
		// shot  bullet  skill
		// home

		// HOMEからshotへ
		Button aboveTabs = null;
		// Up from a tab goes to life-up if enabled, else power-up, else home.
		if (lifeUpButton.enabled) {
			aboveTabs = lifeUpButton;
		} else if (powerUpButton.enabled) {
			aboveTabs = powerUpButton;
		} else {
			aboveTabs = homeButton;
		}
		Util.setUpNavi (shotButton, aboveTabs);
		Util.setUpNavi (bulletButton, aboveTabs);
		Util.setUpNavi (skillButton, aboveTabs);

		// lifeかpowerからhomeへ
		Button belowHome = null;
		// Down from home follows the same order but falls back to the shot tab.
		if (lifeUpButton.enabled) {
			belowHome = lifeUpButton;
		} else if (powerUpButton.enabled) {
			belowHome = powerUpButton;
		} else {
			belowHome = shotButton;
		}
		Util.setDownNavi (homeButton, belowHome);
	}

	public void levelUpLife() {
		GameSound.Instance.playSe(GameSound.Instance.seUnlock);

		var data = GameManager.Instance.data;
		// The cost is read before the level rises, so the price charged is the price shown.
		// Affordability rests on `updateLevelUpButton` disabling this button.
		data.souls -= data.getLifeUpCost();
		data.lifeLevel++;
		updateSoul();
		GameManager.Instance.data.save();
	}

	public void levelUpPower() {
		GameSound.Instance.playSe(GameSound.Instance.seUnlock);

		var data = GameManager.Instance.data;
		data.souls -= data.getPowerUpCost();
		data.powerLevel++;
		updateSoul();
		GameManager.Instance.data.save();
	}

	public void showUnlockDialog(EquipPanel equip) {
		selectedEquipPanel = equip;
		var text = unlockDialog.transform.Find ("Text").GetComponent<Text> ();
		if (Util.isJapaneseEnvironment ()) {
			text.text = "『" + equip.equipName + "』をアンロックしますか？";
		} else {
			text.text = "Would you like to unlock \"" + equip.equipName + "\"?";
		}
		unlockDialog.SetActive(true);

		selectedPrev = EventSystem.current.currentSelectedGameObject;
		// The dialog opens with "No" focused.
		Util.selectGameObject("NoButton");
	}

	public void closeUnlockDialog(bool yes) {
		if (yes) {
			GameSound.Instance.playSe(GameSound.Instance.seEquip);
			// Unlocks, equips and refreshes all equipment panels before the soul display and the
			// save, so the saved data includes the unlock.
			selectedEquipPanel.unlock();
			selectedEquipPanel.equip();
			selectedEquipPanel.updateAllEquips();
			updateSoul();
			GameManager.Instance.data.save();
		}
		else {
			GameSound.Instance.playButton();
		}
		unlockDialog.SetActive(false);
		// Returns focus to the panel that opened the dialog.
		Util.selectGameObject(selectedPrev);
	}

	public void resetLevel() {
		GameSound.Instance.playButton();

		var data = GameManager.Instance.data;
		data.lifeLevel = data.powerLevel = 0;
		updateSoul();
	}

	public void deleteSave() {
		GameSound.Instance.playButton();
		// `DeleteAll` removes every `PlayerPrefs` key, not only this game's saves. Defaults are
		// then reloaded into the in-memory data.
		PlayerPrefs.DeleteAll();
		GameManager.Instance.data.InitDefaultValue();
		updateSoul();
	}

	public void plusSoul(int soul) {
		GameSound.Instance.playButton();

		var data = GameManager.Instance.data;
		data.souls += soul;
		updateSoul();
	}

	public void plusJewel(int jewel) {
		GameSound.Instance.playButton();

		var data = GameManager.Instance.data;
		data.jewels += jewel;
		updateSoul();
	}

	public void scrollTo(float t) {
		scrollTime = 0;
		scrollBeg = scroll.horizontalScrollbar.value;
		// Targets outside 0–1 are clamped, so the value passed in from `onSelect` can be out of
		// range.
		scrollEnd = Mathf.Clamp(t, 0, 1);
	}

	public void showPanel() {
		GameSound.Instance.stopBgm(0.5f);
		GameSound.Instance.playBgm(GameSound.Instance.bgmShop, 1.0f);
		// Stores the selection held before opening, so `closePanel` can restore focus there.
		selectedClose = EventSystem.current.currentSelectedGameObject;
		gameObject.SetActive(true);
		selectFirst ();
	}
}
