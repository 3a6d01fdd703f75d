/*
 * Pickup whose effect is to call the player's PowerUp.
 */
using UnityEngine;

public class ItemPowerUp : DropItem
{
	public override void useItem()
	{
		var pl = GameManager.Instance.stage.player;
		pl.PowerUp();
		Debug.Log("Power Up!!");
	}
}
