/*
 * Shows one bullet choice in a horizontal list and equips it on the stage's player. `initBullet`
 * fills the name, description and icon in the current language and sets the equipped state.
 * `changeBullet` swaps the player's bullet outside battles, records its name in the game data,
 * then refreshes every sibling button. `onSelect` asks the `PausePanel` to scroll so this button
 * comes into view.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeBulletButton : MonoBehaviour {
	public Bullet bullet;

	void Start() {
		// Only non-Japanese environments relabel the two equip captions; otherwise the prefab text
		// stays.
		if (!Util.isJapaneseEnvironment ()) {
			transform.Find ("EquipText").Find ("Text").GetComponent<Text> ().text = "selected";
			transform.Find ("EquipButton").Find ("Text").GetComponent<Text> ().text = "select";
		}
	}

	void Update() {
	}

	public void initBullet(Bullet bullet) {
		this.bullet = bullet;
		transform.Find("NameText").GetComponent<Text>().text = Util.isJapaneseEnvironment() ? bullet.bulletName : bullet.bulletNameEng;
		transform.Find("Descript").GetComponent<Text>().text = Util.isJapaneseEnvironment() ? bullet.description : bullet.descriptionEng;
		Util.setImageSprite(transform.Find("Icon").GetComponent<Image>(), bullet.icon);
		updateColor();
	}

	public void changeBullet() {
		var state = GameManager.Instance.stage.state;
		if (state == StageState.Battle || state == StageState.BossBattle) {
			// 戦闘中、ボス戦中は、変更不可
			return;
		}

		GameSound.Instance.playButton();
		var player = GameManager.Instance.stage.player;
		// Picking the bullet already equipped plays the click sound but changes nothing.
		if (player.bullet == bullet)
			return;
		player.bullet = bullet;
		GameManager.Instance.data.equippedBullet = bullet.name;
		updateColorAll();
	}

	public void updateColor() {
		bool isEquipped = GameManager.Instance.stage.player.bullet == bullet;
		transform.Find("EquipButton").gameObject.SetActive(!isEquipped);
		transform.Find("EquipText").gameObject.SetActive(isEquipped);
	}

	public void updateColorAll() {
		// Every child of the parent must carry a `ChangeBulletButton`, since each one's
		// `updateColor` is called.
		foreach (Transform child in transform.parent) {
			child.GetComponent<ChangeBulletButton>().updateColor();
		}
	}

	public void onSelect() {
		float x = this.GetComponent<RectTransform>().anchoredPosition.x;
		float width = transform.parent.parent.GetComponent<RectTransform>().rect.width;
		float screenWidth = transform.parent.parent.parent.GetComponent<RectTransform>().rect.width;
		// Maps this button's x to a 0–1 scroll fraction. For example, x=900, content width 2000
		// and screen width 800 give (900-400)/1200 ≈ 0.42. Content no wider than the screen gives
		// 0, which also avoids dividing by zero or a negative span.
		float t = (width > screenWidth) ? (x - screenWidth * 0.5f) / (width - screenWidth) : 0;
		GameObject pausePanelObj = GameObject.Find("PausePanel");
		PausePanel pausePanel = pausePanelObj.GetComponent<PausePanel>();
		pausePanel.scrollTo(t);
	}
}
