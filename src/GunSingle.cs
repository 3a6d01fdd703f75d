/*
 * Fires one bullet from pos straight along dir.
 */
using UnityEngine;

public class GunSingle : Gun
{
	public override void shot(Vector2 pos, Vector2 dir, GameObject bullet)
	{
		shotBullet(pos, dir, bullet);
	}
}
