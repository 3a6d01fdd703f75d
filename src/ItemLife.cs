/*
 * Heals a fraction of max life: life 0.25 with maxLife 200 heals 50.
 */
using UnityEngine;

public class ItemLife : DropItem
{
	public float life;

	public override void useItem()
	{
		var pl = GameManager.Instance.stage.player;
		pl.heal(pl.maxLife * life);
	}
}
