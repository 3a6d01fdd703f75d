/*
 * Fires two parallel bullets along dir, each offset by half of space to either side, perpendicular
 * to dir.
 */
using UnityEngine;

public class GunDouble : Gun
{
	public float space;

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		var vert = Util.rotate(dir, Mathf.PI * 0.5f);
		shotBullet(pos + 0.5f * space * vert, dir, bullet);
		shotBullet(pos - 0.5f * space * vert, dir, bullet);
	}
}
