/*
 * Fires three parallel bullets along dir: one from pos and one space to each side, perpendicular
 * to dir.
 */
using UnityEngine;

public class GunTriple : Gun
{
	public float space;

	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		var vert = Util.rotate(dir, Mathf.PI * 0.5f);
		shotBullet(pos, dir, bullet);
		shotBullet(pos + space*vert, dir, bullet);
		shotBullet(pos - space * vert, dir, bullet);
	}
}
