/*
 * Shows one skill choice in a horizontal list and equips it on the stage's player. `initSkill`
 * fills the localized name, description and icon and reflects the equipped state. `changeSkill`,
 * blocked during normal and boss battles, calls `resetGage` on the player, assigns the skill,
 * saves its name into the game data and refreshes every sibling button. `onSelect` computes a 0–1
 * scroll fraction and passes it to the `PausePanel`.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSkillButton : MonoBehaviour {
	public Skill skill;

	void Start() {
		if (Util.isJapaneseEnvironment ()) {
			// Do nothing
		}
		else {
			transform.Find ("EquipText").Find ("Text").GetComponent<Text> ().text = "selected";
			transform.Find ("EquipButton").Find ("Text").GetComponent<Text> ().text = "select";
		}
	}

	void Update() {
	}

	public void initSkill(Skill skill) {
		this.skill = skill;
		transform.Find("NameText").GetComponent<Text>().text = Util.isJapaneseEnvironment() ? skill.skillName : skill.skillNameEng;
		transform.Find("Descript").GetComponent<Text>().text = Util.isJapaneseEnvironment() ? skill.description : skill.descriptionEng;
		Util.setImageSprite(transform.Find("Icon").GetComponent<Image>(), skill.icon);
		updateColor();
	}

	public void changeSkill() {
		var state = GameManager.Instance.stage.state;
		if (state == StageState.Battle || state == StageState.BossBattle) {
			// 戦闘中、ボス戦中は、変更不可
			return;
		}

		GameSound.Instance.playButton();
		var player = GameManager.Instance.stage.player;
		// An unchanged skill leaves the gauge untouched.
		if (player.skill == skill)
			return;
		// The gauge is reset while the old skill is still assigned, before the swap.
		player.resetGage();
		player.skill = skill;
		GameManager.Instance.data.equippedSkill = skill.name;
		updateColorAll();
	}

	public void updateColor() {
		bool isEquipped = GameManager.Instance.stage.player.skill == skill;
		transform.Find("EquipButton").gameObject.SetActive(!isEquipped);
		transform.Find("EquipText").gameObject.SetActive(isEquipped);
	}

	public void updateColorAll() {
		// Each sibling must be a `ChangeSkillButton`, because `GetComponent` is called on each
		// one.
		foreach (Transform child in transform.parent) {
			child.GetComponent<ChangeSkillButton>().updateColor();
		}
	}

	public void onSelect() {
		float x = this.GetComponent<RectTransform>().anchoredPosition.x;
		float width = transform.parent.parent.GetComponent<RectTransform>().rect.width;
		float screenWidth = transform.parent.parent.parent.GetComponent<RectTransform>().rect.width;
		// Same fraction as the other list buttons: e.g. x=600, content 1400, screen 800 gives
		// 200/600 ≈ 0.33.
		float t = (width > screenWidth) ? (x - screenWidth * 0.5f) / (width - screenWidth) : 0;
		GameObject pausePanelObj = GameObject.Find("PausePanel");
		PausePanel pausePanel = pausePanelObj.GetComponent<PausePanel>();
		pausePanel.scrollTo(t);
	}
}
