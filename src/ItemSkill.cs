/*
 * Adds gage times gageMax to the player's gauge, truncated to an int: 0.3 with gageMax 100 adds
 * 30.
 */
using UnityEngine;

public class ItemSkill : DropItem
{
	public float gage;

	public override void useItem()
	{
		var pl = GameManager.Instance.stage.player;
		pl.addGageNoLimit((int)(pl.gageMax * gage));
	}
}
