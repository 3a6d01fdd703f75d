/*
 * Plays shop music at full volume and opens the upgrade panel at once, selecting its first entry
 * so input starts there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StatusCanvas : MonoBehaviour {

	public UpgradePanel upgradePanel;

	// Use this for initialization
	void Start () {
		GameSound.Instance.playBgm(GameSound.Instance.bgmShop, 1f);

		upgradePanel = transform.Find("WinUpgradePanel").GetComponent<UpgradePanel>();
		upgradePanel.gameObject.SetActive(true);
		upgradePanel.selectFirst();
	}
}
