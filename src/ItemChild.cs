/*
 * Pickup whose effect is to report itself to the stage's item count.
 */
using UnityEngine;

public class ItemChild : DropItem
{
	public override void useItem()
	{
		GameManager.Instance.stage.countItem(this);
	}
}
