/*
 * Pickup that gives the player a shield lasting time and plays the pcls particles at the player,
 * passing the player object.
 */
using UnityEngine;

public class ItemShield : DropItem
{
	public float time;
	public GameObject pcls;

	public override void useItem()
	{
		var pl = GameManager.Instance.stage.player;
		pl.setItemShield(time);
		Util.playParticleSystem(pcls, pl.transform.position, pl.gameObject);
	}
}
