/*
 * Fires five parallel bullets along dir, at perpendicular offsets from pos of −2, −1, 0, 1 and 2
 * times spaceing.
 */
using UnityEngine;

public class GunFiveWay : Gun
{
	public float spaceing;

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		var vert = Util.rotate(dir, Mathf.PI * 0.5f);
		shotBullet(pos, dir, bullet);
		shotBullet(pos + spaceing*vert, dir, bullet);
		shotBullet(pos + 2f * spaceing * vert, dir, bullet);
		shotBullet(pos - spaceing * vert, dir, bullet);
		shotBullet(pos - 2f * spaceing * vert, dir, bullet);
	}
}
