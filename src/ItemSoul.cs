/*
 * Drop item that grants souls, scaled up by stage level and clear medals.
 */
using UnityEngine;

// ドロップ時に、ソウルを付加するだけのアイテム
public class ItemSoul : DropItem {
	public int souls;

	// プレイヤーがこのアイテムを使用した状態
	public override void useItem(){
		Stage stage = GameManager.Instance.stage;
		// For example, 10 souls at level 2 with one medal gives 10 * (1 + 0.4 + 3) = 44.
		int amount = (int)(souls * (1.0f + 0.2f * stage.getLevel() + stage.clearMedal * 3));
		stage.showSoulNum(amount, stage.player.transform);
		stage.addSoul(amount);
	}
}
