/*
 * Fires a single bullet from pos along dir through shotBullet.
 */
using UnityEngine;

public class GunCharge : Gun
{
	public float angle;

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		var plPos = (Vector2)GameManager.Instance.stage.player.transform.position;
		var diff = pos - plPos;
		shotBullet(pos, dir, bullet);
	}
}
