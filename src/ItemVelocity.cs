/*
 * Drop item that, when used, gives the player a timed boost to maximum velocity and acceleration.
 */
using UnityEngine;

// ドロップ時に、移動速度のボーナスを付加するアイテム
public class ItemVelocity : DropItem {
	public float bonusVelocity;
	public float bonusAcc;
	public float bonusTime;

	// プレイヤーがこのアイテムを使用した状態
	public override void useItem(){
		Player player = GameManager.Instance.stage.player;
		player.addBonusMaxVelocity(bonusVelocity, bonusAcc, bonusTime);
	}
}
