/*
 * Shows one gun choice in a horizontal list and equips it on the stage's player. `initShot` fills
 * the localized name, description and icon and shows whether it is equipped. `changeGun` works
 * only outside battles: it resets the run's power, installs the gun with power level 0, stores its
 * name in the game data and refreshes all sibling buttons. `onSelect` hands the `PausePanel` a
 * scroll fraction for this button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeShotButton : MonoBehaviour {
	public Gun gun;

	void Start() {
		if (!Util.isJapaneseEnvironment ()) {
			transform.Find ("EquipText").Find ("Text").GetComponent<Text> ().text = "selected";
			transform.Find ("EquipButton").Find ("Text").GetComponent<Text> ().text = "select";
		}
	}

	void Update() {
	}

	public void initShot(Gun gun) {
		this.gun = gun;
		transform.Find("NameText").GetComponent<Text>().text = Util.isJapaneseEnvironment() ? gun.gunName : gun.gunNameEng;
		transform.Find("Descript").GetComponent<Text>().text = Util.isJapaneseEnvironment() ? gun.description : gun.descriptionEng;
		Util.setImageSprite(transform.Find("Icon").GetComponent<Image>(), gun.icon);
		updateColor();
	}

	public void changeGun() {
		var state = GameManager.Instance.stage.state;
		if (state == StageState.Battle || state == StageState.BossBattle) {
			// 戦闘中、ボス戦中は、変更不可
			return;
		}

		GameSound.Instance.playButton();
		var player = GameManager.Instance.stage.player;
		if (player.gun == gun)
			return;

		// Power is reset before the new gun is assigned. `powerLevel` is then zeroed and
		// `PowerUp(0)` is applied, so the new gun starts from level 0.
		DataManager.GameData.resetRunPower ();

		player.gun = gun;
		player.powerLevel = 0;
		player.PowerUp(0);
		GameManager.Instance.data.equippedShot = gun.name;
		updateColorAll();
	}

	public void updateColor() {
		bool isEquipped = GameManager.Instance.stage.player.gun == gun;
		transform.Find("EquipButton").gameObject.SetActive(!isEquipped);
		transform.Find("EquipText").gameObject.SetActive(isEquipped);
	}

	public void updateColorAll() {
		// Assumes every sibling under the same parent has a `ChangeShotButton`.
		foreach (Transform child in transform.parent) {
			child.GetComponent<ChangeShotButton>().updateColor();
		}
	}

	public void onSelect() {
		float x = this.GetComponent<RectTransform>().anchoredPosition.x;
		float width = transform.parent.parent.GetComponent<RectTransform>().rect.width;
		float screenWidth = transform.parent.parent.parent.GetComponent<RectTransform>().rect.width;
		// Fraction of the scrollable span: (x − half screen) / (content − screen). It is 0 when
		// the content fits on screen.
		float t = (width > screenWidth) ? (x - screenWidth * 0.5f) / (width - screenWidth) : 0;
		GameObject pausePanelObj = GameObject.Find("PausePanel");
		PausePanel pausePanel = pausePanelObj.GetComponent<PausePanel>();
		pausePanel.scrollTo(t);
	}
}
