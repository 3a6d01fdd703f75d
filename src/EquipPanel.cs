/*
 * Base panel for one item in an unlock-and-equip list: subclasses supply the cost, the state
 * checks and the equip and unlock actions, while this class drives the shared UI. A click on an
 * unlocked item equips it, refreshes every sibling panel and saves. A click on a locked item hands
 * this panel to the owning upgrade panel for an unlock dialog. updateState chooses which of three
 * child widgets shows from the equipped, unlocked and affordable checks, and onSelect scrolls the
 * list toward the selected panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPanel : MonoBehaviour {

	// アップグレード項目の名前　アップグレードと装備で区別つかなくなったので各自で管理するようにした
	public string equipName;
	public UpgradePanel upgradePanel;

	// Use this for initialization
	void Start () {
		// 英語文言変更
		if (!Util.isJapaneseEnvironment())
		{
			transform.Find("EquipText").Find("Text").GetComponent<Text>().text = "selected";
			transform.Find("EquipButton").Find("Text").GetComponent<Text>().text = "select";
		}
	}

	// Update is called once per frame
	void Update () {	
	}

	public virtual int getSoulCost(){
		return 0;
	}

	// この要素が選択中か
	public virtual bool isEquipped() {
		return false;
	}

	// この要素が開放済みか
	public virtual bool isUnlocked() {
		return false;
	}

	// 装備する
	public virtual void equip() {
	}

	// 開放する
	public virtual void unlock() {
	}

	// 開放可能かどうか
	public bool canUnlock() {
		// A cost equal to the souls held counts as affordable, so the base cost of 0 is always
		// affordable.
		return getSoulCost() <= GameManager.Instance.data.souls;
	}

	// テキストフィールドに名前をセット
	public void setEquipName(string name) {
		// Also stores the shown name in equipName, so the field holds whatever text was last set.
		transform.Find("NameText").GetComponent<Text>().text = equipName = name;
	}

	// アイコンをセット
	public void setIcon(Texture2D tex) {
		// The sprite covers the whole texture, with its pivot at the lower-left corner.
		transform.Find("Icon").GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
	}
	
	// テキストフィールドに説明をセット
	public void setDescript(string desc) {
		transform.Find("Descript").GetComponent<Text>().text = desc;
	}

	// 装備項目を直接押下したとき
	public void clickEquip() {
		GameSound.Instance.playSe(GameSound.Instance.seEquip);
		equip();
		// Refreshes every sibling, not only this panel, since equipping this item can change
		// another sibling's equipped state.
		updateAllEquips();
		GameManager.Instance.data.save();
	}
	
	// 開放項目を直接押下したとき(開放可能かによって処理変更がかかる)
	public void clickUnlock() {
		GameSound.Instance.playButton();
		upgradePanel.showUnlockDialog(this);
	}

	// 項目を押下したとき
	public void click() {
		if (isUnlocked()) {
			clickEquip();
		} else {
			clickUnlock();
		}
	}

	// 表示を更新
	public void updateAllEquips() {
		// Walks every child of the parent, skipping children that have no EquipPanel.
		foreach (Transform child in transform.parent) {
			EquipPanel ep = child.gameObject.GetComponent<EquipPanel>();
			if (ep != null) {
				ep.updateState();
			}
		}
	}

	// 表示を更新
	public void updateState() {
		GameObject equipText = transform.Find("EquipText").gameObject;
		GameObject equipButton = transform.Find("EquipButton").gameObject;
		GameObject unlockButton = transform.Find("UnlockButton").gameObject;

		// Equipped wins over unlocked, and only this branch resets the icon color to white.
		if (isEquipped()) {
			equipText.SetActive(true);
			equipButton.SetActive(false);
			unlockButton.SetActive(false);
			transform.Find("Icon").GetComponent<Image>().color = Color.white;
		} else if (isUnlocked()) {
			equipText.SetActive(false);
			equipButton.SetActive(true);
			unlockButton.SetActive(false);
		} else {
			equipText.SetActive(false);
			equipButton.SetActive(false);

			// ソウルの枚数が足りないときボタン押せないようにする
			Button button = GetComponent<Button>();
			// When souls fall short, this disables the whole panel's button, not only the unlock
			// button, and the unlock button is darkened to match.
			button.interactable = canUnlock();
			if(!button.interactable){
				unlockButton.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.1f);
			} else {
				unlockButton.GetComponent<Image>().color = Color.white;
			}

			unlockButton.transform.Find("Text").gameObject.GetComponent<Text>().text = "" + getSoulCost();
			unlockButton.SetActive(true);
		}
	}
	
	public void onSelect() {
		float position = GetComponent<RectTransform>().anchoredPosition.x;
		float width  = transform.parent.GetComponent<RectTransform>().rect.width;
		float viewWidth = transform.parent.parent.GetComponent<RectTransform>().rect.width;
		// Scroll position is 0 to 1 over the extra width, e.g. position 600, width 1000, view width 400
		// gives (600 - 200) / 600 ≈ 0.67; when the content fits, it stays at 0.
		float x = width > viewWidth ? (position - 0.5f * viewWidth) / (width - viewWidth) : 0;
		upgradePanel.scrollTo(x);
	}
}
